/*
 * Tab button for the shop. A click plays a sound and broadcasts this tab through the static
 * OnClickTab. Every enabled tab, this one included, hears it and hides its line only when the
 * broadcast tab is its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTab : MonoBehaviour
{

    public static System.Action<ShopScreen.Tabs> OnClickTab;

    [SerializeField]
    ShopScreen.Tabs tab;

    [SerializeField]
    GameObject line;

    [SerializeField]
    bool showImmediate;

    void OnEnable()
    {
        OnClickTab += OnClickedTab;
    }

    void OnDisable()
    {
        OnClickTab -= OnClickedTab;
    }

    void Start()
    {
        if (showImmediate)
            OnClick();
    }

    public void OnClick()
    {
        // When no listener is subscribed, nothing happens at all, not even the click sound.
        if (OnClickTab != null)
        {
            AudioControl.PlaySound(AudioControl.SOUND.CLICK);
            OnClickTab(tab);
        }
    }

    void OnClickedTab(ShopScreen.Tabs clickedTab)
    {
        if (tab == clickedTab)
        {

            line.SetActive(false);
        }
        else
        {

            line.SetActive(true);
        }
    }
}
