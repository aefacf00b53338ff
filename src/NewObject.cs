/*
 * Holds an object's ID, name, description and cost as an asset.
 */
using UnityEngine;
using System;

[Serializable]
public class NewObject : ScriptableObject {
  public string ID = "KEY";
  public string NAME = "TITLE";
  public string DES = "DESCRIPTION";
  public float COST;
}
