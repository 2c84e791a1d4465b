/*
 * Spawns enemy waves just outside the camera bounds held by a CameraData on the same object, and
 * moves waves on over time while writing the seconds until the next wave to
 * GameUIManager.nextSpawnTime. The scene name picks the mode. In "Game 2" a countdown adds a wave
 * every waveTime seconds with no end, and the level stays 1. Elsewhere a timer counts up, and
 * every tenth wave wraps to wave 0 of the next level and starts GameUIManager's LevelUpdate
 * coroutine again. Start needs GameUIManager.instance already set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    [Header("Spawning")]
    [Tooltip("Enemy prefabs that the waves are made of, easiest first")]
    public GameObject[] enemyPrefabs;
    [Tooltip("Parent of the spawned enemies")]
    public Transform enemyHolder;
    [Tooltip("How far outside the arena the enemies spawn")]
    public float spawnOffset = 1f;

    [Header("Waves")]
    [Tooltip("Seconds between waves")]
    public float waveTime = 20f;
    [Tooltip("Number of enemies in the first wave")]
    public int firstWaveSize = 2;

    [HideInInspector]
    public List<GameObject> currentWaveEnemies = new List<GameObject>();
    [HideInInspector]
    public int currentWave = 0;
    [HideInInspector]
    public int currentLevel = 1;
    [HideInInspector]
    public float timer = 0;

    //Waves 0 to 9 make a level
    const int wavesPerLevel = 10;
    CameraData cameraData;
    bool endless;

    /// <summary>
    /// The first LevelManager keeps instance; any later one destroys its whole GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        cameraData = GetComponent<CameraData>();
        endless = SceneManager.GetActiveScene().name == "Game 2";
        GameUIManager.nextSpawnTime = waveTime;
        StartCoroutine(GameUIManager.instance.LevelUpdate());
        SpawnWave();
    }

    void Update()
    {
        // Elapsed play time runs in both modes, so it is added before the endless branch returns.
        GameUIManager.instance.lapsedTime += Time.deltaTime;

        //Endless mode counts down to the next wave
        if (endless)
        {
            GameUIManager.nextSpawnTime -= Time.deltaTime;
            if (GameUIManager.nextSpawnTime <= 0)
            {
                currentWave++;
                GameUIManager.nextSpawnTime = waveTime;
                SpawnWave();
            }
            return;
        }

        //Levels count the time up through each wave
        timer += Time.deltaTime;
        if (timer >= waveTime)
        {
            // Any overshoot is dropped: with waveTime 20 and a frame that ends at 20.03, the next
            // wave still waits a full 20 s from here.
            timer = 0;
            currentWave++;
            if (currentWave >= wavesPerLevel)
            {
                currentWave = 0;
                currentLevel++;
                StartCoroutine(GameUIManager.instance.LevelUpdate());
            }
            SpawnWave();
        }
        // Seconds left for the UI: a timer of 5 with waveTime 20 gives 15, and right after a wave
        // it is the full waveTime.
        GameUIManager.nextSpawnTime = waveTime - timer;
    }

    //Spawn a wave just outside the arena, larger and harder with each wave and level
    void SpawnWave()
    {
        // Worked example: firstWaveSize 2, wave 3 and level 2 give 2 + 1 + 1 = 4 enemies and kinds
        // = min(length, 2 + 1) = 3, so prefabs 0 to 2 may appear, since the int Random.Range
        // excludes its max. In endless mode the level stays 1 while the wave keeps rising, so the
        // count grows without limit and kinds stops at the prefab count.
        int count = firstWaveSize + currentWave / 2 + currentLevel - 1;
        int kinds = Mathf.Min(enemyPrefabs.Length, currentLevel + currentWave / 2);
        for (int i = 0; i < count; i++)
        {
            GameObject enemy = Instantiate(enemyPrefabs[Random.Range(0, kinds)], SpawnPosition(), Quaternion.identity);
            enemy.transform.SetParent(enemyHolder);
            currentWaveEnemies.Add(enemy);
        }
    }

    //A random point on a random side, just past the arena's edge
    Vector3 SpawnPosition()
    {
        Vector3 pos = new Vector3(Random.Range(cameraData.screenMinX, cameraData.screenMaxX),
            Random.Range(cameraData.screenMinY, cameraData.screenMaxY));
        // Picks one of four edges (0 to 3) and moves only that coordinate past it, while the other
        // keeps its random in-range value. For example, case 1 with spawnOffset 1 and screenMaxX 8
        // puts x at 9 and y anywhere between the Y limits.
        switch (Random.Range(0, 4))
        {
            case 0:
                pos.x = cameraData.screenMinX - spawnOffset;
                break;
            case 1:
                pos.x = cameraData.screenMaxX + spawnOffset;
                break;
            case 2:
                pos.y = cameraData.screenMinY - spawnOffset;
                break;
            default:
                pos.y = cameraData.screenMaxY + spawnOffset;
                break;
        }
        return pos;
    }
}
