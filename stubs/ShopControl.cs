// Stand-in for the app store's gem purchase. The store answers unpaid, so no gems are granted;
// only a test may set _IsPaid to have the purchase go through: it grants the gems and shows the
// reward notice for them.
using System;
using UnityEngine;

public class ShopControl : MonoBehaviour
{
    public GameManager _GameManager;
    public NoticeView_Reward _NoticeView_Reward;
    public int _Int_Gem;
    public bool _IsPaid = false;

    public void OnClickYesBtn()
    {
        if (_IsPaid)
        {
            Console.WriteLine("ShopControl: purchase paid, " + _Int_Gem + " gems");
            _GameManager.AddCrystal(_Int_Gem);
            _NoticeView_Reward.ShowReward_Gem(_Int_Gem);
        }
        else
        {
            Console.WriteLine("ShopControl: purchase not paid");
        }
    }

    public void OnClickNoBtn()
    {
        Console.WriteLine("ShopControl: purchase cancelled");
    }
}
