/*
 * Keeps reusable pools of obstacle and tile objects behind one static Instance, so spawners
 * recycle hidden objects instead of instantiating new ones. Awake loads every ITEMS prefab from
 * Resources by its enum name and makes five hidden copies. GetObstacle and GetTile scan their
 * lists for an inactive match and otherwise instantiate a fresh copy that joins the pool.
 * Obstacles are matched by tag, so each prefab's tag must equal its ITEMS name. Reset hides
 * everything, which frees every object for reuse.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
	public enum ITEMS
	{
		COLUMN,
		COLUMN_MOVE,
		COLUMN_SINGLE,
		COLUMN_SINGLE_MOVE,
		BLOCKS,
		FLYING_BALL,
		LAZER_01,
		LAZER_02,
		CREATURE_UP,
		CREATURE_DOWN,

		DRAGON,

		ENLARGE,
		GHOST,
		SHRINK,
		NONE
	}

	public static ObjectPool Instance;

	private const int NUM_PRELOADED_OBJECTS = 5;

	[SerializeField] List<GameObject> obstaclePool;
	[SerializeField] List<GameObject> tilePool;
	private Dictionary<ITEMS, string> itemNames = new Dictionary<ITEMS, string>();

	/// <summary>
	/// Maps an obstacle number to an ITEMS index. Numbers 0–5 map to themselves. 6 picks LAZER_01
	/// or LAZER_02 with equal odds, and 7 picks CREATURE_UP or CREATURE_DOWN. 8 gives DRAGON, and
	/// anything else gives COLUMN.
	/// </summary>
	public int ItemNumForObstacle(int obstacleNum)
	{
		switch (obstacleNum)
		{
			case 0:
				return 0;
			case 1:
				return 1;
			case 2:
				return 2;
			case 3:
				return 3;
			case 4:
				return 4;
			case 5:
				return 5;
			case 6:
				return 6 + UnityEngine.Random.Range(0, 2);
			case 7:
				return 8 + UnityEngine.Random.Range(0, 2);
			case 8:
				return 10;

			default:
				return 0;
		}
	}

	/// <summary>
	/// Applies the ItemNumForObstacle mapping to a random draw from 0 to numOfObstacles minus one,
	/// with the count capped at 14. Draws 9–13 repeat earlier results to weight them: with 14,
	/// COLUMN_MOVE comes from draws 1, 9 and 10, a 3 in 14 chance. A count of 0 yields COLUMN.
	/// </summary>
	public int RandomObstaclesNumber(int numOfObstacles)
	{
		if (numOfObstacles > 14)
		{
			numOfObstacles = 14;
		}

		switch (UnityEngine.Random.Range(0, numOfObstacles))
		{
			case 0:
				return 0;
			case 1:
				return 1;
			case 2:
				return 2;
			case 3:
				return 3;
			case 4:
				return 4;
			case 5:
				return 5;
			case 6:
				return 6 + UnityEngine.Random.Range(0, 2);
			case 7:
				return 8 + UnityEngine.Random.Range(0, 2);
			case 8:
				return 10;
			case 9:
				return 1;
			case 10:
				return 1;
			case 11:
				return 5;
			case 12:
				return 8 + UnityEngine.Random.Range(0, 2);
			case 13:
				return 8 + UnityEngine.Random.Range(0, 2);

			default:
				return 0;
		}
	}

	private void Awake()
	{
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        // Pre-populate Pool with Objects for each Obstacle Class

        int i = 0;
        // The counter pairs each name with its enum value. This holds because the members use
        // default sequential values and GetNames returns them in value order.
        foreach (string name in Enum.GetNames(typeof(ITEMS)))
        {
            itemNames.Add((ITEMS)i++, name);
            for (int j = 0; j < NUM_PRELOADED_OBJECTS; j++)
            {
                GameObject preloadPrefab = Resources.Load<GameObject>(name);
                preloadPrefab = Instantiate(preloadPrefab, Vector3.one, Quaternion.identity);
                preloadPrefab.SetActive(false);
                obstaclePool.Add(preloadPrefab);
            }
        }
	}

	void OnEnable()
	{

	}

	void OnDisable()
	{
	}

	void Start()
	{
        obstaclePool = new List<GameObject>();
        tilePool = new List<GameObject>();
	}
    public GameObject GetObstacle(ITEMS obstacle)
    {
        GameObject result = null;

        // When several inactive objects match, the loop keeps the last one.
        for (int i = 0; i < obstaclePool.Count; ++i)
        {
            if (obstaclePool[i].activeSelf == false && obstaclePool[i].CompareTag(itemNames[obstacle].ToString()))
            {
                 result = obstaclePool[i];
            }
        }
        if (result == null)
        {
            result = Resources.Load<GameObject>(obstacle.ToString());
            result = Instantiate(result, Vector3.one, Quaternion.identity);

            obstaclePool.Add(result);
        }

        // The obstacle is handed back hidden, so the caller must activate it after placing it.
        result.SetActive(false);
        return result;
    }

    public GameObject GetTile
    {
        get
        {
            GameObject result = null;

            for (int i = 0; i < tilePool.Count; ++i)
            {
                if (tilePool[i].activeSelf == false)
                {
                    result = tilePool[i];
                }
            }
            if (result == null)
            {
                result = Resources.Load<GameObject>("TILE");
                result = Instantiate(result, Vector3.one, Quaternion.identity);

                tilePool.Add(result);
            }
            // Detaches the returned tile from whatever it was parented to.
            result.transform.parent = null;

            result.SetActive(true);
            return result;
        }
    }

	public void Reset()
	{
		for (int i = 0; i < obstaclePool.Count; i++)
		{
			obstaclePool[i].SetActive(false);
		}
		for (int i = 0; i < tilePool.Count; i++)
		{
			tilePool[i].SetActive(false);
		}
	}
}
