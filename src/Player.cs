using UnityEngine;

/// <summary>
/// The player character: its look follows the spoon, it cheers at a first prize.
/// </summary>
public class Player : MonoBehaviour
{
    public Animator _Animator;
    public GameManager _GameManager;
    public Comment_Player _Comment_Player;
    public SpriteRenderer _SpriteRenderer;
    public Sprite[] _Arr_PlayerSprite;

    public void InitPlayer(int spoonIndex)
    {
        _SpriteRenderer.sprite = _Arr_PlayerSprite[spoonIndex];
        // The comments depend on the spoon, which GameManager has set before this call.
        _Comment_Player.InitComment();
    }

    public void GetFirstPrize()
    {
        _Animator.SetTrigger("Cheer");
        _GameManager._SoundControl.PlayeFirstPrizeSFX();
    }
}
