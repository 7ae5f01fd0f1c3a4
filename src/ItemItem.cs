/*
 * Shop entry for one special item. It shows the stored count and a fixed price: 500 coins for
 * BOOST and 1000 for the other two kinds. A purchase that can be paid spends the coins, stores the
 * count plus one, notifies coin listeners and redraws. Too few coins opens the buy popup instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemItem : MonoBehaviour
{

    public enum SPECIAL_ITEM
    {
        AUTO_REVIVE,
        BOOST,
        MEGA_BOOST
    }

    [SerializeField]
    SPECIAL_ITEM specialItem;

	[SerializeField]
	Text totalItemText;

	[SerializeField]
	Text cost_text;

	int cost;

	int totalItem;


	void Start()
	{
		SetValue ();
	}


	void SetValue() {

		totalItem = PlayerData.GetSpecialItemCount (specialItem.ToString());
		totalItemText.text = totalItem + string.Empty;

		if (specialItem == SPECIAL_ITEM.BOOST) {
			cost = 500;
		} else {
			cost = 1000;
		}

		cost_text.text = string.Format ("{0}", cost);

	}

	public void OnPurchase() {

		int coin = PlayerData.COINS;

		if (coin >= cost) {

			coin -= cost;
			PlayerData.COINS = coin;

			// Adds one to the cached totalItem, which SetValue refreshes after each purchase, so
			// repeated buys keep counting up.
			PlayerData.SaveSpecialItemCount (specialItem.ToString(), totalItem+1);

			if(GameControl.OnUpdateCoin != null)
				GameControl.OnUpdateCoin();

			SetValue();
            AudioControl.PlaySound(AudioControl.SOUND.BUY);
        } else {
			Debug.Log ("No Money");
			PopupManager.instance.ShowPopupBuy ();
            AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        }
    }

}
