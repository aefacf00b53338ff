/*
 * Runs one task at a time with its state kept in PlayerPrefs. The task is either a tutorial step
 * (100–103), a random regular task (0–3) or a special task (200 and up). Game events call the
 * Count_ methods, and each counts only while its task is current and no wait is pending. GetReward
 * pays out, saves the claim time under the date key and starts Wait. After tutorials, Wait delays
 * for a random time, then picks a new task, clears the date key and shows it. Init must run first
 * to load the saved state and resume either the wait or the current task.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskControl : MonoBehaviour
{
    public GameManager _GameManager;
    public TaskView _TaskView;
    public RectTransform _Rtr_CoinPos;
    /// <summary>
    /// Exclusive upper bound for random regular task indexes.
    /// </summary>
    public int _Int_MaxTaskNum;
    /// <summary>
    /// Bounds in seconds for the delay between a claimed reward and the next task.
    /// </summary>
    public int _Int_MinTime;
    public int _Int_MaxTime;
    public int[] _Arr_ChanceSet_2;
    /// <summary>
    /// Weights out of 1000 used by GetNumberWithChanceSet; the position where the roll runs out
    /// becomes the task number.
    /// </summary>
    public int[] _Arr_ChanceSet_3;
    public int[] _Arr_ChanceSet_7;

    /// <summary>
    /// Current task: -1 if none was ever saved, 0–3 regular, 100–103 tutorial, 200 and up special.
    /// </summary>
    int _Int_Index;
    /// <summary>
    /// Difficulty step; InitData scales goal and reward with it.
    /// </summary>
    int _Int_Number;
    double _Double_AppearTime;
    double _Double_Count;
    double _Double_GoalCount;
    double _Double_RewardCoin;
    int _Int_RewardGem;
    /// <summary>
    /// Time of the last reward claim. When no date is saved it defaults far in the past, so the
    /// first wait ends at once.
    /// </summary>
    System.DateTime _Date_LastTime;

    const string _KEY_INDEX = "TASK_INDEX";
    const string _KEY_VALUE = "TASK_VALUE";
    const string _KEY_DATE = "TASK_DATE";
    const string _KEY_TUTO = "TASK_TUTO";
    const string _KEY_NUM = "TASK_NUM";

    /// <summary>
    /// Saves the task when the app is paused; resuming does nothing here.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {

        }
        else
            SaveTaskData();

    }
    public void Init()
    {
        // Stops any running Wait so repeated Init calls never leave two waits running at once.
        StopAllCoroutines();
        LoadTaskData();

        // Index가 -1 일 경우 아직 한번도 접속하지 않았단 뜻
        // A saved reward time means the task was claimed and the next one has not come yet.
        if (_Int_Index == -1 || GetIsWaiting())
        {
            StartCoroutine(Wait());
        }
        else {
            // 튜토리얼이 끝났거나 스푼레벨이 1 이상일 경우 테스크 데이터 초기화
            if (_GameManager.GetSpoonIndex() >= 1 || GetIsFinishTutorial(3))
                InitData();

            // 튜토리얼하는 것으로 초기화
            else
                InitTutorial();

            // 보상이 젬일 경우
            if (_Int_RewardGem > 0)
                _TaskView.SetReward(_Int_RewardGem, true);

            // 보상이 코인일 경우
            else
                _TaskView.SetReward(_Double_RewardCoin, false);

            _TaskView.ShowTaskViewWithIndex(_Int_Index);
            SetCount();
        }
    }

    IEnumerator Wait()
    {
        // 튜토리얼이 끝났거나 스푼레벨이 1 이상일 경우 테스크 데이터 초기화
        if (_GameManager.GetSpoonIndex() >= 1 || GetIsFinishTutorial(3))
        {
            // Integer Random.Range excludes the max, so the delay is a whole number of seconds
            // from MinTime up to MaxTime minus 1.
            _Double_AppearTime = Random.Range(_Int_MinTime, _Int_MaxTime);
            // Polls every half second against wall-clock time, so time spent with the app closed
            // counts toward the delay once Init reloads the claim time.
            while (System.DateTime.Now.Subtract(_Date_LastTime).TotalSeconds < _Double_AppearTime)
            {
                yield return new WaitForSeconds(0.5f);
            }
            InitNewTask();
        }
        // 튜토리얼하는 것으로 초기화
        else
            InitTutorial();
        // Removing the date key ends the waiting state, which lets the Count_ methods count again.
        PlayerPrefs.DeleteKey(_KEY_DATE);


        // 보상이 젬일 경우
        if (_Int_RewardGem > 0)
            _TaskView.SetReward(_Int_RewardGem, true);

        // 보상이 코인일 경우
        else
            _TaskView.SetReward(_Double_RewardCoin, false);

        SaveTaskData();
        _TaskView.ShowTaskViewWithIndex(_Int_Index);
        SetCount();
    }
    void InitNewTask()
    {
        int index = Random.Range(0, _Int_MaxTaskNum);
        // Rerolls until the index differs from the previous task, so a regular task never repeats
        // twice in a row.
        while (index == _Int_Index)
        {
            index = Random.Range(0, _Int_MaxTaskNum);
        }
        _Int_Number = 0;
        _Double_Count = 0;

        _Int_Index = index;
        if (_Int_Index == 0 || _Int_Index == 1)
        {
            _Int_Number = GetNumberWithChanceSet(_Arr_ChanceSet_7);
            // While the spoon index is 2 or less, a number above 3 is capped at 3.
            if (_Int_Number > 3 && _GameManager.GetSpoonIndex() <= 2)
                _Int_Number = 3;
        }
        else if (_Int_Index == 2)
        {
            // A null set always returns 0, so this task always starts at number 0.
            _Int_Number = GetNumberWithChanceSet(null);
        }
        else if (_Int_Index == 3)
        {
            _Int_Number = GetNumberWithChanceSet(_Arr_ChanceSet_3);
        }
        InitData();
        SaveTaskData();
    }

    void InitData () {
        // The count is left untouched so a task resumed by Init keeps its saved progress.
        _Double_GoalCount = 0;
        _Double_RewardCoin = 0;
        _Int_RewardGem = 0;
        // Example with number 2: task 0 needs 150 scratches for 9 gems; task 1 needs TotalMPS×150
        // money for 9 gems; task 2 needs 3 cats for TotalMPS×150 coins; task 3 needs 2²=4
        // part-time counts for 9 gems.
        switch (_Int_Index) {
            case 0:
                _Double_GoalCount = (_Int_Number+1) * 50;
                _Int_RewardGem = (_Int_Number + 1) * 3;
                break;
            case 1:
                _Double_GoalCount = _GameManager.GetTotalMPS() * (_Int_Number + 1) * 50;
                _Int_RewardGem = (_Int_Number + 1) * 3;
                break;
            case 2:
                _Double_GoalCount = (_Int_Number + 1);
                _Double_RewardCoin = _GameManager.GetTotalMPS() * (_Int_Number + 1) * 50;
                break;
            case 3:
                _Double_GoalCount = Mathf.Pow(2, _Int_Number);
                _Int_RewardGem = (_Int_Number + 1) * 3;
                break;
            case 200:
                _Double_GoalCount = Mathf.Pow(2, _Int_Number);
                _Int_RewardGem = (_Int_Number + 1) * 5;
                break;
        }
    }
    void InitTutorial()
    {
        // Picks the first unfinished of four tutorial steps, each worth 5 gems. Steps 100 and 101
        // restore saved progress only if that step was already current.
        _Double_RewardCoin = 0;
        _Int_RewardGem = 5;
        _Double_Count = 0;

        if (!GetIsFinishTutorial(0))
        {
            if(_Int_Index==100)
                _Double_Count = double.Parse(PlayerPrefs.GetString(_KEY_VALUE, "0"));
            _Double_GoalCount = 10;
            _Int_Index = 100;
        }
        // 룰렛 업그래이드 스핀
        else if (!GetIsFinishTutorial(1))
        {
            if (_Int_Index == 101)
                _Double_Count = double.Parse(PlayerPrefs.GetString(_KEY_VALUE, "0"));
            _Double_GoalCount = 1;
            _Int_Index = 101;
        }
        else if (!GetIsFinishTutorial(2))
        {
            _Double_GoalCount = 1;
            _Int_Index = 102;
            // Owning friend 0 already completes this step at once; owning item 1 does the same for
            // the next step.
            if (_GameManager.LoadFriendLevel(0) > 0)
            {
                _Double_Count = 1;
            }
        }
        else if (!GetIsFinishTutorial(3))
        {
            _Double_GoalCount = 1;
            _Int_Index = 103;
            if (_GameManager.LoadItem(1))
            {
                _Double_Count = 1;
            }
        }
        SaveTaskData();
    }
    public void InitSpecialTask(int index , int num)
    {
        // A special task ends the wait for the next task.
        StopAllCoroutines();
        PlayerPrefs.DeleteKey(_KEY_DATE);
        _Int_Number = num;

        // Only index 0 (task 200) gets a goal and reward. For example, num 3 gives a goal of 8
        // friend purchases and 20 gems; other indexes keep a goal of 0 and no reward.
        _Int_Index = 200 + index;
        _Double_Count = 0;
        _Double_GoalCount = 0;
        _Double_RewardCoin = 0;
        _Int_RewardGem = 0;
        if (_Int_Index == 200)
        {
            _Double_GoalCount = Mathf.Pow(2, _Int_Number);
            _Int_RewardGem = (_Int_Number + 1) * 5;
        }
        SaveTaskData();
        // 보상이 젬일 경우
        if (_Int_RewardGem > 0)
            _TaskView.SetReward(_Int_RewardGem, true);

        // 보상이 코인일 경우
        else
            _TaskView.SetReward(_Double_RewardCoin, false);

        _TaskView.ShowTaskViewWithIndex(_Int_Index);
        SetCount();
    }


    void LoadTaskData()
    {
        _Int_Index = PlayerPrefs.GetInt(_KEY_INDEX, -1);
        _Int_Number = PlayerPrefs.GetInt(_KEY_NUM, 0);
        // The count is stored as a string because PlayerPrefs has no double setter.
        _Double_Count = double.Parse(PlayerPrefs.GetString(_KEY_VALUE, "0"));
        _Date_LastTime = System.DateTime.Parse(PlayerPrefs.GetString(_KEY_DATE, "01/01/1970 00:00:00"));
    }
    void SaveTaskData()
    {
        // The date key is not written here; only GetReward sets it, and Wait and InitSpecialTask
        // clear it.
        PlayerPrefs.SetString(_KEY_VALUE, _Double_Count.ToString());
        PlayerPrefs.SetInt(_KEY_INDEX, _Int_Index);
        PlayerPrefs.SetInt(_KEY_NUM, _Int_Number);
        SaveManager.SaveImd();
    }
    void SaveTaskCount()
    {
        PlayerPrefs.SetString(_KEY_VALUE, _Double_Count.ToString());
        SaveManager.Save();
    }

    public void ResetTaskData()
    {
        // Clears progress and marks all four tutorial steps unfinished; the date key is left as it
        // is.
        PlayerPrefs.SetString(_KEY_VALUE, 0 + "");
        PlayerPrefs.SetInt(_KEY_INDEX, -1);
        PlayerPrefs.SetInt(_KEY_NUM, 0);
        PlayerPrefs.SetInt(_KEY_TUTO + 0, 0);
        PlayerPrefs.SetInt(_KEY_TUTO + 1, 0);
        PlayerPrefs.SetInt(_KEY_TUTO + 2, 0);
        PlayerPrefs.SetInt(_KEY_TUTO + 3, 0);
        SaveManager.SaveImd();
    }
    void CompleteTask()
    {
        _TaskView.Complete();
    }

    public void GetReward()
    {
        // Tutorial task 100+n sets flag n as finished; for example, 102 sets TASK_TUTO2.
        if (_Int_Index >= 100)
            PlayerPrefs.SetInt(_KEY_TUTO + (_Int_Index - 100), 1);
        
        _Double_Count = 0;
        PlayerPrefs.SetString(_KEY_VALUE, _Double_Count.ToString());
        PlayerPrefs.SetInt(_KEY_INDEX, _Int_Index);
        // Saving the claim time puts the controller into the waiting state and blocks counting
        // until Wait clears it.
        _Date_LastTime = System.DateTime.Now;
        PlayerPrefs.SetString(_KEY_DATE, _Date_LastTime.ToString());
        SaveManager.SaveImd();
        SetCount();


        // Reward animations start from the coin counter's screen position converted to world
        // space, with z set to 1.
        Vector3 posForCoinIcon = Camera.main.ScreenToWorldPoint(_Rtr_CoinPos.position);
        posForCoinIcon.z = 1;
        if (_Double_RewardCoin > 0)
        {
            _GameManager._CoinAnimation.ShowCoinAnimation(posForCoinIcon, _Double_RewardCoin);
            _GameManager.AddMoney(_Double_RewardCoin);
        }
        if (_Int_RewardGem > 0)
        {
            // Gem payouts are capped at 30; for example, special num 6 would give 35 and is cut to
            // 30.
            if (_Int_RewardGem > 30)
                _Int_RewardGem = 30;
            _GameManager._CoinAnimation.ShowGemAnimation(posForCoinIcon, _Int_RewardGem);
            _GameManager.AddCrystal(_Int_RewardGem);
        }

        StartCoroutine(Wait());
    }

    void SetCount()
    {

        _TaskView.SetCount(_Double_Count, _Double_GoalCount);
    }
    bool GetIsWaiting()
    {
        return PlayerPrefs.HasKey(_KEY_DATE);
    }
    bool GetIsFinishTutorial(int index)
    {
        return PlayerPrefs.GetInt(_KEY_TUTO + index, 0) == 1;
    }

    int GetNumberWithChanceSet(int[] chanceSet)
    {
        if (chanceSet == null)
            return 0;
        // Example weights {500,300,200}: a roll of 620 becomes 120 and then -180, so 1 is
        // returned. A roll of 0 returns 0 at once, and a roll above the weight total also returns
        // 0.
        int ranNum = UnityEngine.Random.Range(0, 1000);
        for (int i = 0; i < chanceSet.Length; i++)
        {
            ranNum -= chanceSet[i];
            if (ranNum <= 0)
                return i;
        }
        return 0;
    }

    public void Count_Scratch()
    {
        // Every Count_ method counts, refreshes the view, completes at the goal and saves the
        // count. CompleteTask runs again for each count past the goal until the reward is claimed.
        if (_Int_Index == 0 && !GetIsWaiting())
        {
            _Double_Count++;
            SetCount();
            if(_Double_Count >= _Double_GoalCount)
                CompleteTask();
            SaveTaskCount();
        }
    }
    public void Count_Money(double money)
    {
        if (_Int_Index == 1 && !GetIsWaiting())
        {
            _Double_Count+= money;
            SetCount();
            if (_Double_Count >= _Double_GoalCount)
                CompleteTask();
            SaveTaskCount();
        }
    }
    public void Count_Cat()
    {
        if (_Int_Index == 2 && !GetIsWaiting())
        {
            _Double_Count ++;
            SetCount();
            if (_Double_Count >= _Double_GoalCount)
                CompleteTask();
            SaveTaskCount();
        }
    }
    public void Count_Parttime()
    {
        // Shared by regular task 3 and tutorial step 101.
        if ((_Int_Index == 3|| _Int_Index == 101) && !GetIsWaiting())
        {
            _Double_Count++;
            SetCount();
            if (_Double_Count >= _Double_GoalCount)
                CompleteTask();
            SaveTaskCount();
        }
    }
    public void Count_LotteryUpgrade()
    {
        if (_Int_Index == 100 && !GetIsWaiting())
        {
            _Double_Count++;
            SetCount();
            if (_Double_Count >= _Double_GoalCount)
                CompleteTask();
            SaveTaskCount();
        }
    }
    public void Count_FriendBuy()
    {
        // Shared by tutorial step 102 and special task 200.
        if ((_Int_Index == 102 || _Int_Index == 200) && !GetIsWaiting())
        {
            _Double_Count++;
            SetCount();
            if (_Double_Count >= _Double_GoalCount)
                CompleteTask();
            SaveTaskCount();
        }
    }
    public void Count_ItemBuy()
    {
        if (_Int_Index == 103 && !GetIsWaiting())
        {
            _Double_Count++;
            SetCount();
            if (_Double_Count >= _Double_GoalCount)
                CompleteTask();
            SaveTaskCount();
        }
    }
}
