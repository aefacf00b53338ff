/*
 * Shows random speech bubbles above the player every _Float_MinTime seconds. InitComment resets
 * state, builds a pool of comment keys from shared keys plus ones for the current spoon index,
 * then starts Run, which starts one ShowText each period. Each ShowText draws a key without
 * repeats until the pool is empty, shows the localized text and keeps the bubble over the player
 * on screen for _Float_DisappearTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Comment_Player : MonoBehaviour
{
    public GameObject _CommentUI;
    public GameManager _GameManager;
    public LanguageControl _LanguageControl;
    public Transform _Tr_Player;
    public RectTransform _Rtr_This;
    public Text _Text_Comment;

    public int _Int_MaxNumOfPublicComment;
    public int[] _Arr_MaxNumOfComment;
    private int _Int_NumOfComment;
    public float _Float_MinTime;
    public float _Float_DisappearTime;
    private List<string> _List_CommentKey;

    private int _Int_SpoonIndex = -1;
    private Coroutine _Coroutine_ShowText;

    public void InitComment()
    {
        // Stopping every coroutine first keeps a second call from running two Run loops at once.
        StopAllCoroutines();
        _CommentUI.SetActive(false);
        _Int_SpoonIndex = _GameManager.GetSpoonIndex();
        _Int_NumOfComment = _Int_MaxNumOfPublicComment;
        _Int_NumOfComment += _Arr_MaxNumOfComment[_Int_SpoonIndex];
        InitCommentKeyList();
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        yield return new WaitForSeconds(_Float_MinTime);

        while (true)
        {
            
            // Started without waiting; a bubble still shown is stopped so it cannot hide the new one.
            if (_Coroutine_ShowText != null)
                StopCoroutine(_Coroutine_ShowText);
            _Coroutine_ShowText = StartCoroutine(ShowText());
            yield return new WaitForSeconds(_Float_MinTime);
        }
    }

    IEnumerator ShowText()
    {
        // Refilling only an empty pool means every key is used once before any repeats.
        if (_List_CommentKey == null || _List_CommentKey.Count < 1)
        {
            InitCommentKeyList();
        }

        // 진행
        int rand = Random.Range(0, _List_CommentKey.Count);
        string comment = _LanguageControl.getCurrentLanguageText("COMMENT_" + _List_CommentKey[rand]);
        _List_CommentKey.RemoveAt(rand);
        // Converts the player's world position to screen space, repeated each frame below so the
        // bubble follows the player.
        _Rtr_This.position = Camera.main.WorldToScreenPoint(_Tr_Player.position);
        _CommentUI.SetActive(true);

        _Text_Comment.text = comment;
        
        float timeStamp = Time.time;
        while(Time.time - timeStamp <= _Float_DisappearTime)
        {
            _Rtr_This.position  = Camera.main.WorldToScreenPoint(_Tr_Player.position);
            yield return null;
        }

        _CommentUI.SetActive(false);
    }



    void InitCommentKeyList()
    {
        _List_CommentKey = new List<string>();
    

        // Keys are the shared ones followed by spoon-specific ones, e.g. 2 shared and spoon 1 with
        // 2 comments give P_0, P_1, 1_0, 1_1.
        for (int i = 0; i < _Int_MaxNumOfPublicComment; i++)
        {
            _List_CommentKey.Add("P_" + i);
        }

        int spoonCommentCount = _Arr_MaxNumOfComment[_Int_SpoonIndex];
        for (int i = 0; i < spoonCommentCount; i++)
        {

            _List_CommentKey.Add(_Int_SpoonIndex + "_" + i);
        }
    }
}
