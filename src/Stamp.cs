/*
 * Brings the stamp to the top of its siblings and plays the animator state "Stamp_" followed by
 * the grade.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stamp : MonoBehaviour
{
    public Animator _Animator;
    public Image _Image_Stamp;

    public void ShowStamp (int grade)
    {
        transform.SetAsLastSibling();
        _Animator.Play("Stamp_"+grade);
    }

    public void EndAnimation()
    {
    }
}
