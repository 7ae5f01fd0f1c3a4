using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Home screen buttons; screens load as GameOverScreen.OnClickRestart loads GAME.
/// </summary>
public class HomeScreen : MonoBehaviour
{
    [SerializeField] Text soundLabel;

    void Start()
    {
        ShowSound();
    }

    public void OnClickPlay()
    {
        AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        UIController.INSTANCE.LoadUI(UIController.SCREEN.GAME, false, true);
    }

    public void OnClickShop()
    {
        AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        UIController.INSTANCE.LoadUI(UIController.SCREEN.SHOP, false, true);
    }

    public void OnClickSound()
    {
        PlayerData.SOUND = !PlayerData.SOUND;
        AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        ShowSound();
    }

    void ShowSound()
    {
        soundLabel.text = PlayerData.SOUND ? "Sound on" : "Sound off";
    }
}
