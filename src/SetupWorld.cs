/*
 * Works out the playfield's vertical bounds from the main camera in Start and places the ground
 * and scenery at the bottom bound. The static properties read those bounds through _instance, so
 * they are only meaningful after Start has run.
 */
using UnityEngine;

public class SetupWorld : MonoBehaviour 
{
    public static float BottomPosition
    {
        get
        {
            return _instance.bottomY;
        }
    }
    public static float UpperPosition
    {
        get
        {
            return _instance.topY;
        }
    }

    /// <summary>
    /// The offset variants sit half a unit inside each bound.
    /// </summary>
    public static float BottomPositionWithOffset
    {
        get
        {
            return _instance.bottomY + 0.5f;
        }
    }

    public static float UpperPositionWithOffset
    {
        get
        {
            return _instance.topY - 0.5f;
        }
    }

    static SetupWorld _instance = null;

    [SerializeField] GameObject ground;
    [SerializeField] GameObject[] scenary;

    [SerializeField] float groundheight;
    [SerializeField] float scenaryHeight;



    float bottomY;
    float topY;

    void Awake()
    {
        _instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        Vector3 upperCorner = new Vector3(Screen.width, Screen.height, 0.0f);
        Vector3 bottomCorner = new Vector3(0.0f, 0.0f, 0.0f);
        // targetRatio receives the world point of the top-right screen corner, and targetSize that
        // of the bottom-left.
        Vector3 targetRatio = Camera.main.ScreenToWorldPoint(upperCorner);
        Vector3 targetSize = Camera.main.ScreenToWorldPoint(bottomCorner);
        topY = targetRatio.y;
        float cameraWidth = targetRatio.x - targetSize.x;
        // The bottom comes from the visible width, not the screen height: with topY 5 and width
        // 5.625, bottomY is 5 − 7.7625 = −2.7625.
        bottomY = topY - (cameraWidth * 1.38f);

        Debug.Log(string.Format("topY {0}, width {1} bottomY {2}", topY, cameraWidth, bottomY));

        Vector3 position = ground.transform.position;
        // Centring the ground half its height below bottomY puts its top edge on the bound. The
        // scenery is offset upward instead, so its bottom edge rests there.
        position.y = bottomY - groundheight/2;
        ground.transform.position = position;

        for (int i = 0; i < scenary.Length; ++i)
        {
            position = scenary[i].transform.position;
            position.y = bottomY + scenaryHeight/2;
            scenary[i].transform.position = position;
        }
	}
}
