/*
 * Shop screen controller. It shows the coin total, switches between the power-up, bird and item
 * panels when a ShopTab raises OnClickTab, and opens or closes the get-more-coins panel. It
 * subscribes to static events on ShopTab, GameControl and PopupBuy in OnEnable and removes them in
 * OnDisable, so only an enabled shop reacts. The remove-ads offer is shown only while
 * PlayerData.ADS is true, and a successful purchase hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScreen : MonoBehaviour
{
    public enum Tabs
    {
        Powerups,
        Birds,
        Items,
    }

    public enum GET_MORE_COINS
    {
        FB_LIKE,
        FB_SHARE,
        TWEET,
        IAP
    }

    [SerializeField]
    Text totalCoin;

    [SerializeField]
    GameObject powerup_panel;

    [SerializeField]
    GameObject bird_panel;

    [SerializeField]
    GameObject item_panel;

    [SerializeField]
    GameObject get_more_coins_panel;

    [SerializeField]
    GameObject buy_ads_panel;

    void OnEnable()
    {
        // Each += here has a matching -= in OnDisable, so a disabled or destroyed shop leaves no
        // handler on these static events.
        ShopTab.OnClickTab += OnClickTab;
        GameControl.OnUpdateCoin += OnUpdateCoin;
        PopupBuy.OnClickGetMoreCoins += ClickOnGetMoreCoins;
    }

    void OnDisable()
    {
        ShopTab.OnClickTab -= OnClickTab;
        GameControl.OnUpdateCoin -= OnUpdateCoin;
        PopupBuy.OnClickGetMoreCoins -= ClickOnGetMoreCoins;
    }

    void Start()
    {
        totalCoin.text = PlayerData.COINS + string.Empty;

        get_more_coins_panel.SetActive(false);

        if (PlayerData.ADS)
            buy_ads_panel.SetActive(true);
        else
            buy_ads_panel.SetActive(false);
    }

    void OnClickTab(Tabs tab)
    {
        // All three panels are hidden first, so exactly one is visible afterwards for any of the
        // three tabs.
        ResetAllTabs();

        if (tab == Tabs.Powerups)
            powerup_panel.SetActive(true);
        else if (tab == Tabs.Birds)
            bird_panel.SetActive(true);
        else if (tab == Tabs.Items)
            item_panel.SetActive(true);
    }

    void ResetAllTabs()
    {
        powerup_panel.SetActive(false);
        bird_panel.SetActive(false);
        item_panel.SetActive(false);
    }

    void OnUpdateCoin()
    {
        totalCoin.text = PlayerData.COINS + string.Empty;
    }

    public void OnClickBack()
    {

        AudioControl.PlaySound(AudioControl.SOUND.CLICK);

        UIController.INSTANCE.ShowHome(true);

    }

    public void ClickOnGetMoreCoins()
    {

        AudioControl.PlaySound(AudioControl.SOUND.CLICK);

        get_more_coins_panel.SetActive(true);

    }

    public void ClickOnGetMoreCoinsCross()
    {
        AudioControl.PlaySound(AudioControl.SOUND.CLICK);

        get_more_coins_panel.SetActive(false);
    }

    public void OnClickCoins()
    {
        // The callback gets a success flag and an error text. On success, ads are switched off,
        // the banner is hidden if an AdmobManager exists, a confirmation is shown and the offer
        // panel is removed; otherwise the error text appears in the OK popup.
        SmartIAPListener.INSTANCE.Purchase(SmartIAPListener.AD_REMOVE_SKU, (bool status, string error) =>
        {
            if (status)
            {

                PlayerData.ADS = false;

                if (AdmobManager.INSTANCE != null)
                    AdmobManager.INSTANCE.HideBanner();

                PopupManager.instance.ShowPopupOK("Ads are removed");

                buy_ads_panel.SetActive(false);
            }
            else
            {
                PopupManager.instance.ShowPopupOK(error);
            }

        });

    }
}
