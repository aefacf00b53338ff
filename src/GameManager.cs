/*
 * Runs one scene of a lottery scratching game: on Start it loads saved progress from PlayerPrefs,
 * handles the first run and the redirect to a later scene, then builds sound, friends, items,
 * lottery, tabs and buffs through Init. Each tap goes through Scratch, which pays out finished
 * tickets via AddMoney. AddMoney updates money, meters, tasks and tab alerts, and every so many
 * calls it submits a leaderboard score. Progress lives in PlayerPrefs under per-index keys (KEY_1
 * lotteries, KEY_2 items, KEY_3 friends, _KEY_4 and _KEY_5 part-time), read and written through
 * the Load and Save helpers. ResetData clears those keys and then either reloads scene 0 or runs
 * the setup again in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Instance fills this lazily with FindObjectOfType when it is null. Unity's overloaded null
    /// check also treats a destroyed manager from an earlier scene as null, so the lookup repeats
    /// after a scene load.
    /// </summary>
    public static GameManager instance = null;
    public static GameManager Instance                          // 프로퍼티
    {
        get
        {
            if (instance == null)                               // 초기에 instance가 할당되지 않았으면
            {
                instance = FindObjectOfType<GameManager>(); // instance를 여기서 할당
            }
            return instance;
        }
    }
    #region Field
    /// <summary>
    /// Build index of this manager's scene. InitItems uses it to decide which owned items get a
    /// visible object, ChangeScene compares it with the target, and Start stores it in
    /// Util._LASTSCENE.
    /// </summary>
    public int _Int_SceneNum;







    public TutorialView _TutorialView;




    public Image _Image_Cover;
    #endregion
    public TaskControl _TaskControl;
    #region Component
    public LanguageControl _LanguageControl;
    public MoneyControl _MoneyControl;
    public Clock _Clock;
    public SoundControl _SoundControl;
    public PopUpView _PopUpView;
    public PopUpView_OffLineIncome _PupUpView_OffLine;
    public BuffManager _BufManager;
    #endregion

    #region 변수
    public LotteryInfo[] _Arr_LotteryInfo;                       // 복권 상세 정보
    public Lottery _Lottery;                                    // 복권 객체
    /// <summary>
    /// -1 means no lottery is chosen yet, which makes InitLottery scan the saved levels. ResetData
    /// sets it back to -1 to force that scan again.
    /// </summary>
    private int _Int_CurrentLotteryIndex = -1;                  // 현재 사용중인 복권 인덱스
    public PartTimeInfo[] _Arr_PartTimeInfo;
    public FriendInfo[] _Arr_FriendInfo;                        // 동료 정보 배열
    public Friend[] _Arr_Friends;                               // 동료 객체 배열
    public ItemInfo[] _Arr_ItemInfo;                            // 아이템 정보 배열
    public Item[] _Arr_Items;                                   // 아이템 객체 배열
    public Girl[] _Arr_Girl;                                     // 돌아다니는 여자캐릭터 객체 배열                                   
    public FeverGauge _FeverGauge;
    public TapView _TapView;
    public GameObject _RotatingPlateView;
    public MPSMeter _MPSMeter;
    public BackGround _BackGround;
    public StatusView _StatusView;
    public ScratchMotion _ScratchMotion;
    public CoinAnimation _CoinAnimation;
    public Player _Player;

    /// <summary>
    /// Percentage, reduced by the Int stat when Scratch taxes a prize.
    /// </summary>
    public int _Int_TaxRate;
    /// <summary>
    /// Number of AddMoney calls between leaderboard submissions; AddMoney reloads
    /// _Int_LeaderboradCount from it.
    /// </summary>
    public int _Int_MAXLeaderboradCount;


    private string _UUID;
    private int _Int_SpoonIndex;
    /// <summary>
    /// Total of all purchases. GetTotalSpend rebuilds it from saved levels during Init, SubMoney
    /// adds to it, and SetLeaderborad adds current money to it to form the score.
    /// </summary>
    private double _Double_TotalSpend;
    /// <summary>
    /// These stats are summed over every owned item in InitItems, including items whose objects
    /// belong to other scenes.
    /// </summary>
    private int _Int_Luk;
    private int _Int_Int;
    private int _Int_Will;
    private int _Int_Mood;
    private int _Int_Pop;
    private bool _IsFever;
    /// <summary>
    /// Starts at 0, so the first AddMoney call after loading already submits a score.
    /// </summary>
    private int _Int_LeaderboradCount;
    #endregion


    public void TestReset()
    {
    }
    public void TestGEM()
    {
    }
    void Start()
    {
        Application.targetFrameRate = 60;
        LocalNotification.CancelNotification(7);
        #region 시작시 세팅
        _MoneyControl.Load();
        // A lottery 0 level of 0 means nothing has been saved yet. KEY_0 is reset and flushed at
        // once, money is reloaded so it picks that up, and lottery 0 gets level 1 so InitLottery
        // can find a current lottery.
        if (LoadLotteryLevel(0) == 0)                   // 최초 실행 체크
        {
            PlayerPrefs.SetString("KEY_0", "0");
            SaveManager.SaveImd();
            _MoneyControl.Load();

            SaveLotteryLevel(0, 1);                     // 레벨 1로 맞추고
        }

        CheckTutorial();
        _IsFever = false;
        // On a fresh launch (scene 0 while Util._LASTSCENE is still -1), owning items 46 and 57
        // sends the player to scene 2, and owning item 46 alone sends them to scene 1. LoadScene
        // only takes effect on the next frame, so the rest of Start and Init still run here first.
        if (LoadItem(46))                       // 힌트 30배 구입 했으면 
        {
            if (LoadItem(57))               // 모양 60배 50억 구입 했으면
            {
                if (_Int_SceneNum == 0 && Util._LASTSCENE == -1)
                {
                    Util._LASTSCENE = -1;
                    SceneManager.LoadScene(2);
                }
            }
            else
            {                                    
                if (_Int_SceneNum == 0 && Util._LASTSCENE == -1)
                {
                    Util._LASTSCENE = -1;
                    SceneManager.LoadScene(1);
                }
                // Only reached when item 46 is owned without item 57; lottery 28 gets level 1 if
                // it has none.
                if (LoadLotteryLevel(28) < 1)       //지하실 오픈
                {
                    SaveLotteryLevel(28, 1);
                }
            }
        }
        // Util._LASTSCENE stays -1 only on a fresh launch. Any other value means the scene was
        // entered through ChangeScene, so the cover image is faded out.
        if(Util._LASTSCENE!=-1)
        {
            StartCoroutine(BeginScene());
        }
        // Recorded after the redirect check, so later scene loads see a value other than -1 and
        // skip the redirect.
        Util._LASTSCENE = _Int_SceneNum;
        Init();
        #endregion
    }
    public void CheckTutorial()
    {

        // Item slot 0 serves as the tutorial flag. It is set before the tutorial is shown, so the
        // tutorial appears once per save.
        if (LoadItem(0) == false)
        {
            SaveItem(0, true);
            _TutorialView.Show();
        }



    }
    /// <summary>
    /// Items are set up before the lottery because InitLottery reads the _Int_SpoonIndex that
    /// InitItems computes. CheckUpgrade runs last because it indexes the lottery array with the
    /// current index that InitLottery chooses.
    /// </summary>
    void Init()
    {
        _MoneyControl.Load();
        InitSound();
        InitFriend();
        InitItems();
        InitLottery();
        InitTapView();
        _Clock.InitWithServerTime();
        _TaskControl.Init();
        _FeverGauge.InitGauge();
        _MPSMeter.Init();
        _Double_TotalSpend = GetTotalSpend();
        _BufManager.init();
        CheckUpgrade();
    }
    public void InitSound()
    {
        _SoundControl.SetOn_BGM(LoadBGMIsOn());
        _SoundControl.SetOn_SFX(LoadSFXIsOn());
    }
    public void InitLottery()
    {
        // The scan runs only while no index is chosen, so an index set through
        // SetCurrentLotteryIndex survives later calls. Each entry's level is read by its own
        // _Int_LotteryIndex, and the last entry in array order with a level above 0 becomes
        // current. At least one entry needs a saved level, or the -1 index below fails.
        if (_Int_CurrentLotteryIndex < 0)
        {
            for (int i = 0; i < _Arr_LotteryInfo.Length; i++)
            {
                LotteryInfo tmp = _Arr_LotteryInfo[i];
                int level = LoadLotteryLevel(tmp._Int_LotteryIndex);
                tmp.InitWithLevel(level);
                if (level > 0)
                {
                    _Int_CurrentLotteryIndex = i;
                }
            }
        }

        LotteryInfo info = _Arr_LotteryInfo[_Int_CurrentLotteryIndex];
        _Lottery.InitWithLotteryInfo(info);


        // The cat-scratch buff replaces the spoon-based motion; the background colour is applied
        // in both cases.
        if (_BufManager.BufIsOn_CatScratch())
        {
            _ScratchMotion.InitForBuf();
        }
        else
        {
            _ScratchMotion.InitWithIndex(_Int_SpoonIndex);
        }
        _ScratchMotion.InitColor(info._Int_BackColorIndex);
    }
    public void InitFriend()
    {
        // The level is read by array position i, but the Friend object is picked by the info's
        // _Int_Type. Friends without a saved level are left as they are.
        for (int i = 0; i < _Arr_FriendInfo.Length; i++)
        {
            FriendInfo tmp = _Arr_FriendInfo[i];
            int level = LoadFriendLevel(i);
            if (level > 0)
            {
                _Arr_Friends[tmp._Int_Type].InitWithInfo(tmp);
            }
        }
    }
    public void InitItems()
    {
        // Totals restart at zero so that repeated calls, such as from ResetData, do not add stats
        // twice.
        _Int_Luk = 0;
        _Int_Will = 0;
        _Int_Int = 0;
        _Int_Mood = 0;
        _Int_Pop = 0;
        _Int_SpoonIndex = 0;
        for (int i = 0; i < _Arr_ItemInfo.Length; i++)
        {
            ItemInfo tmp = _Arr_ItemInfo[i];
            bool isActive = LoadItem(tmp._Int_Index);
            if (isActive)
            {
                // Only items belonging to this scene get their object shown: indices below 47 in
                // scene 0, 47 to 57 in scene 1, and 58 and above in scene 2.
                if (_Int_SceneNum == 0 && tmp._Int_Index < 47)
                {
                    Item item = _Arr_Items[tmp._Int_ObjectIndex];
                    item.InitWithInfo(tmp);
                }
                else if (_Int_SceneNum == 1 && tmp._Int_Index >= 47 && tmp._Int_Index < 58)
                {
                    Item item = _Arr_Items[tmp._Int_ObjectIndex];
                    item.InitWithInfo(tmp);
                }
                else if (_Int_SceneNum == 2 && tmp._Int_Index >= 58)
                {
                    Item item = _Arr_Items[tmp._Int_ObjectIndex];
                    item.InitWithInfo(tmp);
                }
                _Int_Luk += tmp._Int_Luk;
                _Int_Will += tmp._Int_Will;
                _Int_Int += tmp._Int_Int;
                _Int_Mood += tmp._Int_Mood;
                _Int_Pop += tmp._Int_Pop;
                // The last owned item in array order with a spoon index above 0 sets
                // _Int_SpoonIndex. That value then drives the scratch motion, the player, the
                // background and the item spoon requirements in CheckUpgrade.
                if (tmp._Int_SpoonIndex > 0)
                {
                    _Int_SpoonIndex = tmp._Int_SpoonIndex;
                }
            }
        }
        _ScratchMotion.InitWithIndex(_Int_SpoonIndex);
        _Player.InitPlayer(_Int_SpoonIndex);

        InitBackGround();
        _StatusView.InitStatusView();
        // Scene 2 shows only the last girl, once Pop reaches 6000. Other scenes show girl i when
        // Pop is at least (i + 1) * 1000, so Pop 2500 shows girls 0 and 1 and hides the rest.
        // Girls that are already active skip Init, so their walking routine is not restarted.
        if (_Int_SceneNum == 2)
        {
            if(_Int_Pop >=6000 && !_Arr_Girl[_Arr_Girl.Length-1].gameObject.activeInHierarchy)
            {
                _Arr_Girl[_Arr_Girl.Length - 1].Init();
            }
        }
        else
        {

            for (int i = 0; i < _Arr_Girl.Length; i++)
            {
                if (_Int_Pop >= (i + 1) * 1000)
                {
                    if (!_Arr_Girl[i].gameObject.activeInHierarchy)
                    {
                        _Arr_Girl[i].Init();
                    }
                }
                else
                {
                    _Arr_Girl[i].gameObject.SetActive(false);
                }
            }
        }

    }
    public void InitTapView()
    {
        for (int i = 0, count = _TapView._Arr_Tap.Length; i < count; i++)
        {
            _TapView.InitTapViewWithIndex(i);
        }
    }
    void InitBackGround()
    {
        _BackGround.InitBackGroundSpriteWithIndex(_Int_SpoonIndex);
    }

    public void ResetData()
    {
        // Stopping by name first leaves only one deletion routine running if reset is pressed
        // again. The string form matters because StopCoroutine by name only stops routines that
        // were started by name.
        StopCoroutine("DeleteCloudSaveRoutine");
        StartCoroutine("DeleteCloudSaveRoutine");

        // Each per-index key is cleared for as many indices as the matching info array holds.
        // Part-time start times go back to -1, the same value DeletePartTimeStartTime writes and
        // LoadParttimeStartDate returns for a missing key.
        for (int i = 0; i < _Arr_FriendInfo.Length; i++)
        {
            PlayerPrefs.SetInt("KEY_3" + i, 0);
        }
        for (int i = 0; i < _Arr_ItemInfo.Length; i++)
        {
            PlayerPrefs.SetInt("KEY_2" + i, 0);
        }
        for (int i = 0; i < _Arr_LotteryInfo.Length; i++)
        {
            PlayerPrefs.SetInt("KEY_1" + i, 0);
        }
        for (int i = 0; i < _Arr_PartTimeInfo.Length; i++)
        {
            PlayerPrefs.SetString("_KEY_5" + i, "-1");
            PlayerPrefs.SetInt("_KEY_4" + i, 0);
        }
        
        PlayerPrefs.SetString("LuckyCatTime", "0");


        PlayerPrefs.SetString("KEY_0", "0");
        _TaskControl.ResetTaskData();
        _BufManager.ResetBufCount();
        _Clock.ResetAdTime();
        SaveManager.SaveImd();
        // Outside scene 0 the cleared state is picked up by reloading scene 0, where Start repeats
        // the first-run setup. Inside scene 0 the same setup runs here without a reload.
        if (_Int_SceneNum != 0)
        {
            ChangeScene(0);
        }
        else
        {
            // Setting -1 makes InitLottery rescan the cleared levels. Lottery 0 was just zeroed
            // above, so it is raised back to level 1 and flushed.
            _Int_CurrentLotteryIndex = -1;
            if (LoadLotteryLevel(0) == 0)                   // 최초 실행 체크
            {
                SaveLotteryLevel(0, 1);                     // 레벨 1로 맞추고
                SaveManager.SaveImd();
            }
            if (LoadItem(0) == false)
            {
                SaveItem(0, true);
                SaveManager.SaveImd();
            }
            _IsFever = false;
            // Item objects and friends are cleared first because InitItems and InitFriend only
            // switch on what is owned and never hide what was shown before.
            for (int i = 0; i < _Arr_Items.Length; i++)
            {
                _Arr_Items[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < _Arr_Friends.Length; i++)
            {
                _Arr_Friends[i].InitWithInfo(null);
            }
            _TapView.RemoveAllParttime();
            _MoneyControl.Load();
            InitSound();
            InitFriend();
            InitItems();
            InitLottery();
            _TaskControl.Init();
            _FeverGauge.InitGauge();
            _MPSMeter.Init();
            // Nothing has been bought after a reset, so the total is set to zero instead of being
            // recomputed by GetTotalSpend.
            _Double_TotalSpend = 0;
            _BufManager.init();
            InitTapView();
            CheckUpgrade();
            
            _Clock._Btn_OfflineIncome.SetActive(false);
            // Applied again after InitLottery, so the spoon motion is used even if InitLottery
            // picked the cat-scratch one, and the colour comes from lottery 0.
            _ScratchMotion.InitWithIndex(_Int_SpoonIndex);
            _ScratchMotion.InitColor(_Arr_LotteryInfo[0]._Int_BackColorIndex);
           

            _PopUpView.CloseView();
            if (_Int_SceneNum == 0)
                _TutorialView.Show();
        }

    }

    /// <summary>
    /// Runs the cloud-save deletion and ends after one frame. It is started by name so ResetData
    /// can stop it by name.
    /// </summary>
    IEnumerator DeleteCloudSaveRoutine()
    {
        SocialControl.Instance.DeleteCloudSave();
        yield return null;
    }

    #region Action
    // 긁기
    public void Scratch()       // 스크래치 
    {
        // The ticket is finished when the returned value is 0 or below and the lottery is no
        // longer animating. During fever a second scratch is applied, and only its value is used.
        int result = _Lottery.Scratch();
        if(_IsFever)
        {
            result = _Lottery.Scratch();
        }
        if (result <= 0 && _Lottery.GetIsAnmating() == false)
        {
            double prize = _Lottery.GetPrize();
            int grade = _Lottery.GetGrade();
            // Grades 0 to 2 are taxed. The rate is _Int_TaxRate minus the Int stat, in percent.
            // Example: rate 20 and Int 5 take 15% off 1000, leaving 850. An Int stat above the
            // rate makes the deduction negative and raises the prize.
            if(grade < 3)
            {
                prize -= prize * ((_Int_TaxRate - GetInt()) * 0.01);
            }
            // Doubling comes after tax, so the 850 from the example above becomes 1700.
            if (_BufManager.BufIsOn_DoubleIncome())
            {
                prize *= 2;
            }
            if (grade == 0)
            {
                _Player.GetFirstPrize();
            }
            _Lottery.SetPrizeText();
            AddMoney(prize);
            _CoinAnimation.ShowCoinAnimation(_Player.transform.position, prize);
            _TaskControl.Count_Scratch();
            SocialControl.AchievementComplete("ACHIEVEMENT_ID_SCRATCH");
            if (grade == 2)
            {
                SocialControl.AchievementComplete("ACHIEVEMENT_ID_GRADE_2");
            }
            else if(grade == 1)
            {
                SocialControl.AchievementComplete("ACHIEVEMENT_ID_GRADE_1");
            }
            else if(grade == 0)
            {
                SocialControl.AchievementComplete("ACHIEVEMENT_ID_GRADE_0");
            }

        }
        else if (_BufManager.BufIsOn_CatScratch()) // 고양이 스크레치 버프 상태면
        {
            // The motion receives the lottery's max HP minus the returned value. The fever BGM
            // starts if the normal BGM object is active and the fever one is not.
            _ScratchMotion.ShowCatScratchMotion(_Lottery.GetMaxHp() - result);
            _SoundControl.PlayCatScratchSFX();

            if (_SoundControl._Ads_BGM.gameObject.activeInHierarchy && !_SoundControl._Ads_BGMFEVER.gameObject.activeInHierarchy)
                _SoundControl.PlayFeverBGM();
        }
        else                                //  아니면
        {
            // Manual scratches fill the fever gauge. While auto-scratch is on, the gauge is left
            // alone and the fever BGM is switched on instead.
            if (_BufManager.BufIsOn_AutoScratch() == false)
                _FeverGauge.IncreseGauge();
            else
            {
                if (_SoundControl._Ads_BGM.gameObject.activeInHierarchy && !_SoundControl._Ads_BGMFEVER.gameObject.activeInHierarchy)
                    _SoundControl.PlayFeverBGM();
            }                       // 피버게이지 증가
            _ScratchMotion.ShowScratchMotion(_Lottery.GetMaxHp() - result);         // 스크래치 모션 표시
            _SoundControl.PlayScratchSFX();
        }

    }
    /// <summary>
    /// While the flag is set, each Scratch call applies two scratches.
    /// </summary>
    public void StartFever()    // 피버 들어가기
    {
        _IsFever = true;
        _SoundControl.PlayFeverBGM();
    }
    public void EndFever()      // 피버 끝나기
    {
        _IsFever = false;
        _SoundControl.PlayBGM();
    }
    /// <summary>
    /// Only index 1 pays out, using the amount taken from the popup, which is then closed; other
    /// indices do nothing.
    /// </summary>
    public void GetADReward(int index)     // 광고 보상 받기 (뽑기 100배)
    {
        if (index == 1)
        {

            double prize = _PopUpView.GetAdReward();
            _PopUpView.CloseView();
            AddMoney(prize);
            _CoinAnimation.ShowCoinAnimation(_Player.transform.position, prize);
        }
      

    }
    public void GetGoldBag(double money)
    {
        AddMoney(money);
        _CoinAnimation.ShowCoinAnimation(_Player.transform.position, money);
    }
    public void  ShowMoneyAnimOnPlayer(double money)
    {
        _CoinAnimation.ShowCoinAnimation(_Player.transform.position, money);
    }
    public void ShowGemAnimOnPlayer(int gem)
    {
        _CoinAnimation.ShowGemAnimation(_Player.transform.position, gem);
    }
        
    /// <summary>
    ///  버프 버튼 누르기
    /// </summary>
    /// <param name="index"> 0 = 고양이, 1= 오토뽑 , 2 = 비용 2배, 3 = 비용 4배</param>
    public void StartBuf(int index,bool isDouble)
    {
        // Index 3 ignores isDouble, and indices outside 0 to 3 do nothing.
        if (index == 0)
        {
            _BufManager.AddBufCount_CatScratch(isDouble);
        }
        else if(index == 1)
        {
            _BufManager.AddBufCount_AutoScratch(isDouble);
        }
        else if(index == 2)
        {
            _BufManager.AddBufCount_DoubleIncome(isDouble);
        }
        else if(index == 3)
        {
            _BufManager.AddBufCount_DoubleIncome_Quard();
        }
       
    }
    #endregion

    #region Update

    /// <summary>
    /// Refreshes three tab alerts: tab 0 when the current lottery can level up, or the next one can
    /// be bought once the current is at max; tab 2 when any cell reports an upgrade; tab 3 when an
    /// item can be bought. Init, ResetData and every AddMoney call this, so the alerts follow the
    /// balance.
    /// </summary>
    public void CheckUpgrade()
    {
        bool isCanUpgrade = false;
        double money = GetMoney();
        LotteryInfo info = _Arr_LotteryInfo[_Int_CurrentLotteryIndex];
        int level = LoadLotteryLevel(_Int_CurrentLotteryIndex);

        // Example: at level 4 of a max of 10, the alert shows when GetCostWithLevel(4) is within
        // the current money and the required item is owned.
        if (level < info._Int_MAXLevel)
        {
            if (info.GetCostWithLevel(level) <= money && LoadItem(info._Int_RequireItemIndex))
            {
                isCanUpgrade = true;
            }
        }
        else if(_Int_CurrentLotteryIndex < _Arr_LotteryInfo.Length - 1)
        {
            // At max level, the next lottery's cost at its own saved level is checked instead. The
            // last lottery at max level never raises this alert.
            info = _Arr_LotteryInfo[_Int_CurrentLotteryIndex + 1];
            level = LoadLotteryLevel(_Int_CurrentLotteryIndex +1);
            if (info.GetCostWithLevel(level) <= money && LoadItem(info._Int_RequireItemIndex))
            {
                isCanUpgrade = true;
            }

        }
       
        _TapView.SetAlertWithIndex(0, isCanUpgrade);

        isCanUpgrade = false;

       

        for (int i = 0; i < _TapView._Arr_Tap[2]._Arr_Cell.Length; i++)
        {
            if (_TapView._Arr_Tap[2]._Arr_Cell[i].GetIsCanUpgrade() == true)
            {
                isCanUpgrade = true;
                break;
            }
          
        }
        _TapView.SetAlertWithIndex(2, isCanUpgrade);
        // 구매버튼 알람
        isCanUpgrade = false;
        // Items are checked in index order. The scan ends at the first unowned item that is
        // missing its required item, its required lottery at max level or its required spoon
        // index, or at the first unowned item that is affordable, which raises the alert.
        for (int i = 0; i < _Arr_ItemInfo.Length; i++)
        {
            if (!LoadItem(i))
            {
                ItemInfo itemInfo = _Arr_ItemInfo[i];
                if (itemInfo._Int_RequirementItem != -1)
                {
                    if (LoadItem(itemInfo._Int_RequirementItem) == false)
                    {
                        break;
                    }
                }
                if (itemInfo._Int_RequirementLottery != -1)
                {
                    if (LoadLotteryLevel(itemInfo._Int_RequirementLottery) < _Arr_LotteryInfo[itemInfo._Int_RequirementLottery]._Int_MAXLevel)
                    {
                        break;
                    }
                }
                if (itemInfo._Int_RequireSpoonIndex != -1)
                {
                    if (GetSpoonIndex() < itemInfo._Int_RequireSpoonIndex)
                    {
                        break;
                    }
                }
                if(_Arr_ItemInfo[i]._Double_Cost <= money)
                {
                    isCanUpgrade = true;
                    break;
                }
            }
        }

        _TapView.SetAlertWithIndex(3, isCanUpgrade);
    }
    #endregion

    /// <summary>
    /// A request for the scene that is already running is ignored.
    /// </summary>
    public void ChangeScene(int sceneNum)
    {
        if (sceneNum != _Int_SceneNum)
             StartCoroutine(ChangeSceneAnim(sceneNum));
    }

    /// <summary>
    /// The clock's total seconds are saved under _KEY_8 and flushed. The cover alpha then rises by
    /// 0.02 each frame, taking about 50 frames from fully transparent (under a second at the 60 fps
    /// target), and then the scene loads.
    /// </summary>
    IEnumerator ChangeSceneAnim(int sceneNum)
    {
        PlayerPrefs.SetString("_KEY_8", _Clock.GetTotalSecond().ToString());
        SaveManager.SaveImd();
            Color col = _Image_Cover.color;
            _Image_Cover.gameObject.SetActive(true);
            while (col.a < 1)
            {
                col.a += 0.02f;
                _Image_Cover.color = col;
                yield return null;
            }
            SceneManager.LoadScene(sceneNum);
    }
    /// <summary>
    /// Lowers the cover alpha by 0.02 each frame from its current value; the cover object stays
    /// active once it reaches 0 or below.
    /// </summary>
    IEnumerator BeginScene()
    {
        Color col = _Image_Cover.color;
        _Image_Cover.gameObject.SetActive(true);
        while (col.a > 0)
        {
            col.a -= 0.02f;
            _Image_Cover.color = col;
            yield return null;
        }
    }

    #region onClick
    public void OnClickedScratchButton()
    {
        // Taps are ignored while auto-scratch or cat-scratch is on.
        if (_BufManager.BufIsOn_AutoScratch() == false && _BufManager.BufIsOn_CatScratch()==false)
        {
            Scratch();
        }
    }
    public void OnClickedRotatingPlateButton()
    {
        _SoundControl.PlayButtonSFX_OK();
        _RotatingPlateView.gameObject.SetActive(true);
    }
    public void OnCLickedSettingButton()
    {
        _SoundControl.PlayButtonSFX_OK();
        _PopUpView.ShowSettingView();
    }
    public void OnClickedAddCoinButton()
    {
        _SoundControl.PlayButtonSFX_OK();
        _PopUpView.ShowFreeCoinPopUp();
    }
    #endregion


    #region PartTime
    /// <summary>
    /// Negative indices are ignored. LoadPartTimeLevel returns -1 for them and 0 for a level that
    /// was never saved.
    /// </summary>
    public void SavePartTimeLevel(int index, int Level)
    {
        if (index >= 0)
        {
            PlayerPrefs.SetInt("_KEY_4" + index, Level);
            SaveManager.Save();
        }
    }
    public int LoadPartTimeLevel(int index)
    {
        if (index >= 0)
        {
            return PlayerPrefs.GetInt("_KEY_4" + index, 0);
        }
        else
        {
            return -1;
        }
    }
    /// <summary>
    /// Start-time values are -1 for not running, 0 for finished, and otherwise the clock's total
    /// seconds when the job started. Completing a job also refreshes tab 1.
    /// </summary>
    public void DeletePartTimeStartTime(int index)
    {
        PlayerPrefs.SetString("_KEY_5" + index, "-1");
        SaveManager.Save();
    }
    public void CompletePartTimeStartTime(int index)
    {
        PlayerPrefs.SetString("_KEY_5" + index, "0");
        SaveManager.Save();
        _TapView.CompleteParttime(index);
        _TapView.InitTapViewWithIndex(1);
    }

    public void SavePartTimeStartTime(int index)
    {
        PlayerPrefs.SetString("_KEY_5" + index, _Clock.GetTotalSecond().ToString());
        SaveManager.Save();
    }


    /// <summary>
    /// A missing key yields -1; the stored text must parse as a double.
    /// </summary>
    public double LoadParttimeStartDate(int index)
    {
        return double.Parse(PlayerPrefs.GetString("_KEY_5" + index, "-1"));
    }

    #endregion

    #region Friend
    public int LoadFriendLevel(int index)
    {
        return PlayerPrefs.GetInt("KEY_3" + index, 0);
    }
    public void SaveFriendLevel(int index, int level)
    {
        PlayerPrefs.SetInt("KEY_3" + index, level);
        SaveManager.Save();
    }
    #endregion
    #region Item
    /// <summary>
    /// Stored as 1 or 0, and any other stored value reads as not owned. Item writes flush through
    /// SaveImd, while level writes go through Save.
    /// </summary>
    public bool LoadItem(int index)
    {
        return PlayerPrefs.GetInt("KEY_2" + index, 0) == 1;
    }

    public void SaveItem(int index, bool value)
    {
        PlayerPrefs.SetInt("KEY_2" + index, value == true ? 1 : 0);
        SaveManager.SaveImd();
    }
    #endregion
    #region Lottery
    public int LoadLotteryLevel(int index)
    {
        return PlayerPrefs.GetInt("KEY_1" + index, 0);
    }
    public void SaveLotteryLevel(int index, int level)
    {
        PlayerPrefs.SetInt("KEY_1" + index, level);
        SaveManager.Save();
    }
    #endregion
    /// <summary>
    /// The notification, BGM and SFX switches read as on when nothing is saved.
    /// </summary>
    public bool LoadNotiIsOn()
    {
        return PlayerPrefs.GetInt("KEY_NOTI", 1) == 1;
    }
    public void SaveNotiIsOn(bool value)
    {
        if (value)
        {
            PlayerPrefs.SetInt("KEY_NOTI", 1);
        }
        else
        {
            PlayerPrefs.SetInt("KEY_NOTI", 0);
        }
        SaveManager.SaveImd();
    }
    public bool LoadBGMIsOn()
    {
        return PlayerPrefs.GetInt("KEY_BGM", 1) == 1;
    }
    public void SaveBGMIsOn(bool value)
    {
        if (value)
        {
            PlayerPrefs.SetInt("KEY_BGM", 1);
        }
        else
        {
            PlayerPrefs.SetInt("KEY_BGM", 0);

        }
        SaveManager.SaveImd();
    }
    public bool LoadSFXIsOn()
    {
        return PlayerPrefs.GetInt("KEY_SFX", 1) == 1;
    }
    public void SaveSFXIsOn(bool value)
    {
        if (value)
        {
            PlayerPrefs.SetInt("KEY_SFX", 1);
        }
        else
        {
            PlayerPrefs.SetInt("KEY_SFX", 0);
        }
        SaveManager.SaveImd();
    }
    public void AddCrystal(int value)
    {
        _MoneyControl.AddGem(value);
    }
    public bool SubCrystal(int value)
    {
        return _MoneyControl.Sub_Gem(value);
    }
    /// <summary>
    /// All payouts pass through here. Each call counts the leaderboard counter down, and once it
    /// drops below 1 it is reloaded from _Int_MAXLeaderboradCount and a score is sent: with a max
    /// of 10, the first call submits and then every tenth call after it. The tab view is rebuilt
    /// only while it is visible.
    /// </summary>
    public void AddMoney(double value)
    {
        _Int_LeaderboradCount--;
        _MoneyControl.AddMoney(value);
        _MPSMeter.AddMPSInfo(value);
        _TaskControl.Count_Money(value);
        CheckUpgrade();
        if (_TapView.gameObject.activeInHierarchy)
        {
                    InitTapView();
        }

        if(_Int_LeaderboradCount < 1)
        {
            _Int_LeaderboradCount = _Int_MAXLeaderboradCount;
            SetLeaderborad();
        }

    }
    /// <summary>
    /// Only a successful spend is added to _Double_TotalSpend, which feeds the leaderboard score.
    /// </summary>
    public bool SubMoney(double value)
    {
        if (_MoneyControl.Sub_Money(value))
        {
            _Double_TotalSpend += value;
            return true;
        }
        else return false;
    }
    public double GetMoney()
    {
        return _MoneyControl.GetMoney();
    }
    public int GetCrystal()
    {
        return _MoneyControl.GetGem();
    }
    public int GetCurrentLotteryIndex()
    {
        return _Int_CurrentLotteryIndex;
    }

    public void SetCurrentLotteryIndex(int index)
    {
        _Int_CurrentLotteryIndex = index;
    }
    public int GetLuk()
    {
        return _Int_Luk;
    }
    public int GetInt()
    {
        return _Int_Int;
    }
    public int GetMood()
    {
        return _Int_Mood;
    }
    public int GetPop()
    {
        return _Int_Pop;
    }
    public int GetWill()
    {
        return _Int_Will;
    }
    public bool GetIsFever()
    {
        return _IsFever;
    }
    public int GetSpoonIndex()
    {
        return _Int_SpoonIndex;
    }

    /// <summary>
    /// Adds the current lottery's rate at its saved level to the rate of every friend with a level
    /// above 0. GetTotalFriendsMPS computes the same sum without the lottery.
    /// </summary>
    public double GetTotalMPS()
    {
        double mps = 0;

        mps += _Arr_LotteryInfo[_Int_CurrentLotteryIndex].GetMPS(LoadLotteryLevel(_Int_CurrentLotteryIndex));

        for (int i = 0; i < _Arr_Friends.Length; i++)
        {
            Friend friend = _Arr_Friends[i];
            if (friend.GetLevel() > 0)
            {
                mps += friend.GetMPS();
            }
        }
        return mps;
    }
    public double GetTotalFriendsMPS()
    {
        double mps = 0;

        for (int i = 0; i < _Arr_Friends.Length; i++)
        {
            Friend friend = _Arr_Friends[i];
            if (friend.GetLevel() > 0)
            {
                mps += friend.GetMPS();
            }
        }
        return mps;
    }

    /// <summary>
    /// Replays every purchase from saved data. A lottery, friend or part-time entry at level 3 adds
    /// the costs of levels 0, 1 and 2, and each owned item adds its flat cost.
    /// </summary>
    private double GetTotalSpend()
    {
        double spend = 0;
        for (int i = 0; i < _Arr_LotteryInfo.Length; i++)
        {
            LotteryInfo tmp = _Arr_LotteryInfo[i];
            int level = LoadLotteryLevel(i);
            for (int j = 0; j < level; j++)
            {
                spend += tmp.GetCostWithLevel(j);
            }
        }
        for (int i = 0; i < _Arr_FriendInfo.Length; i++)
        {
            FriendInfo tmp = _Arr_FriendInfo[i];
            int level = LoadFriendLevel(i);
            for (int j = 0; j < level; j++)
            {
                spend += tmp.GetCostWithLevel(j);
            }
        }
        for (int i = 0; i < _Arr_PartTimeInfo.Length; i++)
        {
            PartTimeInfo tmp = _Arr_PartTimeInfo[i];
            int level = LoadPartTimeLevel(i);
            for (int j = 0; j < level; j++)
            {
                spend += tmp.GetCostWithLevel(j);
            }
        }
        for (int i = 0; i < _Arr_ItemInfo.Length; i++)
        {
            ItemInfo tmp = _Arr_ItemInfo[i];
            if (LoadItem(i))
            {
                spend += tmp._Double_Cost;
            }
        }
        return spend;
    }

    /// <summary>
    /// The score is total spend plus current money, sent in units of 1e18 and only when above that
    /// value. For example, 2.5e18 is submitted as 2.5, while 9e17 is not sent.
    /// </summary>
    public void SetLeaderborad()
    {
        double money= _Double_TotalSpend +  GetMoney();
        if(money > 1e18)
        SocialControl.LeaderboardRegister(money/1e18, "LEADERBOARD_ID_TOTAL");
    }
}
