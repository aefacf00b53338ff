/*
 * Holds one event's reward amounts as an asset keyed by INDEX.
 */
using UnityEngine;
using System;

[Serializable]
public class LuckyCatEventInfo : ScriptableObject {
  public string INDEX = "KEY";
  public int Reward_Buf;
  public int Reward_Cash;
  public double Reward_Money;
}
