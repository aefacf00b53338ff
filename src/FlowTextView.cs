/*
 * Scrolls a list of strings right to left as a ticker, starting at Awake and looping forever. Two
 * Text components take turns: each string goes on the next one at the start position, and both
 * texts move left until the new one passes the end position. After the last string that text keeps
 * moving for _Float_Interval seconds before the list starts over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlowTextView : MonoBehaviour
{
    public RectTransform _Rtr_Frame;
    public Text _Text_FlowText_0;
    public Text _Text_FlowText_1;
    public string[] _Arr_FlowString;

    public float _Float_FlowSpeed;
    public float _Float_Interval;


    private void Awake()
    {
        StartCoroutine(Flow());
    }


    IEnumerator Flow()
    {
        Text[] arr_Text = new Text[2];
        RectTransform[] arr_Rtr = new RectTransform[2];
        // Start is the first text's width and end is minus half of it, e.g. width 800 runs from
        // 800 to -400.
        float float_StartPosX = (_Text_FlowText_0.rectTransform.sizeDelta.x);
        float float_EndPosX = -(float_StartPosX / 2);

        arr_Text[0] = _Text_FlowText_0;
        arr_Text[1] = _Text_FlowText_1;
        arr_Rtr[0] = _Text_FlowText_0.rectTransform;
        arr_Rtr[1] = _Text_FlowText_1.rectTransform;

        while (true)
        {
            RectTransform rtr_Flowing = null;
            for(int i = 0; i < _Arr_FlowString.Length; i++)
            {
                Text text_Flowing = arr_Text[i % 2];
                rtr_Flowing = text_Flowing.rectTransform;
                text_Flowing.text = _Arr_FlowString[i];

                // 스타트 설정!
                Vector2 vec_TempPos = rtr_Flowing.anchoredPosition;
                vec_TempPos.x = float_StartPosX;
                rtr_Flowing.anchoredPosition = vec_TempPos;




                while (rtr_Flowing.anchoredPosition.x > float_EndPosX)
                {
                    for(int j = 0; j < arr_Rtr.Length; j++)
                    {
                        vec_TempPos = arr_Rtr[j].anchoredPosition;
                        // Movement is per frame, not scaled by time, so _Float_FlowSpeed is in
                        // units per frame.
                        vec_TempPos.x -= _Float_FlowSpeed;
                        arr_Rtr[j].anchoredPosition = vec_TempPos;
                    }
                    yield return null;
                }
            }

            float timeStamp = Time.time;
            while(Time.time - timeStamp < _Float_Interval)
            {
                Vector2 vec_TempPos = rtr_Flowing.anchoredPosition;
                vec_TempPos.x -= _Float_FlowSpeed;
                rtr_Flowing.anchoredPosition = vec_TempPos;
                yield return null;
            }
        }
    }
}
