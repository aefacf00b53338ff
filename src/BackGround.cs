/*
 * Swaps a sprite renderer's image for a numbered background loaded from Resources, clamping the
 * number per scene and skipping reloads of the current one.
 */
using UnityEngine;

public class BackGround : MonoBehaviour {
	/// <summary>
	/// Starts at -1 so the first call with any non-negative index loads a sprite.
	/// </summary>
	private int _Int_Index = -1;
  
    public GameManager _GameManager;
	public SpriteRenderer _SpriteRenderer;
    public string _Str_Path;

    public void InitBackGroundSpriteWithIndex(int index) {
		int renewIndex = index;
        if (_GameManager._Int_SceneNum == 0) {
            if (renewIndex > 5) {
                renewIndex = 5;
            }
        }
        if (_GameManager._Int_SceneNum == 1) {
            if (renewIndex > 6) {
                renewIndex = 6;
            }
        }
		// The index is stored even when the load below finds nothing, so the same index is not
		// retried.
		if (_Int_Index != renewIndex) {
			_Int_Index = renewIndex;
            if (_Int_Index == 0 && _GameManager._LanguageControl.GetLanguageIndex() == 1) {
                Sprite sp = Resources.Load<Sprite>(_Str_Path + 0 + "_KR");
                if (sp != null) {
                    _SpriteRenderer.sprite = sp;
                }
            } else {
                Sprite sp = Resources.Load<Sprite>(_Str_Path + _Int_Index);
                if (sp != null) {
                    _SpriteRenderer.sprite = sp;
                }
            }            
		}
    }
}
