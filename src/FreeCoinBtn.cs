/*
 * Polls the clock every 5 seconds and turns the free-coin button's ad animation on when the ad
 * wait has run out. The Animator bool is set only when the state flips, except that a failed clock
 * sets it off on every poll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreeCoinBtn : MonoBehaviour
{
    public Clock _Clock;
    public Animator _Animator;

    private bool _AdIsOn = false;

    private void Start()
    {
        StartCoroutine(CheckTime());
    }

    IEnumerator CheckTime()
    {
        while(true)
        {
            if (!_Clock.GetIsFail())
            {
                double remainTime = _Clock.GetAdRemainTime();

                // Remaining time at or below zero means an ad is available.
                if(remainTime <= 0 && !_AdIsOn)
                {
                    _AdIsOn = true;
                    _Animator.SetBool("isEnabledAds", _AdIsOn);
                }
                else if(remainTime > 0 && _AdIsOn)
                {
                    _AdIsOn = false;
                    _Animator.SetBool("isEnabledAds", _AdIsOn);
                }
            }
            else
            {
                _AdIsOn = false;
                _Animator.SetBool("isEnabledAds", _AdIsOn);
            }
            yield return new WaitForSeconds(5);
        }
    }
}
