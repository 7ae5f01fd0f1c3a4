/*
 * Spawns obstacles and power-up pickups ahead of the bird from a coroutine loop. Game start, game
 * over, the home screen and the end of a bird boost start, stop or delay-restart that loop, and
 * each start resets placement state. Every 0.1 seconds the loop fills the stretch up to 10 units
 * ahead of the bird, placing each item after the previous one with a gap that depends on both item
 * kinds. GetObstacle chooses between a power-up and an obstacle using two counters, which only
 * OnStartGame resets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Spwaner : MonoBehaviour
{
    [SerializeField]
    private GameObject bird;

    [SerializeField]
    private float obstacle_gap = 2.5f;
    private float startX;
    private float endX;

    /// <summary>
    /// One cached instance is yielded on every pass, so the loop does not allocate a new wait
    /// object each time.
    /// </summary>
    private static WaitForSeconds WAIT = new WaitForSeconds(.1f);
    /// <summary>
    /// Centre x of the previously placed item; 0 means nothing has been placed since the last
    /// start, which selects the first-placement branch in Spawner.
    /// </summary>
    private float lastSpawnPosition;
    private float lastSpawnSize;
    private int playerPoints;
    /// <summary>
    /// The first counter counts obstacles since game start and raises difficulty; the second counts
    /// obstacles since the last power-up and is cleared whenever one is handed out.
    /// </summary>
    private int _obstaclesCounter = 0, _numberOfObstaclesWithoutPowerUps = 0;
    private ObjectPool.ITEMS lastObstacle;

    void OnEnable()
    {
        GameControl.OnScorePoint += OnDistanceCoverd;
        GameControl.OnStartGame += OnStartGame;
        GameControl.OnGameOver += OnGameOver;
        UIController.OnHomeScreen += OnGameOver;
        Bird.OnBoost += OnBoost;
    }

    void OnDisable()
    {
        GameControl.OnScorePoint -= OnDistanceCoverd;
        GameControl.OnStartGame -= OnStartGame;
        GameControl.OnGameOver -= OnGameOver;
        UIController.OnHomeScreen -= OnGameOver;
        Bird.OnBoost -= OnBoost;
    }

    private void OnStartGame()
    {
        playerPoints = 0;
        _obstaclesCounter = 0;
        _numberOfObstaclesWithoutPowerUps = 0;
        startX = bird.transform.position.x + obstacle_gap;
        endX = startX + 10f;
        lastSpawnPosition = 0;
        lastSpawnSize = 0;
        lastObstacle = ObjectPool.ITEMS.NONE;
        // The coroutine is started and stopped by name so the string overload of StopCoroutine can
        // find it; stopping first keeps two loops from running at once.
        StopCoroutine("Spawner");
        StartCoroutine("Spawner");
    }

    private void OnGameOver()
    {
        StopCoroutine("Spawner");
        // Also drops a restart queued by OnBoost, so spawning cannot resume after the game has
        // ended.
        CancelInvoke("StartSpawnerAfterAWhile");
    }

    private void OnBoost(bool active)
    {
        // When a boost ends, the pool is reset, spawning pauses and it resumes after 1 second from
        // the bird's new position.
        if (active == false)
        {
            ObjectPool.Instance.Reset();
            StopCoroutine("Spawner");
            Invoke("StartSpawnerAfterAWhile", 1f);
        }
    }

    private void StartSpawnerAfterAWhile()
    {
        // Repeats the placement reset from OnStartGame but leaves the counters and points alone,
        // so difficulty carries on.
        startX = bird.transform.position.x + obstacle_gap;
        endX = startX + 10f;
        lastSpawnPosition = 0;
        lastSpawnSize = 0;
        lastObstacle = ObjectPool.ITEMS.NONE;
        StopCoroutine("Spawner");
        StartCoroutine("Spawner");
    }

    IEnumerator Spawner()
    {
        while(true)
        {
            float spawnXPosition = 0;
            // Only endX follows the bird on each pass; startX stays where the last start put it.
            endX = bird.transform.position.x + 10f;

            while (lastSpawnPosition < endX)
            {
                ObjectPool.ITEMS whichObstacle = GetObstacle();
                GameObject obstacle = ObjectPool.Instance.GetObstacle(whichObstacle);
                Items item = obstacle.GetComponent<Items>();
                float size = item.Size;
                if (lastSpawnPosition > 0)
                {
                    float spawnGap;
                    // Treats ENLARGE through SHRINK as a contiguous range of enum values, the same
                    // range GetObstacle uses for power-ups.
                    if ((int)lastObstacle >= (int)ObjectPool.ITEMS.ENLARGE && (int)lastObstacle <= (int)ObjectPool.ITEMS.SHRINK)
                        spawnGap = obstacle_gap * 0.5f;
                    else if (lastObstacle == ObjectPool.ITEMS.LAZER_01 || lastObstacle == ObjectPool.ITEMS.LAZER_02)
                        spawnGap = obstacle_gap * 2.0f;
                    else if (lastObstacle == ObjectPool.ITEMS.BLOCKS || lastObstacle == ObjectPool.ITEMS.DRAGON)
                        spawnGap = obstacle_gap * 2.0f;
                    else
                        spawnGap = obstacle_gap;

                    // With obstacle_gap 2.5, a previous LAZER_01 of size 3 and a new item of size
                    // 2: gap 5, so x = last + 5 + 1.5 + 1 = last + 7.5.
                    spawnXPosition = lastSpawnPosition + spawnGap + lastSpawnSize * 0.5f + size * 0.5f;

                    if ((int)whichObstacle >= (int)ObjectPool.ITEMS.ENLARGE && (int)whichObstacle <= (int)ObjectPool.ITEMS.SHRINK)
                        spawnXPosition -= obstacle_gap * 0.5f;
                    else if (whichObstacle == ObjectPool.ITEMS.DRAGON)
                        spawnXPosition += obstacle_gap;
                    else if (whichObstacle == ObjectPool.ITEMS.FLYING_BALL)
                        spawnXPosition += obstacle_gap;
                }
                else
                    spawnXPosition = startX + obstacle_gap;
                    
                float yPosition = GetYPosition(whichObstacle);
                obstacle.transform.rotation = Quaternion.identity;
                obstacle.transform.position = new Vector3(spawnXPosition, yPosition);
                obstacle.SetActive(true);
                if (GameControl.instance.CurrentPowerup == GameControl.PowerUp.NONE)
                    item.SetRigidBodyMass(true);
                item.MakeTiles();

                // Recorded so the next placement can compute its gap and offsets.
                lastObstacle = whichObstacle;
                lastSpawnPosition = spawnXPosition;
                lastSpawnSize = size;
            }

            yield return WAIT;
        }
    }

    private ObjectPool.ITEMS GetObstacle()
    {
        // A power-up leaves lastObstacle at or above ENLARGE, so two power-ups never come back to
        // back.
        if ((int)lastObstacle < (int)ObjectPool.ITEMS.ENLARGE)
        {
            if (PlayerData.IsUpgradeActive("ENLARGE") || PlayerData.IsUpgradeActive("GHOST") || PlayerData.IsUpgradeActive("SHRINK"))
            {
                // The range widens by 1 every 10 obstacles; at counter 25, max is 11, so a roll of
                // 1 has a 1 in 11 chance.
                int max = 9 + _obstaclesCounter / 10;
                int randomObstacleOrPowerUp = Random.Range(0, max);
                // A power-up is forced when exactly three obstacles have been placed, or when the
                // run without one has reached max.
                if (_obstaclesCounter == 3 || _numberOfObstaclesWithoutPowerUps >= max)
                    randomObstacleOrPowerUp = 1; //give powerup for sure after 3 taps

                if (randomObstacleOrPowerUp == 1)
                {
                    _numberOfObstaclesWithoutPowerUps = 0;
                    return GetPowerUp();
                }
            }
        }

        // Counters advance only when an obstacle is returned, never for a power-up.
        _obstaclesCounter++;
        _numberOfObstaclesWithoutPowerUps++;
        // Every 10th obstacle up to the 80th takes a fixed item, for example counter 20 gives
        // ItemNumForObstacle(2); otherwise counter 23 gives RandomObstaclesNumber(3).
        if (_obstaclesCounter % 10 == 0 && (_obstaclesCounter / 10) < 9)
            return (ObjectPool.ITEMS)ObjectPool.Instance.ItemNumForObstacle((_obstaclesCounter / 10));
        else
            return (ObjectPool.ITEMS)ObjectPool.Instance.RandomObstaclesNumber((1 + _obstaclesCounter / 10));
    }

    private ObjectPool.ITEMS GetPowerUp()
    {
        List<int> availablePowerups = new List<int>();
        if (PlayerData.IsUpgradeActive("ENLARGE"))
            availablePowerups.Add((int)ObjectPool.ITEMS.ENLARGE);
        if (PlayerData.IsUpgradeActive("GHOST"))
            availablePowerups.Add((int)ObjectPool.ITEMS.GHOST);
        if (PlayerData.IsUpgradeActive("SHRINK"))
            availablePowerups.Add((int)ObjectPool.ITEMS.SHRINK);

        // Reached only after GetObstacle confirmed that at least one of these upgrades is active,
        // so the list has at least one entry; the integer Random.Range excludes its upper bound.
        return (ObjectPool.ITEMS)availablePowerups[Random.Range(0, availablePowerups.Count)];
    }

    private void OnDistanceCoverd(int distance)
    {
        playerPoints = distance;
    }

    /// <summary>
    /// Some kinds get a fixed height and others a random height in a kind-specific range; any kind
    /// not listed falls through to 0.
    /// </summary>
    private float GetYPosition(ObjectPool.ITEMS obstacle)
    {
        if ((int)obstacle == (int)ObjectPool.ITEMS.COLUMN ||
            obstacle == ObjectPool.ITEMS.COLUMN_MOVE)
            return Random.Range(-1.41f, 2.04f);
        else if (obstacle == ObjectPool.ITEMS.COLUMN_SINGLE)
            return Random.Range(-0.2f, 2.45f);
        else if (obstacle == ObjectPool.ITEMS.COLUMN_SINGLE_MOVE)
            return Random.Range(-1.25f, 3.5f);
        else if (obstacle == ObjectPool.ITEMS.ENLARGE ||
            obstacle == ObjectPool.ITEMS.GHOST ||
            obstacle == ObjectPool.ITEMS.SHRINK)
            return Random.Range(-1.45f, 3.71f);
        else if (obstacle == ObjectPool.ITEMS.BLOCKS)
            return .33f;
        else if (obstacle == ObjectPool.ITEMS.FLYING_BALL)
            return 2.36f;
        else if (obstacle == ObjectPool.ITEMS.LAZER_01 || obstacle == ObjectPool.ITEMS.LAZER_02)
            return 0.28f;
        else if (obstacle == ObjectPool.ITEMS.CREATURE_UP)
            return Random.Range(-4.25f, -2f);
        else if (obstacle == ObjectPool.ITEMS.CREATURE_DOWN)
            return Random.Range(6.5f, 8.63f);
        else if (obstacle == ObjectPool.ITEMS.DRAGON)
            return Random.Range(-1.8f, 4.05f);
        return 0f;
    }
}
