/*
 * Item that replaces the count-based setup. Renderer 0 always shows the sprite, and renderer i
 * shows only while the friend at the same index has a level above 0, with the sub renderer
 * following it.
 */
using UnityEngine;

public class Item_Table : Item
{
    public override void Init()
    {
        if (_Info != null)
        {
            for (int i = 0; i < _Arr_SpriteRenderer.Length; i++)
            {
                // For i above 0 this reads the friend at index i, so the friends array must be at
                // least as long as the renderer array.
                if (i < 1 || _GameManager._Arr_Friends[i].GetLevel() > 0)
                {
                    _Arr_SpriteRenderer[i].enabled = true;
                    _Arr_SpriteRenderer[i].sprite = _Info._Sprite_Item;
                    if (i + 1 <= _Arr_SubRenderer.Length)
                    {
                        _Arr_SubRenderer[i].enabled = true;
                        _Arr_SubRenderer[i].sprite = _Info._Sprite_SubItem;
                    }
                }
                else
                {
                    _Arr_SpriteRenderer[i].enabled = false;
                    if (_Arr_SubRenderer.Length > i)
                    {
                        _Arr_SubRenderer[i].enabled = false;
                    }
                }
            }
        }
    }
}
