/*
 * Rebuilds the daily bonus panel each time it is enabled. It destroys the old rows, parses the
 * stored DAILY_BONUS_DATA array, and creates one prefab row for each element, passing that row its
 * object and index. The close button only deactivates the panel.
 */
using UnityEngine;

public class DailyBonusController : MonoBehaviour {

    [SerializeField] GameObject content_prefab;
    [SerializeField] Transform content_parent;

    void OnEnable()
    {
        LoadDailyBonus(PlayerData.DAILY_BONUS_DATA);
    }

    public void LoadDailyBonus()
    {

    }

    void LoadDailyBonus(string data)
    {
        ResetChild();
        MiniJsonArray array = new MiniJsonArray(data);
        for (int i = 0; i < array.Count; i++)
        {
            GameObject tempGo = Instantiate(content_prefab);
            // The prefab may be kept inactive, so each copy is switched on.
            tempGo.SetActive(true);
            tempGo.transform.SetParent(content_parent);
            // After parenting, the position and scale are reset, because SetParent keeps the world
            // position by default, which would move and scale the row inside the layout.
            Vector2 tempPos = Vector2.zero;
            RectTransform rect = tempGo.GetComponent<RectTransform>();
            tempPos = rect.anchoredPosition;
            tempPos.x = 0;
            tempPos.y = 0;
            rect.anchoredPosition = tempPos;
            tempGo.transform.localScale = Vector3.one;
            tempGo.GetComponent<DailyBonusContent>().Set(array.Get(i), i);
        }
    }

    public void ClickOnCross()
    {
        gameObject.SetActive(false);
    }

    void ResetChild()
    {
        if (content_parent != null)
        {
            for (int i = 0; i < content_parent.childCount; i++)
            {
                // Destroy takes effect at the end of the frame, so childCount stays the same
                // during the loop and every index stays valid.
                Destroy(content_parent.GetChild(i).gameObject);
            }
        }
    }
}
