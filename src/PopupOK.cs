using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one message; OK closes it as PopupBuy and PopupReview close.
/// </summary>
public class PopupOK : MonoBehaviour {

    [SerializeField] Text description;

    public void Set(string description) {

        this.description.text = description;
    }

    public void OnClickOK() {

        AudioControl.PlaySound(AudioControl.SOUND.CLICK);

        gameObject.SetActive(false);
    }
}
