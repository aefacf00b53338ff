/*
 * Shows the prize amount for a grade, plays the prize animation and stamp, and marks itself
 * animating until EndAnimating is called. GetIsAnimating exposes that flag.
 */
using UnityEngine;
using UnityEngine.UI;
public class PrizeEffect : MonoBehaviour
{
    public GameManager _GameManager;
    public Text _Text_PrizeText;
    public Animator _Animator;
    public Animator _1stPrizeAnimator;
    public Stamp _Stamp;

    private bool _IsAnimating;

    public void SetPrizeText(int grade, double prize)
    {
        _IsAnimating = true;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (_GameManager._BufManager.BufIsOn_DoubleIncome())
        {
            // The double-income buff doubles the prize before any tax.
            prize *= 2f;
        }
        sb.Append("+ ");
        // Grades below 3 are cut by the tax rate minus INT and labelled with INT. For example, tax
        // 30 and INT 10 give a factor of 0.8, so 1000 becomes 800 with "(+10%)".
        if (grade < 3)
        {
            prize *= (100 - (_GameManager._Int_TaxRate - _GameManager.GetInt())) * 0.01;
            sb.Append(Util.GetMoenyString(prize));
            sb.Append("(+");
            sb.Append(_GameManager.GetInt().ToString());
            sb.Append("%)");
        }
        else
        {
            sb.Append(Util.GetMoenyString(prize));
        }
        _Text_PrizeText.text = sb.ToString();
        // Moving it to the last sibling draws it above the other UI under the same parent.
        transform.SetAsLastSibling();
        _Animator.Play("GetPrize");
        // Only grade 0 also fires the first-prize trigger.
        if (grade == 0)
        {
            _1stPrizeAnimator.SetTrigger("1stPrize");
        }
        _Stamp.ShowStamp(grade);
        _GameManager._SoundControl.PlayStampSFX();
    }

    public void EndAnimating()
    {
        _IsAnimating = false;
    }

    public bool GetIsAnimating()
    {
        return _IsAnimating;
    }
}
