/*
 * Plays a reward burst: coins are thrown up from _TargetPos, fall, bounce _Int_BounceCount times,
 * pause, then fly to the money bag or, when _Gem is positive, the gem bag. initWithCoinAnimation
 * must run first, and _TargetPos must be set before startAnimation. The stages chain as coroutines
 * from RunAnimation through BounceAnim to MoveToMoneyBag, and endAnimation returns the coins under
 * _TR_canim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinContainer : MonoBehaviour {
    public Coin[] _coins;

    public float _Float_Target_y;
    public float _Float_StartVelocity;
    public float _Float_Gravity;

    public float _Float_MaxDelta;
    public float _Float_MinDelta;

    public int _Int_StayFrame;
    public int _Int_MoneyBagFrame;

    public int _Int_BounceCount;
    public float _Float_BounceFactor;

    public Vector3 _TargetPos;
    public Vector3 _MoneyBagPos;
    public Vector3 _GemBagPos;

    public GameManager _GamaManager;
    public double _Money;
    public int _Gem;

    private Transform _TR_canim;

    public void initWithCoinAnimation(CoinAnimation canim) {
        _TR_canim = canim.transform;

        _Float_StartVelocity = canim._Float_StartVelocity;
        _Float_Gravity = canim._Float_Gravity;
        _Float_BounceFactor = canim._Float_BounceFactor;
        _Float_MaxDelta = canim._Float_MaxDelta;
        _Float_MinDelta = canim._Float_MinDelta;
        _Float_Target_y = canim._Float_Target_y;

        _Int_StayFrame = canim._Int_StayFrame;
        _Int_MoneyBagFrame = canim._Int_MoneyBagFrame;
        _Int_BounceCount = canim._Int_BounceCount;

        // Bag markers are read as screen positions, converted through the main camera and lifted
        // 10 units in y; MoveToMoneyBag aims at these points.
        _MoneyBagPos = Camera.main.ScreenToWorldPoint(canim._Rtr_MoneyBag.position);
        _MoneyBagPos.y += 10.0f;

        _GemBagPos = Camera.main.ScreenToWorldPoint(canim._Rtr_GemBag.position);
        _GemBagPos.y += 10.0f;
    }
    public void startAnimation() {
        for (int i = 0; i < _coins.Length; i++) {
            _coins[i].transform.SetParent(transform);
        }

        StartCoroutine(RunAnimation());
    }

    IEnumerator RunAnimation() {
        int count = 0;
        int len = _coins.Length;
        float[] arr_Delta = new float[len];
        float velocity = _Float_StartVelocity;
        float target = _TargetPos.y - _Float_Target_y;

        for (int i = 0; i < len; i++) {
            // Sideways drift per frame is drawn once per coin; BounceAnim halves this shared array
            // in place, so drift halves on every bounce.
            arr_Delta[i] = UnityEngine.Random.Range(_Float_MinDelta, _Float_MaxDelta);
            _coins[i].transform.position = _TargetPos;
        }

        while (true) {
            for (int i = 0; i < len; i++) {
                Transform tr = _coins[i].transform;
                Vector3 newPos = tr.position;

                newPos.x += arr_Delta[i];
                // Each coin's rise is the shared velocity times a fresh factor from 1 to 1.6; with
                // start 0.5 and gravity 0.1 the base steps run 0.5, 0.4, 0.3 and turn negative on
                // the seventh frame.
                newPos.y += velocity + (velocity * UnityEngine.Random.Range(0.0f, 0.6f));
                tr.position = newPos;
            }

            velocity -= _Float_Gravity;
            // Only coin 0 is tested against the landing height, so the other coins may stop above
            // or below it.
            if (_coins[0].transform.position.y < target) {
                break;
            }

            yield return null;
        }

        for (int i = 0; i < _Int_BounceCount; i++) {
            yield return StartCoroutine(BounceAnim(i, arr_Delta));
        }

        // Waits _Int_StayFrame frames: with 3, counts 0, 1 and 2 pass, giving three yields.
        while (count++ < _Int_StayFrame) {
            yield return null;
        }

        StartCoroutine(MoveToMoneyBag());
    }

    IEnumerator BounceAnim(int bounceCount, float[] arr_Delta) {
        if (_Gem > 0) { _GamaManager._SoundControl.PlayGemAppearSFX(); }
        else { _GamaManager._SoundControl.PlayCoinAppearSFX(); }

        int len = _coins.Length;
        // Bounce n starts at StartVelocity times BounceFactor to the n: with 0.5 and factor 0.5,
        // bounce 0 gets 0.5 and bounce 1 gets 0.25. If the first step leaves coin 0 below the
        // landing height, the bounce ends at once.
        float velocity = _Float_StartVelocity * Mathf.Pow(_Float_BounceFactor, bounceCount);
        float target = _TargetPos.y - _Float_Target_y;

        for (int i = 0; i < len; i++) {
            arr_Delta[i] *= 0.5f;
        }

        while (true) {
            for (int i = 0; i < len; i++) {
                Transform tr = _coins[i].transform;
                Vector3 newPos = tr.position;

                newPos.x += arr_Delta[i];
                newPos.y += velocity + (velocity * UnityEngine.Random.Range(0.0f, 0.6f));
                tr.position = newPos;
            }

            velocity -= _Float_Gravity;
            if (_coins[0].transform.position.y < target) {
                break;
            }

            yield return null;
        }
    }

    IEnumerator MoveToMoneyBag() {
        Vector3 target = _MoneyBagPos;
        if (_Gem > 0) { target = _GemBagPos; }
        int len = _coins.Length;

        Vector2[] velocity = new Vector2[len];
        for (int i = 0; i < len; i++) {
            // Step that covers the remaining distance in _Int_MoneyBagFrame steps: 12 units over
            // 30 frames gives 0.4 per step.
            velocity[i] = new Vector2((target.x - _coins[i].transform.position.x) / _Int_MoneyBagFrame, (target.y - _coins[i].transform.position.y) / _Int_MoneyBagFrame);
        }

        for (int i = 0; i < len; i++) {
            _coins[i].MoveTo(velocity[i], _Int_MoneyBagFrame);
            // The next coin is released only after this one counts two frames, which staggers the
            // flight.
            while (_coins[i].GetFrameCount() < 2) { yield return null; }
            if (_coins[0].GetFrameCount() >= _Int_MoneyBagFrame) {
                if (_Gem < 1) { _GamaManager._SoundControl.PlayCoinGetSFX(); }
                else { _GamaManager._SoundControl.PlayGemGetSFX(); }
            }
        }

        Coin lastCoin = _coins[0];
        while (lastCoin.GetFrameCount() < _Int_MoneyBagFrame) {
            yield return null;
        }
        if (_Gem < 1) { _GamaManager._SoundControl.PlayCoinGetSFX(); }
        else { _GamaManager._SoundControl.PlayGemGetSFX(); }

        lastCoin = _coins[len - 1];
        while (lastCoin.GetFrameCount() < _Int_MoneyBagFrame) {
            // For coin rewards the collect sound repeats every frame until the last coin arrives.
            if (_Gem < 1) { _GamaManager._SoundControl.PlayCoinGetSFX(); }
            yield return null;
        }

        endAnimation();
    }

    void endAnimation() {
        for (int i = 0; i < _coins.Length; i++) {
            _coins[i].gameObject.SetActive(false);
            _coins[i].transform.parent = _TR_canim;
            _coins[i].transform.position = Vector3.zero;
        }
        gameObject.SetActive(false);
    }
}
