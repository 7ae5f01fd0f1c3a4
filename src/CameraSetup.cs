/*
 * Centres the main camera's viewport in a narrower column when the screen is wider than a 0.5625
 * width-to-height ratio allows.
 */
using UnityEngine;

public class CameraSetup : MonoBehaviour
{
    void Start()
    {
        float wantedRatio = 0.5625f;

        float width = Screen.width;
        //height doesnt matter because its full screen
        float height = Screen.width / wantedRatio;

        // Example: on 1440 x 1920 the needed height is 2560 > 1920, so width = 1920 * 0.5625 =
        // 1080 and the rect becomes (180, 0, 1080, 1920). On 1080 x 1920 nothing changes.
        if (height > Screen.height)
        {
            //recalculate
            height = Screen.height;
            height = Screen.height - 100;
            width = Screen.height * wantedRatio;
        }

        //pillarbox
        float diffX = (Screen.width - width) / 2;
        float diffY = (Screen.height - height) / 2;

        Rect tmpRect = new Rect(diffX, 0, width, Screen.height);
        Camera.main.pixelRect = tmpRect;
    }
}
