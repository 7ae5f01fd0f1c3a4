/*
 * Each coin offer in the shop. An IAP offer reads its coin count from the purchase data for its
 * sku, and its price from the store's item info when that exists, or else from the purchase data.
 * Other offers show the serialized coins value. The like, share and tweet offers hide themselves
 * once the matching PlayerData reward flag is set. Clicking does something only for IAP offers: a
 * purchase is started, and its callback adds the coins on success or shows the error.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetMoreCoinItem : MonoBehaviour {

    
    [SerializeField] ShopScreen.GET_MORE_COINS getMoreCoinsType;
    [SerializeField] int coins; // HardCoded value for other 4 cases other than IAP
    [SerializeField] string sku; 
    [SerializeField] Text price_text;
    [SerializeField] Text coin_text;

    void Start()
    {
        
        if (getMoreCoinsType == ShopScreen.GET_MORE_COINS.IAP)
        {
            // The purchase data for this sku supplies both the coin count and the fallback price.
            MiniJsonObject purchaseJSON = PowerUpPurchaseControl.instance.GetPurchaseObject(sku);
            coin_text.text = purchaseJSON.GetField("coins", "0");
            // if info found in smartIAP
            if (SmartIAP.Instance().GetItemInfo(sku) != null )      
            {
                SmartIAPItem skuItem = SmartIAP.Instance().GetItemInfo(sku);
                // The currency is put straight before the price, for example "$" and "0.99" become
                // "$0.99".
                price_text.text = string.Format("{0}{1}", skuItem.currency, skuItem.price);
            }
            else
            {
                price_text.text = purchaseJSON.GetField("price", "0");
            } 
        }
        else
        {
            coin_text.text = coins + string.Empty;
        }

        SetAvailibility();
    }

    void SetAvailibility()
    {
        // The three checks are separate, and each one only hides the item; none of them shows it
        // again.
        if (getMoreCoinsType == ShopScreen.GET_MORE_COINS.FB_LIKE)
        {
            if (PlayerData.LIKE_REWARD)
                gameObject.SetActive(false);
        }
        if (getMoreCoinsType == ShopScreen.GET_MORE_COINS.FB_SHARE)
        {
            if (PlayerData.FB_REWARD)
                gameObject.SetActive(false);
        }

        if (getMoreCoinsType == ShopScreen.GET_MORE_COINS.TWEET)
        {
            if (PlayerData.TWITTER_REWARD)
                gameObject.SetActive(false);
        }
    }

    public void OnClickCoins()
    {
        // Other offer types do nothing here.
        if (getMoreCoinsType == ShopScreen.GET_MORE_COINS.IAP)
        {
            SmartIAPListener.INSTANCE.Purchase(sku, (status, error) =>
            {
                if (status)
                {
                    MiniJsonObject purchaseJSON = PowerUpPurchaseControl.instance.GetPurchaseObject(sku);
                    // Coins are read again when the callback runs. If the field is missing it adds
                    // 0, and the popup says "0 coins added".
                    int coins = purchaseJSON.GetField("coins", 0);
                    PlayerData.COINS += coins;
                    if (GameControl.OnUpdateCoin != null)
                        GameControl.OnUpdateCoin();
                    AudioControl.PlaySound(AudioControl.SOUND.COIN_DROP);
                    PopupManager.instance.ShowPopupOK(string.Format("{0} coins added", coins));
                }
                else
                {
                    PopupManager.instance.ShowPopupOK(error);
                }
            });
        }
    }
}
