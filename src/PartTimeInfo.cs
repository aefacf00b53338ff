/*
 * Holds a part-time job's costs and work time, and prices skipping the remaining work in gems.
 */
using System;
using UnityEngine;

[Serializable]
public class PartTimeInfo : ScriptableObject {
  public int _Int_Index;
  public int _Int_RequirementIndex = -1;
  public int _Int_MAXlevel = 100;
  public double _Double_RewardRate;
  public double _Double_BasicCost;
  public double _Double_TotalWorkSec;
  public int _Int_CostImdComp;
  public int _Int_RequireSpoonIndex;
  public Sprite _Sprite_Icon;

  public double GetCostWithLevel(int level) {
    if(level <= 0) {
      return _Double_BasicCost;
    }
    // Equals 0.6 × BasicCost × level, so level 1 costs 0.6 × BasicCost, less than level 0.
    return _Double_BasicCost / 2 * (level * 1.2);
  }

  public double GetTotalWorkSecWithLevel (int level) {
    // Work time drops 0.5% per level: level 100 halves it, and level 200 makes it zero.
    return _Double_TotalWorkSec * (1 - level * 0.005);
  }

  public int GetCurrentGemCost (int level, double remainTime) {
    // Remaining work as a fraction of the full time, times CostImdComp, rounded up. With 25 s left
    // of 100 s and CostImdComp 10, 2.5 rounds to 3.
    int cost = (int)Math.Ceiling(remainTime / GetTotalWorkSecWithLevel(level) * _Int_CostImdComp);
    if (cost <= 0) {
      cost = 0;
    }
	else if (cost >= _Int_CostImdComp) {
      cost = _Int_CostImdComp;
    }

    return cost;
  }
}
