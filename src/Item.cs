/*
 * Shows the scene object for an owned item. GameManager passes an ItemInfo to InitWithInfo, which
 * stores it, lets the virtual Init set up the sprites, and then shows the object. Init turns on as
 * many sprite renderers as the info asks for. Item 23 uses its own count, and item 15 switches its
 * animator; both depend on whether other items are owned.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public GameManager          _GameManager;
    public SpriteRenderer[]     _Arr_SpriteRenderer;
    public SpriteRenderer[]     _Arr_SubRenderer;
    public Animator             _Animator;

    protected ItemInfo          _Info;
    protected bool              _IsActive;

    public void InitWithInfo(ItemInfo Info)
    {
        _Info = Info;
        Init();
        gameObject.SetActive(true);
        _IsActive = true;
        // Spoon-tagged objects are hidden right after setup but still count as active.
        if (CompareTag("Spoon"))
        {
            gameObject.SetActive(false);
        }
    }
    public virtual void Init()
    {
        if (_Info != null)
        {
            // Item 23 shows three renderers, or four once item 26 is owned; every renderer gets
            // the sprite, even the hidden ones.
            if (_Info._Int_Index == 23)
            {
                int count = !_GameManager.LoadItem(26) ? 3 : 4;
                for (int i = 0; i < _Arr_SpriteRenderer.Length; i++)
                {
                    if (i < count)
                    {
                        _Arr_SpriteRenderer[i].enabled = true;
                        _Arr_SpriteRenderer[i].sprite = _Info._Sprite_Item;
                    }
                    else
                    {
                        _Arr_SpriteRenderer[i].enabled = false;
                        _Arr_SpriteRenderer[i].sprite = _Info._Sprite_Item;
                    }

                }
            }
            else
            {
                for (int i = 0; i < _Arr_SpriteRenderer.Length; i++)
                {
                    if (i < _Info._Int_ObjectCount)
                    {
                        _Arr_SpriteRenderer[i].enabled = true;
                        _Arr_SpriteRenderer[i].sprite = _Info._Sprite_Item;
                        // A sub renderer is set only when one exists at the same index.
                        if (_Arr_SubRenderer.Length > i)
                        {
                            _Arr_SubRenderer[i].enabled = true;
                            _Arr_SubRenderer[i].sprite = _Info._Sprite_SubItem;
                        }
                    }
                    else
                    {
                        _Arr_SpriteRenderer[i].enabled = false;
                    }

                }
                // Item 15 animates only while item 35 is owned.
                if (_Info._Int_Index == 15)
                {
                    if (_GameManager.LoadItem(35))
                    {
                        _Animator.enabled = true;
                    }
                    else
                    {
                        _Animator.enabled = false;
                    }
                }
            }
        }
    }
    public bool GetIsActive()
    {
        return _IsActive;
    }
}
