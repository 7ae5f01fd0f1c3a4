/*
 * Each bird entry in the shop shows its name and the shared price, then shows either the cost
 * section or an ON/OFF marker, from PlayerData's purchase record and current bird. Clicking an
 * owned bird makes it current; clicking an unowned one buys it for COST coins if the player has
 * enough. The static OnActiveBird event links every enabled entry, so a change made in one entry
 * repaints all of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class BirdItem : MonoBehaviour {

    public enum BIRD_ITEM
    {
        DAPPY,
        FLAPPY,
        BACON,
        RIBBON,
        PYRO
    }

    [SerializeField] BIRD_ITEM birdItem;
    [SerializeField] Text birdName;
    [SerializeField] GameObject costSection;
    [SerializeField] Text cost_text;
    [SerializeField] Text msg;

    /// <summary>
    /// Static, so every bird entry costs the same 1000 coins.
    /// </summary>
    static int COST = 1000;
    /// <summary>
    /// All enabled entries subscribe to this one delegate, so raising it refreshes every entry's
    /// ON/OFF state at once.
    /// </summary>
    public static System.Action OnActiveBird;

    // Use this for initialization
    void Start () {
        // The enum name is also the key used for PlayerData's purchase lookup and for
        // CURRENT_BIRD.
        birdName.text = birdItem.ToString();
        cost_text.text = COST + string.Empty;
        SetBirdValue();
    }

    void OnEnable()
    {
        // Entries subscribe only while enabled, so hidden entries are left out of the refresh.
        OnActiveBird += SetBirdValue;
    }

    void OnDisable()
    {
        OnActiveBird -= SetBirdValue;
    }

    void SetBirdValue()
    {
        if (PlayerData.IsBirdPurchased(birdItem.ToString()))
        {
            costSection.SetActive(false);
            if (PlayerData.CURRENT_BIRD == birdItem.ToString())
            {
                msg.text = "ON";
                msg.color = Color.green;
            }
            else
            {
                msg.text = "OFF";
                msg.color = Color.red;
            }
        }
        else
        {
            msg.text = string.Empty;
            costSection.SetActive(true);
        }
    }

    public void ClickOnBird()
    {
        if (PlayerData.IsBirdPurchased(birdItem.ToString()))
        {
            PlayerData.CURRENT_BIRD = birdItem.ToString();
            if (OnActiveBird != null)
                OnActiveBird();
            AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        }
        else
        {
            int score = PlayerData.COINS;
            // For example, 1500 coins leaves 500 after the purchase, while 999 coins opens the buy
            // popup instead.
            if (score >= COST)
            {
                score -= COST;
                PlayerData.COINS = score;
                // The bird is made current and marked purchased before OnActiveBird fires, so each
                // entry's SetBirdValue sees the new state and hides this entry's cost section.
                PlayerData.CURRENT_BIRD = birdItem.ToString();
                PlayerData.SetBirdPurchased(birdItem.ToString());
                if (OnActiveBird != null)
                    OnActiveBird();
                if (GameControl.OnUpdateCoin != null)
                    GameControl.OnUpdateCoin();
                PlayerData.PURCHASED_BIRD++;

                GoogleGamePlay.instance.DoCharacterPurchasedAchievement();
                AudioControl.PlaySound(AudioControl.SOUND.BUY);
            }
            else
            {
                AudioControl.PlaySound(AudioControl.SOUND.CLICK);
                Debug.Log("No Money");
                PopupManager.instance.ShowPopupBuy();
            }
        }
    }
}
