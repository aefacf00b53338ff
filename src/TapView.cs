using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tab view: 0 lotteries, 1 part-time jobs, 2 helpers, 3 items, 4 areas. Keeps the running
/// part-time jobs and lights the part-time alert while one of them has finished.
/// </summary>
public class TapView : MonoBehaviour
{
    public GameManager _GameManager;
    public Tap[] _Arr_Tap;
    public GameObject[] _Arr_TapButton;
    public GameObject[] _Arr_Alert;
    public NoticeView _NoticeView;

    const int _INDEX_PARTTIME = 1;

    private List<int> _List_Parttime = new List<int>();
    private bool _IsWatching = false;

    public void InitTapViewWithIndex(int index)
    {
        _Arr_Tap[index].InitCell();
        if (index == _INDEX_PARTTIME)
        {
            // After a restart the jobs started in an earlier run are known only from the save.
            for (int i = 0; i < _GameManager._Arr_PartTimeInfo.Length; i++)
            {
                if (_GameManager.LoadPartTimeLevel(i) > 0 && _GameManager.LoadParttimeStartDate(i) >= 0 && !_List_Parttime.Contains(i))
                {
                    _List_Parttime.Add(i);
                }
            }
            CheckParttime();
        }
    }

    public void SetAlertWithIndex(int index, bool isOn)
    {
        _Arr_Alert[index].SetActive(isOn);
    }

    public void AddPartTime(int index)
    {
        if (!_List_Parttime.Contains(index))
        {
            _List_Parttime.Add(index);
        }
        CheckParttime();
    }

    public void RemoveParttime(int index)
    {
        _List_Parttime.Remove(index);
        CheckParttime();
    }

    public void CompleteParttime(int index)
    {
        AddPartTime(index);
    }

    public void RemoveAllParttime()
    {
        _List_Parttime.Clear();
        CheckParttime();
    }

    public void OnClicked_TapButton(int index)
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        gameObject.SetActive(true);
        for (int i = 0; i < _Arr_Tap.Length; i++)
        {
            _Arr_Tap[i].gameObject.SetActive(i == index);
        }
        InitTapViewWithIndex(index);
    }

    public void OnClicked_Close()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A job has finished when its start is 0 (finished with gems) or its work time has passed.
    /// </summary>
    void CheckParttime()
    {
        bool isFinished = false;
        for (int i = 0; i < _List_Parttime.Count; i++)
        {
            int index = _List_Parttime[i];
            double start = _GameManager.LoadParttimeStartDate(index);
            if (start == 0)
            {
                isFinished = true;
                break;
            }
            if (start > 0)
            {
                PartTimeInfo info = _GameManager._Arr_PartTimeInfo[index];
                double workSec = info.GetTotalWorkSecWithLevel(_GameManager.LoadPartTimeLevel(index));
                if (_GameManager._Clock.GetTotalSecond() - start >= workSec)
                {
                    isFinished = true;
                    break;
                }
            }
        }
        SetAlertWithIndex(_INDEX_PARTTIME, isFinished);

        // This view is hidden most of the time, so the once-a-second check runs on GameManager.
        if (_List_Parttime.Count > 0 && !_IsWatching && _GameManager.gameObject.activeInHierarchy)
        {
            _IsWatching = true;
            _GameManager.StartCoroutine(WatchParttime());
        }
    }

    IEnumerator WatchParttime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            CheckParttime();
        }
    }
}
