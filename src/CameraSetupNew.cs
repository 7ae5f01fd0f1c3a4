/*
 * Narrows the main camera's viewport to a centred column only when the height needed for a 0.5625
 * width-to-height ratio exceeds the screen height by more than a fixed fraction of that height.
 */
using UnityEngine;

public class CameraSetupNew : MonoBehaviour
{
    void Start()
    {
        float wantedRatio = 0.5625f;

        float width = Screen.width;
        //height doesnt matter because its full screen
        float height = Screen.width / wantedRatio;

        if (height > Screen.height)
        {
            var missingHeight = height - Screen.height;
            var maxDifference = Screen.height * 0.17605634f;
            // Example on 1440 x 1920: needed height 2560, missing 640, allowed about 338, extra
            // about 302, tempHeight = 1920 * 2560 / 2222 ≈ 2212, width ≈ 1244, so diffX ≈ 98.
            if (missingHeight > maxDifference)
            {
                var extraHeight = missingHeight - maxDifference;
                var tempHeight = (Screen.height * height) / (Screen.height + extraHeight);

                var tempWidth = tempHeight * wantedRatio;

                width = tempWidth;
            }
        }

        //pillarbox
        float diffX = (Screen.width - width) / 2;
        float diffY = (Screen.height - height) / 2;

        Rect tmpRect = new Rect(diffX, 0, width, Screen.height);
        Camera.main.pixelRect = tmpRect;
    }
}
