/*
 * Parses upgrade and purchase definitions from two JSON TextAssets in Start and serves lookups
 * from them through the static instance. Callers must wait until Start has run before looking
 * anything up.
 */
using UnityEngine;

using Random = UnityEngine.Random;

public class PowerUpPurchaseControl : MonoBehaviour {

	public static PowerUpPurchaseControl instance = null;

	[SerializeField] TextAsset upgrades;
	[SerializeField] TextAsset purchase;

    MiniJsonArray upgradeArray;
    MiniJsonObject purchaseObject;

    // Use this for initialization
	void Awake () 
	{
		instance = this;
	}
	
	void Start () 
	{
        upgradeArray = new MiniJsonArray(upgrades.text);
        purchaseObject = new MiniJsonObject(purchase.text);
	}

    /// <summary>
    /// A linear search that returns the first upgrade whose "id" field equals id, or null when none
    /// matches.
    /// </summary>
    public MiniJsonObject GetUpgradeObject(string id)
    {
        for (int i = 0; i < upgradeArray.Count; i++)
        {
            if (upgradeArray.Get(i).GetField("id", string.Empty) == id)
            {
                return upgradeArray.Get(i);
            }

        }

        return null;
    }

    public MiniJsonObject GetPurchaseObject(string sku)
    {
        return purchaseObject.GetJsonObject(sku, true);
    }
}
