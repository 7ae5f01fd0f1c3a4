/*
 * Singleton screen manager. It shows or hides the home screen, loads other screens as prefabs from
 * Resources by SCREEN name, and fades a full-screen image in and out around screen changes. At
 * most one loaded screen is kept in active_screen, and loading another or showing home destroys
 * it. LoadUI is ignored until 1.5 seconds after Start, when canStartGame becomes true, and a game
 * start from GameControl hides home.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public enum SCREEN
    {
        GAME,
        GAME_OVER,
        LEADERBOARD,
        SETTINGS,
        SHOP,
        COIN_STORE,
        CHARACTER_SELECTION,
        CRASH,
        PAUSE,
        POPUP,
        NO_COIN_POPUP,
        EXIT
    }

    public static System.Action OnGameScreen;

    public static System.Action OnHomeScreen = null;

    public static System.Action<bool> OnPauseActive;

    public static bool canStartGame;

    [SerializeField]
    GameObject homeScreen;

    [SerializeField]
    Transform screen_parent;

    [SerializeField]
    Transform popup_parent;

    [SerializeField]
    Image transitionImage;

    GameObject active_screen;

    GameObject active_popup;

    public static UIController INSTANCE;

    void Awake()
    {
        INSTANCE = this;
    }

    void OnEnable()
    {
        GameControl.OnStartGame += OnStartGame;
    }

    void OnDisable()
    {
        GameControl.OnStartGame -= OnStartGame;
    }

    IEnumerator Start()
    {
        ShowHome(true);
        canStartGame = false;
        yield return new WaitForSeconds(1.5f);
        canStartGame = true;

        GameControl.instance.CheckForShare(true);
    }

    public void ShowHome(bool show)
    {
        // The fade runs only when home is currently hidden, so showing an already visible home
        // causes no flash. OnHomeScreen still fires in that case.
        if (show && !homeScreen.activeSelf)
            DoScreenTransition(homeScreen);

        if (!show)
            homeScreen.SetActive(false);

        if (show)
        {
            if (OnHomeScreen != null)
                OnHomeScreen();

            CheckForActiveScreen();
        }
    }

    public void LoadUI(SCREEN screen, bool disableHome, bool doShowTransition)
    {
        if (!canStartGame)
            return;

        CheckForActiveScreen();

        // The prefab name must match the enum text; for example, SCREEN.SHOP loads a Resources
        // prefab named SHOP.
        GameObject screenObj = Resources.Load<GameObject>(screen.ToString());
        active_screen = Instantiate(screenObj);
        active_screen.transform.SetParent(screen_parent);
        // A zero local position and zero sizeDelta make the screen fill screen_parent when its
        // anchors stretch. The cast requires the prefab root to be a UI RectTransform.
        RectTransform rectTransform = (RectTransform)active_screen.transform;
        Vector3 pos = rectTransform.transform.localPosition;
        pos.x = 0;
        pos.y = 0;
        pos.z = 0;
        rectTransform.transform.localPosition = pos;
        Vector2 sizeDelta = rectTransform.sizeDelta;
        sizeDelta.x = 0;
        sizeDelta.y = 0;
        rectTransform.sizeDelta = sizeDelta;
        active_screen.transform.localScale = Vector3.one;

        if (doShowTransition)
        {
            // Kept hidden so the transition can activate it once the overlay is fully opaque.
            active_screen.SetActive(false);
            DoScreenTransition(active_screen);
        }
        else if (!active_screen.activeSelf)
        {
            active_screen.SetActive(true);
        }

        if (disableHome)
            ShowHome(false);
    }

    void DoScreenTransition(GameObject screen)
    {
        // Alpha is reset to 0 so each transition starts clear: a 0.5 s fade in, then the screen is
        // activated, then a 0.5 s fade out.
        Color col = transitionImage.color;
        col.a = 0;
        transitionImage.color = col;

        transitionImage
        .DOFade(1, .5f)
        .SetEase(Ease.Linear)
        .OnComplete(() =>
        {
            screen.SetActive(true);

            transitionImage
            .DOFade(0, .5f)
            .SetEase(Ease.Linear);
        });
    }

    void CheckForActiveScreen()
    {
        if (active_screen != null)
        {
            Destroy(active_screen);
            active_screen = null;
        }

    }

    public void CheckForActivePopup()
    {
        if (active_popup != null)
        {
            Destroy(active_popup);
            active_popup = null;
        }

    }

    void OnStartGame()
    {
        ShowHome(false);
    }
}
