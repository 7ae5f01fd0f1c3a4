/*
 * Recycles a fixed ring of column instances, moving the next one to spawnXPosition at a random
 * height every spawnRate seconds while a game is running.
 */
using UnityEngine;

public class ColumnPool : MonoBehaviour
{
    public int columnPoolSize = 5;
    public GameObject columnPrefab;
    public float spawnRate = 3f;
    public float columnMin = -1f;
    public float columnMax = 3.5f;

    private GameObject[] columns;

    private int currentColumn = 0;

    /// <summary>
    /// Every column is created here and waits here until it is first placed.
    /// </summary>
    private Vector2 objectPoolPosition = new Vector2(-15f, -25f);
    private float timeSinceLastSpawned;

    [SerializeField] private float spawnXPosition = 10f;

    void Start()
    {
        timeSinceLastSpawned = 0f;
        columns = new GameObject[columnPoolSize];
        for (int i = 0; i < columnPoolSize; i++)
        {
            columns[i] = (GameObject)Instantiate(columnPrefab, objectPoolPosition, Quaternion.identity);
        }
    }

    void Update()
    {
        // The timer runs even before the game starts, so the first column can appear on the first
        // frame after _gameStarted turns true.
        timeSinceLastSpawned += Time.deltaTime;

        if (GameControl._gameStarted)
        {
            if (timeSinceLastSpawned >= spawnRate)
            {
                timeSinceLastSpawned = 0f;
                float spawnYPosition = Random.Range(columnMin, columnMax);
                columns[currentColumn].transform.position = new Vector2(spawnXPosition, spawnYPosition);
                // Wraps back to 0; with 5 columns and spawnRate 3, each column is reused every 15
                // seconds.
                currentColumn++;

                if (currentColumn >= columnPoolSize)
                {
                    currentColumn = 0;
                }
            }
        }
    }
}
