/*
 * Keeps a fever gauge that IncreseGauge fills and time drains, and puts the game into fever while
 * the gauge is at or above a threshold. IncreseGauge adds points and resets the drain boost count;
 * Run removes _Int_DecUnit per tick and ticks faster the longer no points arrive. When the
 * threshold test and _IsFever disagree, Run calls StartFever or EndFever, which notify GameManager
 * and start or stop the bar's blinking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeverGauge : MonoBehaviour
{
    
    public GameManager _GameManager;
    public RectTransform _Rtr_Bar;
    public Image _Image_Bar;
    public int _Int_IncUnit;
    public int _Int_MAXDecCount;
    public int _Int_MaxGauge;
    public int _Int_Threshold;
    public int _Int_DecUnit;
    public int _Int_DecBoostThreshold;
    public Color[] _Arr_BarColor;
    public float _Float_DecSpeed;

    float _Float_MaxWidth;
    float _Float_WidthPerGauge;
    int _Int_CurrentGauge;
    int _Int_DecCount;
    bool _IsFever = false;
    Coroutine _Coroutine_FeverEffect;

    private void Awake()
    {
        // Full bar width is read once from the layout; width per point stays zero until InitGauge
        // runs, so the bar shows no points before that.
        _Float_MaxWidth = _Rtr_Bar.sizeDelta.x;
    }


    public void InitGauge()
    {
        _Float_WidthPerGauge = _Float_MaxWidth / _Int_MaxGauge;

        _Rtr_Bar.sizeDelta = new Vector2(_Float_WidthPerGauge * _Int_CurrentGauge, _Rtr_Bar.sizeDelta.y);
        _Image_Bar.color = _Arr_BarColor[0];
        _IsFever = false;
        // Also stops any fever blinking left running from before.
        StopAllCoroutines();
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        int decFactor = 1;

        while (true)
        {
            DecreseGauge(_Int_DecUnit);
            _Int_DecCount--;
            // IncreseGauge sets the count to the boost threshold and each tick counts down; below
            // zero the wait shortens each tick, e.g. threshold 5 gives five ticks at 0.1 s, then
            // 0.05 s, 0.033 s and so on.
            if(_Int_DecCount < 0)
            {
                decFactor++;
            }
            else
            {
                decFactor = 1;
            }
            if(_Int_CurrentGauge >= _Int_Threshold != _IsFever)
            {
                if(!_IsFever && _Int_CurrentGauge >= _Int_Threshold)
                {
                    StartFever();
                }
                else
                {
                    EndFever();
                }
            }

            float waitTIme = 0.1f / decFactor;
            // Once the wait would be under 0.01 s the loop runs every frame instead.
            if(waitTIme < 0.01f)
            {
                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(waitTIme);
            }
        }
    }

    

    public void IncreseGauge()
    {
        // Each increase adds the fixed unit plus the player's will value, then is clamped to the
        // max below.
        _Int_CurrentGauge += (_Int_IncUnit + _GameManager.GetWill());

        _Int_DecCount = _Int_DecBoostThreshold;

        // Clamped at max, where the bar is full.
        if (_Int_CurrentGauge > _Int_MaxGauge)
        {
            _Int_CurrentGauge = _Int_MaxGauge;
        }
        _Rtr_Bar.sizeDelta = new Vector2(_Float_WidthPerGauge * _Int_CurrentGauge, _Rtr_Bar.sizeDelta.y);
    }

    public void DecreseGauge(int value)
    {
        _Int_CurrentGauge -= value;

        if(_Int_CurrentGauge < 0)
        {
            _Int_CurrentGauge = 0;
        }
        _Rtr_Bar.sizeDelta = new Vector2(_Float_WidthPerGauge * _Int_CurrentGauge, _Rtr_Bar.sizeDelta.y);
    }

    public bool GetIsOverThreshold()
    {
        return _Int_CurrentGauge >= _Int_Threshold;
    }

    public bool GetIsFever()
    {
        return _IsFever;
    }

    public void StartFever()
    {
        _IsFever = true;
        _GameManager.StartFever();
        _Coroutine_FeverEffect = StartCoroutine(FeverEffect());
    }

    public void EndFever()
    {
        _IsFever = false;
        _GameManager.EndFever();
        StopCoroutine(_Coroutine_FeverEffect);
        _Image_Bar.color = _Arr_BarColor[0];
    }

    IEnumerator FeverEffect()
    {
        int index = 0;
        while(_IsFever)
        {
            // Alternates colors 1 and 2, so _Arr_BarColor needs at least three entries; color 0 is
            // the normal bar.
            _Image_Bar.color = _Arr_BarColor[(index % 2) + 1];
            index++;
            yield return new WaitForSeconds(0.05f);
        }
    }

    public int GetCount()
    {
        return _Int_CurrentGauge;
    }
}
