/*
 * Copies five stat values from GameManager into their labels as plain text; the labels change only
 * when InitStatusView runs again, so it must be called after the stats change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's stats summed from the owned items.
/// </summary>
public class StatusView : MonoBehaviour
{
    public GameManager _GameManager;
    public Text _Text_Luk;
    public Text _Text_Int;
    public Text _Text_Will;
    public Text _Text_Mood;
    public Text _Text_Pop;

    public void InitStatusView()
    {
        _Text_Luk.text = _GameManager.GetLuk().ToString();
        _Text_Int.text = _GameManager.GetInt().ToString();
        _Text_Will.text = _GameManager.GetWill().ToString();
        _Text_Mood.text = _GameManager.GetMood().ToString();
        _Text_Pop.text = _GameManager.GetPop().ToString();
    }
}
