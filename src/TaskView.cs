using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current task, its progress and reward; the reward button appears once the goal is
/// reached.
/// </summary>
public class TaskView : MonoBehaviour
{
    public TaskControl _TaskControl;
    public LanguageControl _LanguageControl;
    public Text _Text_Task;
    public Text _Text_Count;
    public Text _Text_Reward;
    public Image _Image_RewardIcon;
    public Sprite _Sprite_Gem;
    public Sprite _Sprite_Coin;
    public GameObject _Btn_Reward;

    private int _Int_Index = -1;
    private double _Double_Goal;

    public void SetReward(double value, bool isGem)
    {
        _Image_RewardIcon.sprite = isGem ? _Sprite_Gem : _Sprite_Coin;
        _Text_Reward.text = Util.GetMoenyString(value);
    }

    public void ShowTaskViewWithIndex(int index)
    {
        _Int_Index = index;
        ShowTaskText();
    }

    /// <summary>
    /// Shows "count / goal"; the reward button is shown only while the goal is reached.
    /// </summary>
    public void SetCount(double count, double goal)
    {
        _Double_Goal = goal;
        _Text_Count.text = Util.GetMoenyString(count) + " / " + Util.GetMoenyString(goal);
        _Btn_Reward.SetActive(goal > 0 && count >= goal);
        ShowTaskText();
    }

    public void Complete()
    {
        _Btn_Reward.SetActive(true);
    }

    public void OnClicked_Reward()
    {
        _Btn_Reward.SetActive(false);
        _TaskControl.GetReward();
    }

    /// <summary>
    /// The text "TASK_"+index, with {0} for the goal.
    /// </summary>
    void ShowTaskText()
    {
        if (_Int_Index < 0)
        {
            return;
        }
        _LanguageControl.SetLanguageToTextComp(_Text_Task, 4);
        _Text_Task.text = string.Format(_LanguageControl.getCurrentLanguageText("TASK_" + _Int_Index), Util.GetMoenyString(_Double_Goal));
    }
}
