/*
 * Review prompt: Yes sets SHARE to 5000 and REVIEW to true, opens the store link, then closes the
 * same way as No.
 */
using UnityEngine;

public class PopupReview : MonoBehaviour {

	public void OnClickYes() {

		PlayerData.SHARE = 5000;
		PlayerData.REVIEW = true;

        Application.OpenURL(Share.GooglePlayLink);

        OnClickNo();
	}

	public void OnClickNo() {

        AudioControl.PlaySound(AudioControl.SOUND.CLICK);

        gameObject.SetActive (false);
	}
}
