/*
 * Runs three timed buffs whose counters hold remaining seconds, mirrored to PlayerPrefs. init
 * reloads the counters, shows their icons and starts CheckBuf, which ticks them down, drives
 * GameManager scratches and the golden lottery flag, and saves after changes. The Add methods
 * extend a buff and save at once. Cat scratch takes precedence: while it runs, auto scratch
 * neither counts down nor reports itself as on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BuffManager : MonoBehaviour {

    public Image _Image_AutoScratch;
    public Text _Text_TimerAutoScratch;
    public Image _Image_CatScratch;
    public Text _Text_TimerCatScratch;
    public Image _image_DoubleIncome;
    public Text _Text_TimerDoubleIncome;
    /// <summary>
    /// Base durations in seconds granted by each Add method; the doubled variants grant twice this.
    /// </summary>
    public int _Int_MaxBufTime_AutoScratch;
    public int _Int_MaxBufTime_CatScratch;
    public int _Int_MaxBufTime_DoubleIncome;
    /// <summary>
    /// Seconds between loop passes in CheckBuf, which is also how often a scratch fires while a
    /// scratch buff is on.
    /// </summary>
    public float _Float_AutoScratchFrame;

    private int _Int_BufCount_AutoScratch;
    private int _Int_BufCount_CatScratch;
    private int _Int_BufCount_DoubleIncome;

    const string _KEY_BUFAUTOSCRATCH = "BUF_0";
    const string _KEY_BUFCATSCRATCH = "BUF_1";
    const string _KEY_BUFDOUBLEINCOME = "BUF_2";

    public GameManager _GameManager;

    private void OnApplicationPause(bool pauseStatus) {
        if (!pauseStatus) {
            LoadBufCount();
        } else {
            SaveBufCount();
        }
    }
    public void init() {
        // Stopping first keeps repeated init calls from running several CheckBuf loops that would
        // each count down and scratch.
        StopAllCoroutines();
        LoadBufCount();

        // Uses the raw count, so the auto icon stays visible while cat scratch holds auto scratch
        // paused.
        _Image_AutoScratch.gameObject.SetActive(_Int_BufCount_AutoScratch > 0);
        _Image_CatScratch.gameObject.SetActive(BufIsOn_CatScratch());
        _image_DoubleIncome.gameObject.SetActive(BufIsOn_DoubleIncome());

        StartCoroutine(CheckBuf());
    }
    IEnumerator CheckBuf() {
        bool saveFlag = true;
        float timeStamp = Time.time;
        while (true) {
            // The one-second tick is only checked once per pass, so with a 0.3 s frame it fires at
            // about 1.2 s, and ticks run longer than a second.
            if (Time.time - timeStamp > 1f) {
                // Reset each tick so PlayerPrefs are written only when some counter actually
                // decreased.
                saveFlag = false;
                if (_Int_BufCount_CatScratch > 0) {
                    _Int_BufCount_CatScratch--;
                    _Text_TimerCatScratch.text = _Int_BufCount_CatScratch + "s";
                    saveFlag = true;
                    if (_Int_BufCount_CatScratch == 0) {
                        _GameManager.InitLottery();
                    }
                }
                // Auto scratch counts down only on ticks where cat scratch is already spent.
                if (_Int_BufCount_CatScratch <= 0 && _Int_BufCount_AutoScratch > 0) {
                    _Int_BufCount_AutoScratch--;
                    _Text_TimerAutoScratch.text = _Int_BufCount_AutoScratch + "s";
                    saveFlag = true;
                }
                if (_Int_BufCount_DoubleIncome > 0) {
                    _GameManager._Lottery.SetGoldenLottery(true);
                    _Int_BufCount_DoubleIncome--;
                    _Text_TimerDoubleIncome.text = _Int_BufCount_DoubleIncome + "s";
                    saveFlag = true;
                } else {
                    _GameManager._Lottery.SetGoldenLottery(false);
                }
                if (saveFlag) {
                    SaveBufCount();
                }

                _Image_AutoScratch.gameObject.SetActive(_Int_BufCount_AutoScratch > 0);
                _Image_CatScratch.gameObject.SetActive(BufIsOn_CatScratch());
                _image_DoubleIncome.gameObject.SetActive(BufIsOn_DoubleIncome());

                timeStamp = Time.time;
            }


            // Outside the tick, every pass scratches while either scratch buff is on; otherwise
            // the normal BGM is restored if the fever BGM object is still active without fever.
            if (BufIsOn_CatScratch() || BufIsOn_AutoScratch()) {
                _GameManager.Scratch();
            } else {
                if(_GameManager._SoundControl._Ads_BGMFEVER.gameObject.activeInHierarchy && !_GameManager.GetIsFever()) {
                    _GameManager._SoundControl.PlayBGM();
                }
            }
            yield return new WaitForSeconds(_Float_AutoScratchFrame);
        }
    }
    void SaveBufCount() {
        PlayerPrefs.SetInt(_KEY_BUFAUTOSCRATCH, _Int_BufCount_AutoScratch);
        PlayerPrefs.SetInt(_KEY_BUFCATSCRATCH, _Int_BufCount_CatScratch);
        PlayerPrefs.SetInt(_KEY_BUFDOUBLEINCOME, _Int_BufCount_DoubleIncome);
        SaveManager.Save();
    }
    void LoadBufCount() {
        _Int_BufCount_AutoScratch = PlayerPrefs.GetInt(_KEY_BUFAUTOSCRATCH, 0);
        _Int_BufCount_CatScratch = PlayerPrefs.GetInt(_KEY_BUFCATSCRATCH, 0);
        _Int_BufCount_DoubleIncome = PlayerPrefs.GetInt(_KEY_BUFDOUBLEINCOME, 0);
    }
    /// <summary>
    /// Zeroes only the stored values; the in-memory counters keep theirs until LoadBufCount reads
    /// these back, as init does.
    /// </summary>
    public void ResetBufCount() {
        PlayerPrefs.SetInt(_KEY_BUFAUTOSCRATCH, 0);
        PlayerPrefs.SetInt(_KEY_BUFCATSCRATCH, 0);
        PlayerPrefs.SetInt(_KEY_BUFDOUBLEINCOME, 0);
        SaveManager.SaveImd();
    }
    public void AddBufCount_AutoScratch(bool isDouble) {
        int renewInt = isDouble ? _Int_MaxBufTime_AutoScratch * 2 : _Int_MaxBufTime_AutoScratch;
        // As in the other Add methods, a negative count is replaced rather than added to;
        // otherwise time stacks, e.g. a max of 30 doubled gives 60, so 10 remaining becomes 70.
        if (_Int_BufCount_AutoScratch < 0) {
            _Int_BufCount_AutoScratch = renewInt;
        } else {
            _Int_BufCount_AutoScratch += renewInt;
        }
        _Text_TimerAutoScratch.text = _Int_BufCount_AutoScratch + "s";
        SaveBufCount();
    }
    public void AddBufCount_CatScratch(bool isDouble) {
        int renewInt = isDouble ? _Int_MaxBufTime_CatScratch * 2 : _Int_MaxBufTime_CatScratch;
        if (_Int_BufCount_CatScratch < 0) {
            _Int_BufCount_CatScratch = renewInt;
        } else {
            _Int_BufCount_CatScratch += renewInt;
        }        
        _Text_TimerCatScratch.text = _Int_BufCount_CatScratch + "s";
        SaveBufCount();
    }
    public void AddBufCount_DoubleIncome(bool isDouble) {
        int renewInt = isDouble ? _Int_MaxBufTime_DoubleIncome * 2 : _Int_MaxBufTime_DoubleIncome;
        if (_Int_BufCount_DoubleIncome < 0) {
            _Int_BufCount_DoubleIncome = renewInt;
        } else {
            _Int_BufCount_DoubleIncome += renewInt;
        }
        _Text_TimerDoubleIncome.text = _Int_BufCount_DoubleIncome + "s";
        SaveBufCount();
    }
    public void AddBufCount_DoubleIncome_Quard() {
        // Grants six times the base duration and leaves the timer text alone until the next
        // CheckBuf tick rewrites it.
        int renewInt = _Int_MaxBufTime_DoubleIncome  * 6;
        if (_Int_BufCount_DoubleIncome < 0) {
            _Int_BufCount_DoubleIncome = renewInt;
        } else {
            _Int_BufCount_DoubleIncome += renewInt;
        }
        SaveBufCount();
    }
    public bool BufIsOn_AutoScratch() {
        bool isAutoScratch = _Int_BufCount_AutoScratch > 0;
        bool isCatScratch = _Int_BufCount_CatScratch > 0;
        return isAutoScratch && !isCatScratch;
    }
    public bool BufIsOn_CatScratch() {
        return _Int_BufCount_CatScratch > 0;
    }
    public bool BufIsOn_DoubleIncome() {
        return _Int_BufCount_DoubleIncome > 0;
    }
}
