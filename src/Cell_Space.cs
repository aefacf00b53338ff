/*
 * Shows one travel destination in a list and moves the player to that scene when its button is
 * clicked. A destination is disabled when it is the current scene, and covered and locked when the
 * required item is not owned.
 */
using UnityEngine.UI;
using UnityEngine;

public class Cell_Space : Cell
{
    public GameManager _GameManager;
    public Button _Btn_Move;
    public GameObject _Gobj_Lock;
    public GameObject _Gobj_Cover;

    public int _Int_TargetScenNum;
    public int _Int_RequireItemIndex;

    public override void InitWithIndex(int index)
    {
        
        // The index argument is not used; the target scene and required item come from the cell's
        // own fields.
        if(_GameManager._Int_SceneNum == _Int_TargetScenNum)
        {
            _Btn_Move.interactable = false;
            _Gobj_Cover.SetActive(false);
            _Gobj_Lock.SetActive(false);
        }
        else
        {
            _Btn_Move.interactable = true;
            // A locked destination keeps its button interactable; only the cover and lock objects
            // change.
            if (_GameManager.LoadItem(_Int_RequireItemIndex))
            {
                _Gobj_Cover.SetActive(false);
                _Gobj_Lock.SetActive(false);
            }
            else
            {
                _Gobj_Cover.SetActive(true);
                _Gobj_Lock.SetActive(true);
            }
        }
    }

    public override bool GetIsCanUpgrade()
    {
        return true;
    }

    public override int GetTotalCellNum()
    {
        return 4;
    }

    public void OnClicked_BtnMove()
    {
        // Scene 3 is never changed to; notice 7 is shown instead.
        if(_Int_TargetScenNum == 3)
        {
            _GameManager._PupUpView_OffLine._NoticeView.ShowNoticeViewWithIndex(7);
        }
        else
        {
            _GameManager.ChangeScene(_Int_TargetScenNum);
        }
    }

}
