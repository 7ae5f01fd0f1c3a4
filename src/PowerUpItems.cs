/*
 * Upgrade card for one power-up, driven by a JSON upgrade list from PowerUpPurchaseControl and the
 * player's stored level. Below the last entry, Setvalues shows the next entry's price and its unit
 * formatted into the desc text. At the last entry it hides the cost panel, marks the item maxed,
 * and shows an enable/disable toggle, or Maxed for the coin multiplier. Buying or toggling writes
 * to PlayerData and then calls Setvalues again to redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpItems : MonoBehaviour
{

    public enum POWERUP_ITEM
    {
        COIN_MULTIPLIER,
        GHOST,
        ENLARGE,
        SHRINK
    }

	[SerializeField]
	POWERUP_ITEM item;

	[SerializeField]
	Sprite[] upgradeSprites;

	[SerializeField]
	Image upgradeImage;

	[SerializeField]
	Text upgradeDesc;

	[SerializeField]
	Text upgradePrice;

	[SerializeField]
	GameObject costPanel;

	[SerializeField]
	GameObject usePanel;

	[SerializeField]
	Text useText;

	/// <summary>
	/// Price of the next list entry, set only while the item is not maxed and read by
	/// ClickOnUpgrade.
	/// </summary>
	int nextUpgradePrice;

	int currentUpgradeID;

	/// <summary>
	/// Unit value of the next entry; it is saved as the current value when that entry is bought.
	/// </summary>
	float nextUpgradeValue;

	// Use this for initialization
	void Start ()
	{
        
		Setvalues ();
	}

	void Setvalues ()
	{
		MiniJsonObject jsonObject = PowerUpPurchaseControl.instance.GetUpgradeObject (item.ToString ());

		MiniJsonArray arrayList = jsonObject.GetJsonArray ("upgradeList", true);

		currentUpgradeID = PlayerData.GetCurrentUpgradeID (item.ToString ());

		// upgradeSprites is indexed by level, so it needs an entry for every level the list
		// allows.
		upgradeImage.sprite = upgradeSprites [currentUpgradeID];

		// Maxed when the stored level is the last index: with three entries, level 2 is maxed, and
		// level 1 shows entry 2 as the next upgrade.
		if (currentUpgradeID + 1 == arrayList.Count) {

            if(item == POWERUP_ITEM.COIN_MULTIPLIER)
                upgradeDesc.text = "Coin multiplier fully upgraded";
            else
                upgradeDesc.text = "Powerup fully upgraded";

            costPanel.SetActive (false);

			PlayerData.SET_MAX_UPGRADE (item.ToString ());

			GoogleGamePlay.instance.DoUpgradeAchievement (false);

            if (item != POWERUP_ITEM.COIN_MULTIPLIER)
            {
                usePanel.SetActive(true);
                if (PlayerData.IsUpgradeActive(item.ToString()))
                {
					useText.text = "Disable";
					upgradeImage.sprite = upgradeSprites [currentUpgradeID];
				} else {
					useText.text = "Enable";
					// A disabled power-up shows sprite 0 instead of its level sprite.
					upgradeImage.sprite = upgradeSprites [0];
				}

			} else {
				usePanel.SetActive (true);
				useText.text = "Maxed";
			}


		} else {

			MiniJsonObject nextupgradeJsonObject = arrayList.Get (currentUpgradeID + 1);

			nextUpgradeValue = nextupgradeJsonObject.GetField ("unit", 0f);
			upgradeDesc.text = string.Format (jsonObject.GetField ("desc", string.Empty), nextUpgradeValue);

			nextUpgradePrice = nextupgradeJsonObject.GetField ("price", 0);
			upgradePrice.text = string.Format ("{0}", nextUpgradePrice);

			usePanel.SetActive (false);
			costPanel.SetActive (true);

		}
	}

	public void ClickOnUpgrade ()
	{

		int coin = PlayerData.COINS;

		// Uses the price cached by the last Setvalues. The new level and the bought entry's value
		// are saved before coins drop, and the closing Setvalues then loads the following entry or
		// the maxed state.
		if (coin >= nextUpgradePrice) {

			currentUpgradeID = currentUpgradeID + 1;
			PlayerData.SaveCurrentUpgradeID (item.ToString (), currentUpgradeID);
			PlayerData.SaveCurrentUpgradeValue (item.ToString (), nextUpgradeValue);

			coin -= nextUpgradePrice;
			PlayerData.COINS = coin;

			GoogleGamePlay.instance.DoUpgradeAchievement (true);

			if (GameControl.OnUpdateCoin != null)
				GameControl.OnUpdateCoin ();

			Setvalues ();

            AudioControl.PlaySound(AudioControl.SOUND.BUY);


        } else {
			Debug.Log ("No Money");
			PopupManager.instance.ShowPopupBuy ();
            AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        }
    }

	public void ClickOnActive ()
	{

		// Flips the stored flag and redraws, which swaps both the label and the sprite.
		bool active = PlayerData.IsUpgradeActive (item.ToString ());

		PlayerData.SetUpgradeActive (item.ToString (), !active);

		Setvalues ();
	}
}
