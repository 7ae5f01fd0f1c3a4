/*
 * Scene-wide access to three popups. Awake publishes this as the static instance and hides all
 * three, and each Show method activates one of them. ShowPopupOK also passes its text to the popup
 * after activating it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : MonoBehaviour
{

    public static PopupManager instance = null;

    [SerializeField]
    PopupOK popupOK;

    [SerializeField]
    PopupBuy popupBuy;

    [SerializeField]
    PopupReview popupReview;

    void Awake()
    {
        // Other scripts reach popups only through this field, so it must be set before their
        // button handlers run.
        instance = this;

        popupOK.gameObject.SetActive(false);
        popupBuy.gameObject.SetActive(false);
        popupReview.gameObject.SetActive(false);
    }

    public void ShowPopupOK(string description)
    {
        popupOK.gameObject.SetActive(true);

        popupOK.Set(description);
    }

    public void ShowPopupBuy() {
        popupBuy.gameObject.SetActive(true);
    }

    public void ShowPopupReview() {

        popupReview.gameObject.SetActive(true);
    }
}
