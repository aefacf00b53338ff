/*
 * Drives one row of a part-time job list. It loads the job's saved level and start time, fills the
 * row's texts and buttons, and shows work progress toward a timed reward. Init builds the whole
 * row; while a job is running, Update calls InitProgress every 60 frames to redraw the bar, the
 * remaining time and the gem price for finishing at once. Start, reward and upgrade clicks save
 * through GameManager, register the job with the tap view, then ask _Tap to rebuild the cells. A
 * negative saved start time is treated as a job not yet started.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Cell_PartTime : Cell
{
    public Tap _Tap;
    public GameManager _GameManger;
    public Button _Btn_Reward;
    public Button _Btn_Upgrade;
    public Button _Btn_ImdComp;
    public RectTransform _Rtr_ProgressBar;
    public Text _Text_Level;
    public Text _Text_RemainTime;
    public Text _Text_Name;
    public Text _Text_Reward;
    public Text _Text_Cost;
    public Text _Text_GemCost;
    public Text _Text_DecTime;
    public Image _Image_Frame;
    public Image _Image_Icon;
    public Image _Image_Cover;
    public Sprite[] _Arr_FrameSprite;




    private PartTimeInfo _Info = null;
    private int _Int_Level = 0;
    private int _Int_GemCost = 0;
    /// <summary>
    /// Frames left until the next progress refresh; set back to 60 after each one.
    /// </summary>
    private int _Int_RefreshCount = 60;
    private double _Double_StartTime = 0;
    private double _Double_Cost = 0;
    /// <summary>
    /// Full width of the progress bar; the drawn width is this times the fraction of work done.
    /// </summary>
    public float _Float_ProgressBarOrigin_x = 290;
    private bool _IsStarted = false;

    void Update()
    {
        // Only InitProgress sets _IsStarted, and only while work is still running, so the refresh
        // stops once the job is complete.
        if(_IsStarted)
        {
            _Int_RefreshCount--;
            if (_Int_RefreshCount < 1)
            {
                InitProgress();
                _Int_RefreshCount = 60;
            }
        }
    }

    public override void InitWithIndex(int index)
    {
        _Info = _GameManger._Arr_PartTimeInfo[index];

        // Reset before Init so the cell does not keep the timer state of the job it showed before.
        _Int_Index = index;
        _Double_StartTime = 0;
        _Int_RefreshCount = 60;
        _IsStarted = false;

       

        Init();
       
    }
    public void Init()
    {
        _Int_Level = _GameManger.LoadPartTimeLevel(_Int_Index);
        _Double_StartTime = _GameManger.LoadParttimeStartDate(_Int_Index);

        // The cover stays up until the prerequisite job is bought and the spoon index is high
        // enough; index 0 never shows a cover.
        if(GetRequirement())
        {
            _Image_Cover.gameObject.SetActive(false);
        }
        else
        {
            _Image_Cover.gameObject.SetActive(true);
        }

        // 스푼맨 보정
        if(_Int_Index == 0)
        {
            _Image_Cover.gameObject.SetActive(false);
        }

        _Double_Cost = _GameManger._Arr_PartTimeInfo[_Int_Index].GetCostWithLevel(_Int_Level);

        _Image_Frame.sprite = _Arr_FrameSprite[_Info._Int_RequireSpoonIndex];
        _Image_Icon.sprite = _Info._Sprite_Icon;
        _Text_Level.text = "Lv " + _Int_Level;
        _GameManger._LanguageControl.SetLanguageToTextComp(_Text_Name, 4);
        _Text_Name.text = _GameManger._LanguageControl.getCurrentLanguageText("JOB_" + _Info._Int_Index);
        _Text_Reward.text = Util.GetMoenyString(GetReward());
        _Text_Cost.text = Util.GetMoenyString(_Double_Cost);
        _Text_GemCost.text = _Info._Int_CostImdComp.ToString();
        _Int_GemCost = _Info._Int_CostImdComp;
        if(_Int_Level < _Info._Int_MAXlevel)
        {
            // Shows the per-level time cut as 0.5% of the base work time, e.g. 1200 s gives "-
            // 6s".
            _Text_DecTime.text = "- " +_Info._Double_TotalWorkSec * 0.005 + "s\"";
        }
        else
        {
            _Text_DecTime.text = "MAX";
        }

        _Btn_Upgrade.interactable = GetIsCanUpgrade();
        _Btn_Reward.gameObject.SetActive(false);
        _Btn_ImdComp.gameObject.SetActive(true);

        

        // Only bought jobs (level above 0) run; a bought job with a negative start time is started
        // here and added to the tap view, otherwise its progress is drawn.
        if (_Int_Level > 0)
        {
            if (_Double_StartTime < 0)  // 진행중임
            {
                // 새로 저장해야함
                // 아직 어디에도 저장 안됨
                _GameManger.SavePartTimeStartTime(_Int_Index);
                _GameManger._TapView.AddPartTime(_Int_Index);
            }
            else
            {
                InitProgress();
            }
        }
        else
        {
            Vector2 rtr_ProgressBar = _Rtr_ProgressBar.sizeDelta;
            // Not yet bought: the time-cut label becomes BUY, the bar is empty, instant complete
            // is disabled and the label shows the full work time at level 0.
            _Text_DecTime.text = "BUY";
            rtr_ProgressBar.x = 0;
            _Rtr_ProgressBar.sizeDelta = rtr_ProgressBar;
            TimeSpan timeSpan = TimeSpan.FromSeconds(_Info.GetTotalWorkSecWithLevel(_Int_Level));
            _Btn_ImdComp.interactable = false;
            InitRemainTime(timeSpan);
        }
    }

    /// <summary>
    /// Uses only the Hours, Minutes and Seconds parts, so whole days of the TimeSpan are not shown;
    /// also refreshes the gem price text from _Int_GemCost.
    /// </summary>
    void InitRemainTime(TimeSpan timeSpan)
    {
        string timeText = string.Empty;
        timeText += timeSpan.Hours.ToString("00") + " H ";
        timeText += timeSpan.Minutes.ToString("00") + " M ";
        timeText += timeSpan.Seconds.ToString("00") + " S ";
        _Text_GemCost.text = _Int_GemCost.ToString();
        _Text_RemainTime.text = timeText;
    }

    void InitProgress()
    {
        
        Vector2 rtr_ProgressBar;
        Clock clock = _GameManger._Clock;

        // Cleared first and set again only on the running branch, which is what stops the Update
        // refresh once work is done.
        _IsStarted = false;

        rtr_ProgressBar = _Rtr_ProgressBar.sizeDelta;

        TimeSpan timeSpan = TimeSpan.FromSeconds(clock.GetTotalSecond() - _Double_StartTime);

        // A start time at or after the clock's current time counts as zero elapsed, and the start
        // time is saved again.
        if(timeSpan.TotalSeconds <= 0)
        {
            _GameManger.SavePartTimeStartTime(_Info._Int_Index);
            timeSpan = TimeSpan.FromSeconds(0);
        }

        // Work is complete once elapsed seconds reach the level's total work time; the bar is
        // drawn full and the reward button replaces the instant-complete one.
        if (timeSpan.TotalSeconds >= _Info.GetTotalWorkSecWithLevel(_Int_Level))
        {
            rtr_ProgressBar.x = _Float_ProgressBarOrigin_x;
            _Btn_Reward.gameObject.SetActive(true);
            _Btn_ImdComp.gameObject.SetActive(false);
            _Text_RemainTime.text = "Complete";
            _IsStarted = false;

            _Btn_Reward.interactable = true;
        }
        else
        {
            _IsStarted = true;
            // Bar width is the done fraction of the origin width, e.g. 30 of 120 s at 290 gives
            // 72.5.
            rtr_ProgressBar.x = _Float_ProgressBarOrigin_x * (float)(timeSpan.TotalSeconds / _Info.GetTotalWorkSecWithLevel(_Int_Level));
            _Btn_Reward.gameObject.SetActive(false);
            _Btn_ImdComp.gameObject.SetActive(true);

            // Remaining time, 90 s in that example, sets the instant-complete gem price and the
            // time label.
            timeSpan = TimeSpan.FromSeconds(_Info.GetTotalWorkSecWithLevel(_Int_Level)).Subtract(timeSpan);
            _Int_GemCost = _Info.GetCurrentGemCost(_Int_Level, timeSpan.TotalSeconds);
            InitRemainTime(timeSpan);
        }

        // Button enabling checks the time-scaled _Int_GemCost, the cost the popup charges.
        _Btn_ImdComp.interactable = (_GameManger.GetCrystal() >= _Int_GemCost);
        _Rtr_ProgressBar.sizeDelta = rtr_ProgressBar;
    }

    void LevelUp()
    {
        _Int_Level++;
        _GameManger.SavePartTimeLevel(_Int_Index, _Int_Level);
    }

    public void OnClickedStartButton()
    {
        _GameManger._SoundControl.PlayButtonSFX_OK();

        // Saving the start time begins the work timer now; _Tap.InitCell then redraws the cells
        // from saved data.
        _GameManger.SavePartTimeStartTime(_Int_Index);
        _GameManger._TapView.AddPartTime(_Int_Index);
        _Tap.InitCell();
    }

    public void OnClickedRewardButton()
    {
        _GameManger._SoundControl.PlayButtonSFX_OK();
        double reward = GetReward();


        _GameManger.AddMoney(reward);
        _GameManger.ShowMoneyAnimOnPlayer(reward);
        _GameManger._TaskControl.Count_Parttime();
        // Marks the job as not started before a new start time is saved, so the next work cycle
        // begins as soon as the reward is paid; the job is removed from the tap view and added
        // back.
        _Double_StartTime = -1;
        _IsStarted = false;
        _GameManger._TapView.RemoveParttime(_Int_Index);
        _GameManger.SavePartTimeStartTime(_Int_Index);
        _GameManger._TapView.AddPartTime(_Int_Index);
        _Tap.InitCell();
    }

    public void OnClickedUpgrade()
    {
        // SubMoney's result gates the upgrade; on success the new level is saved and a job that
        // had not been started is started.
        if (_GameManger.SubMoney(_Double_Cost))
        {
            _GameManger._SoundControl.PlayButtonSFX_ClassUp();
            LevelUp();

            if (_Double_StartTime < 0)
            {
                _GameManger.SavePartTimeStartTime(_Int_Index);
                _GameManger._TapView.AddPartTime(_Int_Index);
            }
            _Tap.InitCell();
            _GameManger.CheckUpgrade();
        }
    }

    public void OnClickedImdCompButton()
    {
        _GameManger._SoundControl.PlayButtonSFX_OK();
        // Hands the popup this job's index and the gem price from the latest InitProgress.
        _GameManger._PopUpView._NoticeView_YorN.InitForParttime(_Int_Index, _Int_GemCost);
        _GameManger._PopUpView._NoticeView_YorN.Show();
    }

    public double GetReward()
    {
        // Uses the base work time, not the level's reduced time, times the lottery's current MPS,
        // e.g. rate 0.5, 100 s and MPS 10 give 500.
        return _Info._Double_RewardRate * _Info._Double_TotalWorkSec * _GameManger._Lottery.GetCurrentMPS();
    }

    /// <summary>
    /// 방치형은 셀의 인덱스와 파트타임의 인덱스가 같은 것을 전제로 작성함
    /// 인덱스를 바꾸지 않는다면 문제 없음
    /// </summary>
    public double GetCost()
    {
        return _Double_Cost;
    }

    public override bool GetIsCanUpgrade()
    {
        // True only below the max level and when current money covers the cost cached by Init.
        return _Int_Level < _Info._Int_MAXlevel && _GameManger.GetMoney() >= _Double_Cost;
    }

    public int GetLevel()
    {
        return _Int_Level;
    }

    public bool GetRequirement()
    {
        // Unlocked when the prerequisite job has a saved level above 0 and the player's spoon
        // index is at least the required one.
        if(_GameManger.LoadPartTimeLevel(_Info._Int_RequirementIndex) > 0)
        {
            if(_GameManger.GetSpoonIndex() >= _Info._Int_RequireSpoonIndex)
            {
                return true;
            }
        }

        return false;
    }

    public override int GetTotalCellNum()
    {
        return _GameManger._Arr_PartTimeInfo.Length;
    }
}
