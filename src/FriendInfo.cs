using System;
using UnityEngine;

/// <summary>
/// Data asset for one helper. index = class * 4 + type.
/// </summary>
[Serializable]
public class FriendInfo : ScriptableObject {
  public int _Int_Index;
  public int _Int_Type;
  public int _Int_Class;
  public int _Int_MaxLevel;
  public int _Int_RequirementSpoonIndex;
  public int _Int_FeverChance;
  public string _Str_Name;
  public Sprite _Srite_Basic;
  public double _Double_BaseMPS;
  public double _Double_BaseRate;
  public double _Double_WorkDuration;
  public double _Double_BasicCost;

  /// <summary>
  /// Same growth as Friend.Init: level 1 gives the base MPS, each level multiplies by the rate.
  /// </summary>
  public double GetMPSWithLevl(int level) {
    return _Double_BaseMPS * Math.Pow(_Double_BaseRate, level - 1);
  }

  public double GetIncomeWithLevel(int level) {
    return GetMPSWithLevl(level) * _Double_WorkDuration;
  }

  /// <summary>
  /// Level 0 (buying) costs the basic cost; each level after grows by the rate.
  /// </summary>
  public double GetCostWithLevel(int level) {
    if (level <= 0) {
      return _Double_BasicCost;
    }
    return _Double_BasicCost * Math.Pow(_Double_BaseRate, level);
  }
}
