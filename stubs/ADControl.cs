// Stand-in for the ad network. There are no ads here: every ad counts as watched at once and is
// reported to the view that asked for it (1 free coins, 2 lucky cat, 3 offline income).
using System;
using UnityEngine;

public class ADControl : MonoBehaviour
{
    public GameManager _GameManager;
    public PopUpView_LuckyCat _PopUpView_LuckyCat;
    public PopUpView_OffLineIncome _PopUpView_OffLineIncome;

    public void ShowAd(int index)
    {
        Console.WriteLine("ADControl: ad " + index + " watched");
        if (index == 1)
        {
            _GameManager.GetADReward(1);
        }
        else if (index == 2)
        {
            _PopUpView_LuckyCat.AdIsFinish(true);
        }
        else if (index == 3)
        {
            _PopUpView_OffLineIncome.AdIsFinish(true);
        }
    }
}
