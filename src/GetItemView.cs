/*
 * Shows the "item acquired" popup and animates the item icon into the scene. InitWithItemIndex
 * looks up the item's info, shows only the first icon and starts GetItemTextAnim. GetItemTextAnim
 * types out its text, waits, then hands off to ItemMoveAnim or MultiItemMoveAnim. Those coroutines
 * fly the icons to a screen target, pulse their scale, reset the icons, refresh the game through
 * GameManager, check the all-items achievement, show a notice when pop crosses a thousand, and
 * hide the popup. _ItemInfo and _OriginPos are shared state written by InitWithItemIndex, so it
 * must run before any of the coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetItemView : MonoBehaviour
{
    public GameManager _GameManager;
    public Image _Image_Panel;
    public Image _Image_Frame;
    public Image[] _Arr_ImageItem;
    public Text _Text_GetItem;
    public Image _Image_Cover;
    /// <summary>
    /// Frames to hold the fully typed text before the icons start to move.
    /// </summary>
    public int _Int_GetItemFrame;
    public int _Int_BackFrameRate;
    /// <summary>
    /// Frames between revealed characters of the typed text.
    /// </summary>
    public int _Int_TextFrameRate;
    /// <summary>
    /// Length of the flight in frames; also the divisor that turns the distance into a per-frame
    /// step.
    /// </summary>
    public int _Int_TranslateFrame;
    /// <summary>
    /// Frames for each half of a scale pulse, from rest to peak or back.
    /// </summary>
    public int _Int_ScaleFrame;
    /// <summary>
    /// Peak scale offset: 0.2 gives 1.2 on the grow pulses and 0.8 on the shrink pulse.
    /// </summary>
    public float _Float_ScaleFactor;
    public Animator _Animator;

    /// <summary>
    /// Screen-space destination of the single-icon flight, chosen in ItemMoveAnim.
    /// </summary>
    private Vector3 _TargetPos;
    private Vector3 _OriginPos;
    private ItemInfo _ItemInfo;

    public void InitWithItemIndex(int itemIndex)
    {
        
        // itemIndex must be a valid index into _Arr_ItemInfo; the result is kept in _ItemInfo for
        // the coroutines.
        _ItemInfo = _GameManager._Arr_ItemInfo[itemIndex];
        this.gameObject.SetActive(true);
        _Animator.Play("GetItem");
        _Arr_ImageItem[0].sprite = _ItemInfo._Sprite_Item;
        // Captured before any movement so the coroutines can put the icons back here when they
        // finish.
        _OriginPos = _Arr_ImageItem[0].transform.position;

        // Only icon 0 is visible at first; MultiItemMoveAnim turns on the extra icons later.
        for(int i = 0; i<_Arr_ImageItem.Length; i++)
        {
            if(i != 0)
            {
                _Arr_ImageItem[i].gameObject.SetActive(false);
            }
            else
            {
                _Arr_ImageItem[i].gameObject.SetActive(true);
            }
        }
        // Cleared so the typing effect starts from an empty label.
        _Text_GetItem.text = null;
        // Getting item index 1 also counts toward a task.
        if(itemIndex == 1)
        {
            _GameManager._TaskControl.Count_ItemBuy();
        }
        StartCoroutine(GetItemTextAnim());
    }

    IEnumerator GetItemTextAnim()
    {
        _Image_Panel.enabled = true;
        _Image_Frame.gameObject.SetActive(true);
        _Image_Frame.gameObject.SetActive(true);
        _Text_GetItem.gameObject.SetActive(true);
        // The text is revealed one character per step until all 11 characters show.
        char[] Txt = "Get Item !!".ToCharArray();
        string str = null;
        int FrameCount = _Int_TextFrameRate;
        // The counter drops once per frame and a character is appended when it falls below 1. With
        // _Int_TextFrameRate 2, characters land on frames 3, 5, 7 and so on; with 0, one lands
        // each frame.
        for (int i = 0; i < Txt.Length;)
        {
            if (FrameCount < 1)
            {
                FrameCount = _Int_TextFrameRate;
                str += Txt[i];
                _Text_GetItem.text = str;
                i++;
            }

            FrameCount--;
            yield return null;

        }

        FrameCount = _Int_GetItemFrame;
        while (FrameCount > 0)
        {
            yield return null;
            FrameCount--;
        }

        // The order of the checks matters. In scene 0, indices above 46 use the single flight, and
        // in scenes below 2, indices above 57 do too, even when ObjectCount is above 1. Index 35
        // also uses the single flight. Example: scene 1, index 50, ObjectCount 3 fails both
        // late-item tests and goes to MultiItemMoveAnim.
        if (_GameManager._Int_SceneNum == 0 && _ItemInfo._Int_Index > 46)
        {
            StartCoroutine(ItemMoveAnim());
        }
        else if (_GameManager._Int_SceneNum < 2 && _ItemInfo._Int_Index > 57)
        {
            StartCoroutine(ItemMoveAnim());
        }
        else if (_ItemInfo._Int_ObjectCount > 1 && _ItemInfo._Int_Index !=35)
        {
            StartCoroutine(MultiItemMoveAnim());
        }
        else
        {
            StartCoroutine(ItemMoveAnim());
        }
    }

    IEnumerator MultiItemMoveAnim()
    {
        _Image_Frame.gameObject.SetActive(false);
        _Text_GetItem.gameObject.SetActive(false);

        int FrameCount = _Int_TranslateFrame;
        int numOfItem = 0;
        // The scene object whose sprite renderers give each icon's destination; it needs at least
        // numOfItem renderers.
        Item itemObj = _GameManager._Arr_Items[_ItemInfo._Int_ObjectIndex];

        if(_GameManager._Int_SceneNum == 0)
        {
            // Object index 1 or 4 gets one icon per friend slot up to the highest slot whose
            // friend has a level. Friend levels [0, 2, 0] give numOfItem 2, and the loop below
            // then shows icons 0 and 1. _Arr_ImageItem must be at least as long as _Arr_Friends.
            if(_ItemInfo._Int_ObjectIndex == 1 || _ItemInfo._Int_ObjectIndex == 4)
            {
                for(int i = 0; i<_GameManager._Arr_Friends.Length; i++)
                {
                    if (_GameManager._Arr_Friends[i].GetLevel() > 0)
                    {
                        numOfItem = i+1;
                        _Arr_ImageItem[i].gameObject.SetActive(true);
                        if(i>0)
                        {
                            _Arr_ImageItem[i].sprite = _Arr_ImageItem[0].sprite;
                        }
                    }
                    else
                    {
                        _Arr_ImageItem[i].gameObject.SetActive(false);
                    }
                }
            }
            //Spoon
            else if(_ItemInfo._Int_Index == 23)
            {
                // The spoon item flies 3 icons while GetSpoonIndex is at most 3, and 4 after that.
                if (_GameManager.GetSpoonIndex() <= 3)
                {
                    numOfItem = 3;
                }
                else
                {
                    numOfItem = 4;
                }
            }
            else
            {
                numOfItem = _ItemInfo._Int_ObjectCount;
            }

            // Shows the first numOfItem icons with icon 0's sprite copied onto them, and hides the
            // rest.
            for (int i = 0; i < _Arr_ImageItem.Length; i++)
            {
                if (i < numOfItem)
                {
                    _Arr_ImageItem[i].gameObject.SetActive(true);
                    if (i > 0)
                    {
                        _Arr_ImageItem[i].sprite = _Arr_ImageItem[0].sprite;
                    }
                }
                else
                {
                    _Arr_ImageItem[i].gameObject.SetActive(false);
                }
            }

            // With no friend levelled, numOfItem would be 0 and nothing would fly, so object
            // indices 1 and 4 fall back to one icon.
            if (numOfItem < 1)
            {
                if (_ItemInfo._Int_ObjectIndex == 1 || _ItemInfo._Int_ObjectIndex == 4)
                {
                    numOfItem = 1;
                    _Arr_ImageItem[0].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // Outside scene 0 the icon count is simply the item's ObjectCount.
            numOfItem = _ItemInfo._Int_ObjectCount;
            for (int i = 0; i < _Arr_ImageItem.Length; i++)
            {
                if (i < numOfItem)
                {
                    _Arr_ImageItem[i].gameObject.SetActive(true);
                    if (i > 0)
                    {
                        _Arr_ImageItem[i].sprite = _Arr_ImageItem[0].sprite;
                    }
                }
                else
                {
                    _Arr_ImageItem[i].gameObject.SetActive(false);
                }
            }
        }
        
        // Per-icon step per frame, computed once from the start positions. A target at x 500, an
        // icon at x 100 and 20 frames give 20 px per frame.
        Vector2[] Arr_Delta = new Vector2[numOfItem];

        for (int i = 0; i < numOfItem; i++)
        {
            Vector3 vec = Camera.main.WorldToScreenPoint(itemObj._Arr_SpriteRenderer[i].transform.position);
            Arr_Delta[i].x = (vec.x - _Arr_ImageItem[i].transform.position.x) / _Int_TranslateFrame;
            Arr_Delta[i].y = (vec.y - _Arr_ImageItem[i].transform.position.y) / _Int_TranslateFrame;
        }

        // Every icon moves by its step each frame, so all of them arrive together after
        // _Int_TranslateFrame frames.
        while (FrameCount > 0)
        {
            for(int i = 0; i<numOfItem; i++)
            {
                Vector3 newpos = _Arr_ImageItem[i].transform.position;
                newpos.x += Arr_Delta[i].x;
                newpos.y += Arr_Delta[i].y;
                _Arr_ImageItem[i].transform.position = newpos;
            }

            yield return null;
            FrameCount--;
        }
        // Resets the counter for the three scale pulses: grow, shrink, grow.
        FrameCount = 0;

        // The post-increment and post-decrement leave the counter at S+1 after each rising loop
        // and at -1 after each falling loop. Peaks are therefore drawn twice. With S 3 and factor
        // 0.3, the first pulse draws scales 1.1, 1.2, 1.3, then 1.3, 1.2, 1.1, 1.0.
        while (FrameCount++ < _Int_ScaleFrame)
        {
            for(int i = 0; i <numOfItem; i++)
            {
                _Arr_ImageItem[i].transform.localScale = new Vector3(1+_Float_ScaleFactor * FrameCount / _Int_ScaleFrame,
                    1+_Float_ScaleFactor * FrameCount / _Int_ScaleFrame,0);
            }
            yield return null;
        }

        while (FrameCount-- > 0)
        {
            for (int i = 0; i < numOfItem; i++)
            {
                _Arr_ImageItem[i].transform.localScale = new Vector3(1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame,
                    1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame, 0);
            }
            yield return null;
        }

        // This loop starts from -1, so its first frame draws scale 1 before shrinking toward 1
        // minus the factor.
        while (FrameCount++ < _Int_ScaleFrame)
        {
            for (int i = 0; i < numOfItem; i++)
            {
                _Arr_ImageItem[i].transform.localScale = new Vector3(1-_Float_ScaleFactor * FrameCount / _Int_ScaleFrame,
                    1-_Float_ScaleFactor * FrameCount / _Int_ScaleFrame, 0);
            }
            yield return null;
        }

        while (FrameCount-- > 0)
        {
            for (int i = 0; i < numOfItem; i++)
            {
                _Arr_ImageItem[i].transform.localScale = new Vector3(1 - _Float_ScaleFactor * FrameCount / _Int_ScaleFrame,
                    1 - _Float_ScaleFactor * FrameCount / _Int_ScaleFrame, 0);
            }
            yield return null;
        }

        while (FrameCount++ < _Int_ScaleFrame)
        {
            for (int i = 0; i < numOfItem; i++)
            {
                _Arr_ImageItem[i].transform.localScale = new Vector3(1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame,
                    1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame, 0);
            }
            yield return null;
        }

        while (FrameCount-- > 0)
        {
            for (int i = 0; i < numOfItem; i++)
            {
                _Arr_ImageItem[i].transform.localScale = new Vector3(1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame,
                    1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame, 0);
            }
            yield return null;
        }

        // Every visible icon returns to icon 0's starting point, ready for the next popup.
        for (int i = 0; i < numOfItem; i++)
        {
            _Arr_ImageItem[i].transform.position = _OriginPos;
        }
        _Animator.SetTrigger("IsEnd");
        _GameManager._SoundControl.PlaySuccessSFX();
        //Init
        int beforePop = _GameManager.GetPop();
        _GameManager.InitItems();
        _GameManager.InitTapView();
        _GameManager._Player.GetFirstPrize();

        // Integer division detects crossing a thousand: 1980 to 2010 gives 1 < 2. Scene 2 shows
        // notice 6 only on entering the 6000s, and other scenes show notice 3 on any crossing.
        if(beforePop/1000 < _GameManager.GetPop()/1000)
        {
            //moon day
            if (_GameManager._Int_SceneNum == 2)
            {
                if(beforePop/1000 <6 && _GameManager.GetPop()/1000 == 6)
                {
                    _GameManager._TapView._NoticeView.ShowNoticeViewWithIndex(6);
                }
            }
            else
            {
                _GameManager._TapView._NoticeView.ShowNoticeViewWithIndex(3);
            }
        }
        // The achievement needs LoadItem to return true for 45 and for each index from 44 down to
        // 1. The loop stops at the first false, and index 0 is not checked.
        if (_GameManager.LoadItem(45))
        {
            bool success = true;
            for (int i = 44; i > 0; i--)
            {
                success &= _GameManager.LoadItem(i);
                if (success == false)
                {
                    break;
                }
            }
            if (success)
            {
                SocialControl.AchievementComplete("ACHIEVEMENT_ID_ALL_ITEMS");
            }
        }
        this.gameObject.SetActive(false);
    }

    IEnumerator ItemMoveAnim()
    {

        // Index 35 flies to renderer 1 of its object. Late items, tested exactly as in
        // GetItemTextAnim, fly to tap button 4, which is already a screen position. All others fly
        // to the object's last renderer, so ObjectCount must be at least 1.
        if (_ItemInfo._Int_Index == 35)
        {
            _TargetPos = Camera.main.WorldToScreenPoint(_GameManager._Arr_Items[_ItemInfo._Int_ObjectIndex]._Arr_SpriteRenderer[1].transform.position);
        }
        else if (_GameManager._Int_SceneNum == 0 && _ItemInfo._Int_Index > 46)
        {
            _TargetPos = _GameManager._TapView._Arr_TapButton[4].transform.position;
        }
        else if (_GameManager._Int_SceneNum < 2 && _ItemInfo._Int_Index > 57)
        {
            _TargetPos = _GameManager._TapView._Arr_TapButton[4].transform.position;
        }
        else
        {
            _TargetPos = Camera.main.WorldToScreenPoint(_GameManager._Arr_Items[_ItemInfo._Int_ObjectIndex]._Arr_SpriteRenderer[_ItemInfo._Int_ObjectCount - 1].transform.position);
        }
        
        // The step is fixed from icon 0's current position, so the icon lands on _TargetPos after
        // _Int_TranslateFrame frames.
        float delta_X = (_TargetPos.x - _Arr_ImageItem[0].transform.position.x) / _Int_TranslateFrame;
        float delta_Y = (_TargetPos.y - _Arr_ImageItem[0].transform.position.y) / _Int_TranslateFrame;

        int FrameCount = _Int_TranslateFrame;

        _Image_Frame.gameObject.SetActive(false);
        _Text_GetItem.gameObject.SetActive(false);
        // Object index 0 starts the player's ChangeSpoon animation as the flight begins.
        if (_ItemInfo._Int_ObjectIndex == 0)
        {
            _GameManager._Player._Animator.SetTrigger("ChangeSpoon");
        }
        while(FrameCount > 0)
        {
            Vector3 newpos = _Arr_ImageItem[0].transform.position;
            newpos.x += delta_X;
            newpos.y += delta_Y;
            _Arr_ImageItem[0].transform.position = newpos;
            yield return null;
            FrameCount--;
        }

        FrameCount = 0;

        // Same three-pulse scale sequence as MultiItemMoveAnim, applied to icon 0 only.
        while(FrameCount++ < _Int_ScaleFrame)
        {
            _Arr_ImageItem[0].transform.localScale = new Vector3(1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame,
                1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame, 0);
            yield return null;
        }

        while (FrameCount-- > 0)
        {
            _Arr_ImageItem[0].transform.localScale = new Vector3(1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame,
                1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame, 0);
            yield return null;
        }

        while(FrameCount++ < _Int_ScaleFrame)
        {
            _Arr_ImageItem[0].transform.localScale = new Vector3(1 - _Float_ScaleFactor * FrameCount / _Int_ScaleFrame,
                1 - _Float_ScaleFactor * FrameCount / _Int_ScaleFrame, 0);
            yield return null;
        }

        while (FrameCount-- > 0)
        {
            _Arr_ImageItem[0].transform.localScale = new Vector3(1 - _Float_ScaleFactor * FrameCount / _Int_ScaleFrame,
                1 - _Float_ScaleFactor * FrameCount / _Int_ScaleFrame, 0);
            yield return null;
        }

        while (FrameCount++ < _Int_ScaleFrame)
        {
            _Arr_ImageItem[0].transform.localScale = new Vector3(1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame,
                1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame, 0);
            yield return null;
        }

        while (FrameCount-- > 0)
        {
            _Arr_ImageItem[0].transform.localScale = new Vector3(1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame,
                1 + _Float_ScaleFactor * FrameCount / _Int_ScaleFrame, 0);
            yield return null;
        }

        // For object index 0, items 46 and 57 switch to scene 1 and scene 2. Any other such item
        // fades the cover in by 0.02 alpha per frame, which takes about 50 frames from 0.
        if (_ItemInfo._Int_ObjectIndex == 0)
        {
            //SceneChange
            if (_ItemInfo._Int_Index == 46)
            {
                _GameManager.ChangeScene(1);
            }
            else if (_ItemInfo._Int_Index == 57)
            {
                _GameManager.ChangeScene(2);
            }
            else
            {
                Color col = _Image_Cover.color;
                _Image_Cover.gameObject.SetActive(true);
                while (col.a < 1)
                {
                    col.a += 0.02f;
                    _Image_Cover.color = col;
                    yield return null;
                }
            }
        }
        
        //Init
        _Arr_ImageItem[0].transform.position = _OriginPos;
        _Animator.SetTrigger("IsEnd");
        // Read before the refresh calls so that the thousand-crossing check below can compare
        // against the value after them.
        int beforePop = _GameManager.GetPop();
        _GameManager.InitItems();
        _GameManager.InitTapView();
        _Image_Frame.gameObject.SetActive(false);
        _Arr_ImageItem[0].gameObject.SetActive(false);
        // For object index 0, the refresh above runs while the cover is up. The cover then fades
        // out at 0.02 per frame before it is hidden and the spoon sound plays.
        if (_ItemInfo._Int_ObjectIndex == 0)
        {
            _Image_Panel.enabled = false;
            Color col = _Image_Cover.color;
            while (col.a > 0)
            {
                col.a -= 0.02f;
                _Image_Cover.color = col;
                yield return null;
            }
            _Image_Cover.gameObject.SetActive(false);
            _GameManager._SoundControl.PlayChaneSpoonSFX();
        }
        else
        {
            _GameManager._SoundControl.PlaySuccessSFX();
        }
        // Same all-items achievement check as in MultiItemMoveAnim.
        if (_GameManager.LoadItem(45))
        {
            bool success = true;
            for (int i = 44; i > 0; i--)
            {
                success &= _GameManager.LoadItem(i);
                if (success == false)
                {
                    break;
                }
            }
            if (success)
            {
                SocialControl.AchievementComplete("ACHIEVEMENT_ID_ALL_ITEMS");
            }
        }

        _GameManager._Player.GetFirstPrize();

        // Items 5 and 11 start the ChukIndex special task with arguments 0 and 1.
        if (_ItemInfo._Int_Index == 5)
        {
            _GameManager._TaskControl.InitSpecialTask(TaskIndex._SpecialIndex.ChukIndex, 0);
        }

        if (_ItemInfo._Int_Index == 11)
        {
            _GameManager._TaskControl.InitSpecialTask(TaskIndex._SpecialIndex.ChukIndex, 1);
        }

        // Same thousand-crossing notice logic as in MultiItemMoveAnim.
        if (beforePop / 1000 < _GameManager.GetPop() / 1000)
        {
            //moon day
            if (_GameManager._Int_SceneNum == 2)
            {
                if (beforePop / 1000 < 6 && _GameManager.GetPop() / 1000 == 6)
                {
                    _GameManager._TapView._NoticeView.ShowNoticeViewWithIndex(6);
                }
            }
            else
            {
                _GameManager._TapView._NoticeView.ShowNoticeViewWithIndex(3);
            }
        }
        // Hides the popup; the next InitWithItemIndex reactivates it.
        this.gameObject.SetActive(false);
    }
}
