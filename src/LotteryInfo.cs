/*
 * Turns per-slot weights into per-slot prizes, an expected payout (BasicMPS) and a base cost, all
 * computed once by InitWithLevel. GetMPS, GetFirstPrizeWithLevel and GetCostWithLevel then scale
 * these by level using IncreaseRate, so InitWithLevel must run before them.
 */
using System;
using UnityEngine;

[Serializable]
public class LotteryInfo : ScriptableObject {
  public int _Int_LotteryIndex;
  public int _Int_LotteryType;
  public int _Int_RequireItemIndex;
  public int _Int_MAXHP;
  public int[] _Arr_probabilty;
  public string _Str_Name;
  public int _Int_MAXRequiredCount;
  public int _Int_MAXLevel;
  public int _Int_CostIncFactor;
  public int _Int_BackColorIndex;
  public double _Double_BasicPrize;
  public double _Double_IncreaseRate;
  public Sprite[] _Arr_SlotSprite;
  public Sprite _Sprite_WinSlot;
  public Sprite _Sprite_Icon;
  private int _Int_TotalAmount;
  private double[] _Arr_Prize;
  private int _Int_Level = -1;
  private double _Double_BasicMPS;
  private double _Double_BasicCost;

  /// <summary>
  /// The level argument is unused. The work runs only while the base cost is zero or less, so later
  /// calls do nothing.
  /// </summary>
  public void InitWithLevel(int level) {
    if (_Double_BasicCost <= 0) {
      _Double_BasicMPS = 0;
      int _Int_NumberOfSlot = _Arr_probabilty.Length;
      _Arr_Prize = new double[_Int_NumberOfSlot];
      _Int_TotalAmount = 0;
      for (int i = 0; i < _Int_NumberOfSlot; i++) {
        _Int_TotalAmount += _Arr_probabilty[i];
      }
      for (int i = 0; i < _Int_NumberOfSlot; i++) {
        // Prize is BasicPrize times total over weight: with weights 50 and 30 (total 80), 1.6 and
        // 2.67 times BasicPrize. A zero weight gives an infinite prize.
        _Arr_Prize[i] = _Double_BasicPrize * ((double)_Int_TotalAmount / _Arr_probabilty[i]);
        // Each term reduces to BasicPrize, so BasicMPS equals BasicPrize times the slot count: two
        // slots at BasicPrize 10 give 20.
        _Double_BasicMPS += _Arr_Prize[i] * ((double)_Arr_probabilty[i] / _Int_TotalAmount);
      }
      // The base cost is twice the level 1 cost. With MAXLevel 1 it stays 0, so init repeats on
      // every call.
      _Double_BasicCost = GetCostWithLevel(1) * 2;
    }
  }

  public int Get_TotalAmount() {
    return _Int_TotalAmount;
  }
  public double[] Get_PrizeArr() {
    return _Arr_Prize;
  }
  public double Get_BasicMPS() {
    return _Double_BasicMPS;
  }
  public double GetMPS (int level) {
    double total = _Double_BasicMPS;
    // The growth is linear: with a rate of 0.1, level 3 gives 1.2 times the base.
    total += total * (level - 1) * _Double_IncreaseRate;

    return total;
  }
  public double GetCostWithLevel (int level) {
    if(level == _Int_MAXLevel) {
      return 0;
    }
    if (level == 0) {
      return _Double_BasicCost;
    }

    double mps = GetMPS(level);

    // (level + 1) / CostIncFactor uses integer division: with a factor of 5, levels 1 to 3 add 0
    // and level 4 adds 1. A factor of 0 throws.
    return mps * (_Int_MAXRequiredCount + (level + 1) / _Int_CostIncFactor);
  }
  public double GetBasicMPS () {
    return _Double_BasicMPS;
  }
  public double GetFirstPrizeWithLevel(int grade, int level) {
    return _Arr_Prize[grade] + (level - 1) * _Double_IncreaseRate * _Arr_Prize[grade];
  }
}
