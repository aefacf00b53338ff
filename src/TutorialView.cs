using UnityEngine;

/// <summary>
/// The tutorial panel, shown on a new game and closed by its button.
/// </summary>
public class TutorialView : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void OnClicked_Close()
    {
        gameObject.SetActive(false);
    }
}
