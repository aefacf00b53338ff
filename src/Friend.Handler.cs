/*
 * Drives one friend slot that earns money on a timer. InitWithInfo assigns or clears the slot's
 * FriendInfo and restarts Run, which waits out each work period, rolls for a fever that halves it,
 * plays a prize animation, and pays _Double_Income once ShowIncomeText's animation clears
 * _IstAnimating. Init recomputes earnings from the saved level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Friend : MonoBehaviour {
    public void InitWithInfo(FriendInfo info) {
        // Null empties the slot: the work loop stops, and class -1 lets the next info of any class
        // be accepted.
        if (info == null) {
            StopAllCoroutines();
            _Info = null;
            _Int_Level = 0;
            _Int_Class = -1;

            _SpriteRenderer.enabled = false;

            Color col = _Text_Income.color;
            col.a = 0;
            _Text_Income.color = col;
            _Rtr_Income.position = _Vector3_IncomeTextOriginPos;

            return;
        }

        // Infos of a lower class are ignored; passing the current info again only reruns Init.
        if (_Int_Class <= info._Int_Class) {

            if (_Info != info) {
                _Info = info;
                _Int_Class = _Info._Int_Class;
                _SpriteRenderer.sprite = _Info._Srite_Basic;
                _SpriteRenderer.enabled = true;
                _Animator.SetInteger("Class", _Int_Class);
                _Animator.Play("Empty");

                StopAllCoroutines();
                StartCoroutine(Run());

                Color col = _Text_Income.color;
                col.a = 0;
                _Text_Income.color = col;
                _Rtr_Income.position = _Vector3_IncomeTextOriginPos;
            }

            Init();
        }
    }

    void Init() {
        _Int_Level = _GameManager.LoadFriendLevel(_Info._Int_Index);
        // MPS grows geometrically from level 1: base 2, rate 1.5 and level 3 give 2 × 1.5² = 4.5,
        // and a 10 second work duration makes income 45.
        _Double_MPS = _Info._Double_BaseMPS * Math.Pow(_Info._Double_BaseRate, _Int_Level - 1);
        _Double_Income = _Double_MPS * _Info._Double_WorkDuration;
    }

    IEnumerator Run() {
        float timeStamp = Time.time;
        float timeInterval = 0;

        double workDuration = _Info._Double_WorkDuration;
        int FeverChance = _Info._Int_FeverChance + (int)(_GameManager.GetMood() * 0.05f);
        int rand = 0;

        while (true) {

            timeInterval = Time.time - timeStamp;

            workDuration = _Info._Double_WorkDuration;
            FeverChance = _Info._Int_FeverChance + (int)(_GameManager.GetMood() * 0.05f);
            rand = UnityEngine.Random.Range(0, 1000);

            // rand is 0 to 999, so the chance is per mille: base 50 plus mood 200 × 0.05 gives 60,
            // a 6% fever roll each cycle.
            if (rand < FeverChance) {
                workDuration /= 2.0;
                _Gobj_Fever.SetActive(true);
            }
            else { // if not fever
                _Gobj_Fever.SetActive(false);
            }

            // Elapsed time is polled every 0.05 seconds, so payout lands on a poll rather than
            // exactly at the deadline.
            while (timeInterval < workDuration) {
                timeInterval = Time.time - timeStamp;
                yield return new WaitForSeconds(0.05f);
            }

            timeInterval = 0;
            StopCoroutine(IncomeTextAnim());
            _Text_Income.text = "+ " + Util.GetMoenyString(_Double_Income);

            _Gobj_Fever.SetActive(false);
            _Animator.Play("GetPrize_" + _Int_Class);
            _IstAnimating = true;

            // Payment waits here until IncomeTextAnim, started by ShowIncomeText, clears the flag.
            while (_IstAnimating) {
                yield return null;
            }

            _GameManager.AddMoney(_Double_Income);
            // The next period is timed from after the payout, so animation time is not counted as
            // work.
            timeStamp = Time.time;

        }
    }

    public void ShowIncomeText() {
        StartCoroutine(IncomeTextAnim());
    }

    IEnumerator IncomeTextAnim() {
        Vector3 pos = Camera.main.WorldToScreenPoint(_Tr_Friend.position);
        int count = 0;
        // Half the frames fade in while rising, half fade out while moving back down: 20 frames
        // give 10 steps of alpha 0.1. Below 2 frames, max is 0, both loops are skipped and the
        // text hides at once.
        int max = _Int_IncomeTextFrame / 2;
        float alp = 1.0f / max;

        Color col = _Text_Income.color;
        col.a = 0.0f;

        _Rtr_Income.position = pos;
        _Text_Income.gameObject.SetActive(true);

        while (count < max) {
            pos.y += _Float_IncomeTextSpeed;
            _Rtr_Income.position = pos;

            col.a += alp;
            _Text_Income.color = col;

            count++;

            yield return null;
        }

        while (count > 0) {
            pos.y -= _Float_IncomeTextSpeed;
            _Rtr_Income.position = pos;

            col.a -= alp;
            _Text_Income.color = col;

            count--;
            yield return null;
        }

        _Text_Income.gameObject.SetActive(false);
        _IstAnimating = false;

    }

    public void MoveLeft() {
        Vector3 newPos = new Vector3(_FloatOrigin_X - 5, _Tr_Friend.position.y, 0);
        _Tr_Friend.position = newPos;
    }

    public void MoveRight() {
        Vector3 newPos = new Vector3(_FloatOrigin_X, _Tr_Friend.position.y, 0);
        _Tr_Friend.position = newPos;
    }

    public bool GetIsCanUpgrade() {
        return _GameManager.GetMoney() >= GetCost();
    }

    public double GetCost() {
        return _Info.GetCostWithLevel(_Int_Level);
    }

    public int GetLevel() {
        return _Int_Level;
    }

    public double GetMPS() {
        return _Double_MPS;
    }

    public double GetIncome() {
        return _Double_Income;
    }
}
