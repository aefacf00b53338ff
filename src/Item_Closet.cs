/*
 * Item whose first sprite is moved onto the second's position for item 35.
 */
using UnityEngine;

public class Item_Closet : Item
{
    public override void Init()
    {
        base.Init();
        if (_Info._Int_Index == 35)
        {
            _Arr_SpriteRenderer[0].transform.position = _Arr_SpriteRenderer[1].transform.position;
        }
    }
}
