using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One scratch stroke over the ticket: the spoon's sprite (or the cat's paw while the cat scratch
/// runs), shown for a moment.
/// </summary>
public class ScratchMotion : MonoBehaviour
{
    public SpriteRenderer _SpriteRenderer;
    public Sprite[] _Arr_SpoonSprite;
    public Sprite _Sprite_CatPaw;
    public Color[] _Arr_Color;
    public Image _Image_Ticket;
    public float _Float_ShowTime = 0.2f;

    private Sprite _Sprite_Spoon;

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
        ShowStroke(_Sprite_Spoon);
    }

    public void ShowCatScratchMotion(int n)
    {
        ShowStroke(_Sprite_CatPaw);
    }

    void ShowStroke(Sprite sprite)
    {
        _SpriteRenderer.sprite = sprite;
        _SpriteRenderer.enabled = true;
        StopAllCoroutines();
        StartCoroutine(HideStroke());
    }

    IEnumerator HideStroke()
    {
        yield return new WaitForSeconds(_Float_ShowTime);
        _SpriteRenderer.enabled = false;
    }
}
