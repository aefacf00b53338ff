using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One scratch stroke over the ticket: the spoon's sprite (or the cat's paw while the cat scratch
/// runs), shown for a moment at a row that moves with the stroke count.
/// </summary>
public class ScratchMotion : MonoBehaviour
{
    public SpriteRenderer _SpriteRenderer;
    public Sprite[] _Arr_SpoonSprite;
    public Sprite _Sprite_CatPaw;
    public Color[] _Arr_Color;
    public Image _Image_Ticket;
    public float _Float_ShowTime = 0.2f;
    public float _Float_StrokeGap = 0.3f;
    public int _Int_StrokeRows = 4;

    private Sprite _Sprite_Spoon;
    private Vector3 _Vector3_Origin;
    private bool _HasOrigin = false;

    public void InitWithIndex(int spoonIndex)
    {
        _Sprite_Spoon = _Arr_SpoonSprite[spoonIndex];
        _SpriteRenderer.sprite = _Sprite_Spoon;
    }

    public void InitForBuf()
    {
        _SpriteRenderer.sprite = _Sprite_CatPaw;
    }

    public void InitColor(int index)
    {
        _Image_Ticket.color = _Arr_Color[index];
    }

    /// <summary>
    /// n = strokes so far on this ticket.
    /// </summary>
    public void ShowScratchMotion(int n)
    {
        ShowStroke(_Sprite_Spoon, n);
    }

    public void ShowCatScratchMotion(int n)
    {
        ShowStroke(_Sprite_CatPaw, n);
    }

    void ShowStroke(Sprite sprite, int n)
    {
        if (!_HasOrigin)
        {
            _Vector3_Origin = _SpriteRenderer.transform.position;
            _HasOrigin = true;
        }
        Vector3 pos = _Vector3_Origin;
        pos.y -= (n % _Int_StrokeRows) * _Float_StrokeGap;
        _SpriteRenderer.transform.position = pos;
        // Every other stroke goes the other way.
        _SpriteRenderer.flipX = n % 2 == 1;
        _SpriteRenderer.sprite = sprite;
        _SpriteRenderer.enabled = true;

        if (gameObject.activeInHierarchy)
        {
            StopAllCoroutines();
            StartCoroutine(HideStroke());
        }
    }

    IEnumerator HideStroke()
    {
        yield return new WaitForSeconds(_Float_ShowTime);
        _SpriteRenderer.enabled = false;
    }
}
