/*
 * Each row in the daily bonus list represents one day. Set takes that day's JSON object and its
 * index and shows one of three states: locked, claimable or already claimed. OnClickGet marks the
 * same index as claimed in the stored PlayerData.DAILY_BONUS_DATA array, adds its coins to the
 * balance, and calls Set again to redraw the row.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyBonusContent : MonoBehaviour {


    [SerializeField] Text dayCount;
    [SerializeField] Text coinText;
    [SerializeField] Button getButton;
    [SerializeField] GameObject lockImage;
    [SerializeField] GameObject tickImage;
    [SerializeField] GameObject getText;

    /// <summary>
    /// Kept from Set so OnClickGet can update the matching element in the stored array.
    /// </summary>
    int index = 0;

    void OnEnable()
    {
       
    }

    public void Set(MiniJsonObject objectData, int index)
    {
        this.index = index;
        // The index is zero-based, so index 0 shows "Day 1".
        dayCount.text = string.Format("Day {0}", index + 1);
        coinText.text = string.Format("{0}", objectData.GetField("coin", string.Empty));

        // Every marker is cleared first so that only the state chosen below stays visible.
        lockImage.SetActive(false);
        tickImage.SetActive(false);
        getText.SetActive(false);
        getButton.interactable = false;

        // A missing isLocked counts as locked, and a missing isGet counts as not yet claimed.
        if (objectData.GetField("isLocked", true))
        {
            lockImage.SetActive(true);
        }
        else
        {
            if(!objectData.GetField("isGet", false))
            {
                getButton.interactable = true;
                getText.SetActive(true);
            }
            else
            {
                tickImage.SetActive(true);
            }
        }

    }


    public void OnClickGet()
    {

        // The stored array is read again here so the change is written into the saved data. For
        // example, index 2 replaces the third element.
        MiniJsonArray array = new MiniJsonArray(PlayerData.DAILY_BONUS_DATA);
        MiniJsonObject tempObj = array.Get(index);
        tempObj.AddField("isLocked", false);
        tempObj.AddField("isGet", true);
        array.AddObject(tempObj, index);

        PlayerData.DAILY_BONUS_DATA = array.ToString();

        // A missing coin field adds 0.
        PlayerData.COINS += tempObj.GetField("coin", 0);
        AudioControl.PlaySound(AudioControl.SOUND.COIN_DROP);
        if (GameControl.OnUpdateCoin != null)
            GameControl.OnUpdateCoin();

        // Redrawing with the updated object shows the tick and disables the button, so this row
        // can't be claimed a second time.
        Set(tempObj, index);

        Debug.Log("arrayData.ToString() " + array.ToString());
    }
}
