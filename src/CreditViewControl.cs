/*
 * Closes the credit view by deactivating its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditViewControl : MonoBehaviour
{
    public void ButtonAction_CloseView()
    {
        this.gameObject.SetActive(false);
    }
}
