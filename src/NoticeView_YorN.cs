/*
 * A yes/no dialog whose action is chosen by an index. InitWithIndex or InitForParttime sets the
 * index and loads localized text, Show opens it, and the YES/NO handlers branch on the index, then
 * close. Index 0 goes to the shop, 1 resets data, 2 saves the time and quits, and 3 spends gems on
 * a part-time job.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeView_YorN : MonoBehaviour
{
	public GameManager _GameManager;
	public ShopControl _ShopControl;
	public Text _Text_Title;
	public Text _Text_Desc;
	int _Int_ParttimeIndex;
	/// <summary>
	/// -1 matches no branch, so an uninitialized dialog only plays a sound and closes.
	/// </summary>
	int _Int_Index = -1;
	int _Int_GemCost;

	public void InitWithIndex(int index)
	{
		_Int_Index = index;
		_GameManager._LanguageControl.SetLanguageToTextComp(_Text_Title, 3);
		_GameManager._LanguageControl.SetLanguageToTextComp(_Text_Desc, 3);
		
		// Text keys are built from the index, e.g. index 1 gives "NOTI_YN_T1".
		_Text_Title.text = _GameManager._LanguageControl.getCurrentLanguageText("NOTI_YN_T" + _Int_Index);
		_Text_Desc.text = _GameManager._LanguageControl.getCurrentLanguageText("NOTI_YN_D" + _Int_Index);
	}
	public void InitForParttime(int index, int cost)
	{
		_Int_GemCost = cost;
		// Part-time confirmations always use index 3.
		_Int_Index = 3;
		_Int_ParttimeIndex = index;
		_GameManager._LanguageControl.SetLanguageToTextComp(_Text_Title, 3);
		_GameManager._LanguageControl.SetLanguageToTextComp(_Text_Desc, 3);
		
		_Text_Title.text = _GameManager._LanguageControl.getCurrentLanguageText("NOTI_YN_T" + _Int_Index);
		_Text_Desc.text = _GameManager._LanguageControl.getCurrentLanguageText("NOTI_YN_D" + _Int_Index);
	}

	public void Show()
	{
		gameObject.SetActive(true);

	}
	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void OnClicked_BtnYES()
	{
		_GameManager._SoundControl.PlayButtonSFX_OK();
		if(_Int_Index == 0)
		{
			_ShopControl.OnClickYesBtn();
		}else if(_Int_Index == 1)
		{
			_GameManager.ResetData();
		}else if(_Int_Index == 2)
		{
			_GameManager._Clock.SaveLastTime();
			StopAllCoroutines();
			// Notification 7 is only changed if any of friends 0 to 3 has a level above zero.
			if(_GameManager.LoadFriendLevel(0) > 0 || _GameManager.LoadFriendLevel(1) > 0 || _GameManager.LoadFriendLevel(2) > 0 ||_GameManager.LoadFriendLevel(3) > 0)
			{
				if(_GameManager.LoadNotiIsOn())
				{
					LocalNotification.CancelNotification(7);
					LocalNotificationManager.Instance.CallLocalNotification(7, int.Parse( Clock.Instance._Double_OffLineTime_MAX.ToString()), _GameManager._LanguageControl.getCurrentLanguageText("LNOTI_0"));
				}else{
					LocalNotification.CancelNotification(7);
				}
			}
			// Quit is delayed by 0.5 seconds.
			InvokeRepeating("DelayQuit",0.5f, 1f);
		}else if(_Int_Index == 3)
		{
			// If SubCrystal returns false, nothing is completed or saved, but the dialog still
			// closes.
			if(_GameManager.SubCrystal(_Int_GemCost))
			{
				_GameManager.CompletePartTimeStartTime(_Int_ParttimeIndex);
				SocialControl.Instance.Coroutine_SaveCloudWithSavedData();
			}
		}
		Close();
	}
	
	void DelayQuit()
	{
		Application.Quit();
	}
	public void OnClicked_BtnNO()
	{
		_GameManager._SoundControl.PlayButtonSFX_OK();
		// NO only acts for the shop; any other index just closes.
		if(_Int_Index == 0)
		{
			_ShopControl.OnClickNoBtn();
		}
		Close();
	}
}
