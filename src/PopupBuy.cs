/*
 * Coin prompt: Yes raises OnClickGetMoreCoins if anything is subscribed, then closes through No,
 * which plays a click and hides the popup.
 */
using UnityEngine;

public class PopupBuy : MonoBehaviour {

    public static System.Action OnClickGetMoreCoins;

    public void OnClickYes() {

        if (OnClickGetMoreCoins != null)
            OnClickGetMoreCoins();

        OnClickNo();
    }

    public void OnClickNo() {

        AudioControl.PlaySound(AudioControl.SOUND.CLICK);

        gameObject.SetActive(false);
    }
}
