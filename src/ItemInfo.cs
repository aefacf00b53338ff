/*
 * Holds one item's purchase costs, requirement indices, display sprites and stat values as a Unity
 * asset. It has no logic, so all use is by whatever reads these fields.
 */
using UnityEngine;

public class ItemInfo : ScriptableObject {
  public int _Int_Index;
  public int _Int_ObjectIndex;
  public double _Double_Cost;
  public int _Int_CrystalCost;
  public int _Int_SpoonIndex;
  public int _Int_RequirementItem;
  public int _Int_RequireSpoonIndex;
  /// <summary>
  /// Defaults to -1, unlike the other requirement indices, which default to 0.
  /// </summary>
  public int _Int_RequirementLottery = -1;
  public int _Int_RequirePop;
  public int _Int_SpriteIndex;
  public int _Int_ObjectCount = 1;
  public float _Float_IconScale = 1;
  public Sprite _Sprite_Item;
  public Sprite _Sprite_SubItem;
  public int _Int_Luk;
  public int _Int_Int;
  public int _Int_Will;
  public int _Int_Mood;
  public int _Int_Pop;
}
