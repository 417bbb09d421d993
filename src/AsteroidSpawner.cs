/*
 * Keeps a capped number of asteroids arriving from just outside the camera view at random
 * intervals. Each Update drops destroyed asteroids from activeAsteroids and recounts them by size.
 * Once the timer is due and the total is under maxTotalAsteroids, it picks a size by weight from
 * those still under their own cap. It then looks for a point away from the planet and from other
 * asteroids. SpawnAsteroid adds to the list, and the per-size counts are rebuilt from that list
 * every frame.
 */
using UnityEngine;

using System.Collections.Generic;



public class AsteroidSpawner : MonoBehaviour

{

    [System.Serializable]

    public class SpawnSettings

    {

        /// <summary>
        /// Several entries for the same size each pass their own cap check and add their own weight
        /// to the pick.
        /// </summary>
        public Asteroid.AsteroidSize size;

        public int weight = 1;

        public int maxConcurrent = 2;

    }



    [Header("Основные настройки")]

    [SerializeField] private GameObject asteroidPrefab;

    [SerializeField] private float minSpawnDelay = 3f;

    [SerializeField] private float maxSpawnDelay = 7f;

    /// <summary>
    /// Limit across all sizes, checked against the pruned list before any per-size cap is
    /// considered.
    /// </summary>
    [SerializeField] private int maxTotalAsteroids = 4;

    [SerializeField] private List<SpawnSettings> spawnSettings;



    [Header("Настройки спавна")]

    [SerializeField] private float spawnMargin = 0.1f;

    [SerializeField] private float safeRadius = 3f;



    [Header("Ссылки")]

    [SerializeField] private Transform planet;



    /// <summary>
    /// Destroyed asteroids compare equal to null in Unity, and the start of each Update removes
    /// them.
    /// </summary>
    private List<GameObject> activeAsteroids = new List<GameObject>();

    private Dictionary<Asteroid.AsteroidSize, int> currentCounts = new Dictionary<Asteroid.AsteroidSize, int>();

    private float nextSpawnTime;



    void Start()

    {

        // Инициализируем счетчики

        foreach (Asteroid.AsteroidSize size in System.Enum.GetValues(typeof(Asteroid.AsteroidSize)))

        {

            // Every size is seeded with 0 here, because UpdateAsteroidCounts only resets and
            // counts keys that already exist.
            currentCounts[size] = 0;

        }



        nextSpawnTime = Time.time + Random.Range(minSpawnDelay, maxSpawnDelay);



        // Falls back to the object tagged Planet. If there is none, the safe-radius check is
        // skipped.
        if (planet == null)

        {

            GameObject planetObj = GameObject.FindWithTag("Planet");

            if (planetObj != null)

            {

                planet = planetObj.transform;

            }

        }

    }



    void Update()

    {

        // Очищаем список уничтоженных астероидов

        activeAsteroids.RemoveAll(asteroid => asteroid == null);



        // Мониторим количество астероидов

        UpdateAsteroidCounts();



        // Проверяем, пора ли спавнить

        if (Time.time >= nextSpawnTime && activeAsteroids.Count < maxTotalAsteroids)

        {

            // When every size is at its cap, nextSpawnTime is left unchanged, so the check repeats
            // each frame until an asteroid is gone.
            Asteroid.AsteroidSize? sizeToSpawn = GetAsteroidSizeToSpawn();

            if (sizeToSpawn.HasValue)

            {

                Vector3? spawnPosition = FindSafeSpawnPosition();

                if (spawnPosition.HasValue)

                {

                    SpawnAsteroid(sizeToSpawn.Value, spawnPosition.Value);

                    nextSpawnTime = Time.time + Random.Range(minSpawnDelay, maxSpawnDelay);

                }

                else

                {

                    // Если не нашли безопасную позицию, попробуем через полсекунды

                    nextSpawnTime = Time.time + 0.5f;

                }

            }

        }

    }



    /// <summary>
    /// Returns the first of up to maxAttempts random edge points that is at least safeRadius from
    /// the planet and 2 units from every active asteroid, or null if every attempt fails.
    /// </summary>
    Vector3? FindSafeSpawnPosition(int maxAttempts = 10)

    {

        for (int i = 0; i < maxAttempts; i++)

        {

            Vector3 spawnPos = GetRandomSpawnPosition();

            

            // Проверяем, не слишком ли близко к планете

            if (planet != null && Vector3.Distance(spawnPos, planet.position) < safeRadius)

            {

                continue;

            }



            // Проверяем, не слишком ли близко к другим астероидам

            bool tooCloseToOther = false;

            foreach (GameObject asteroid in activeAsteroids)

            {

                if (asteroid != null &&

                    Vector3.Distance(spawnPos, asteroid.transform.position) < 2f)

                {

                    tooCloseToOther = true;

                    break;

                }

            }



            if (!tooCloseToOther)

            {

                return spawnPos;

            }

        }



        Debug.LogWarning("Не удалось найти безопасную позицию для спавна астероида");

        return null;

    }



    Vector3 GetRandomSpawnPosition()

    {

        Camera cam = Camera.main;

        // With no main camera the spawn point falls back to the world origin.
        if (cam == null) return Vector3.zero;



        // Each of the four sides has an equal chance, since the int overload excludes 4.
        int side = Random.Range(0, 4);

        float x = 0f, y = 0f;



        switch (side)

        {

            case 0: // Вверх

                // The margin keeps spawns away from the corners and places them that far outside,
                // so 0.1 gives 0.1 to 0.9 along the edge and 1.1 or -0.1 across it.
                x = Random.Range(spawnMargin, 1f - spawnMargin);

                y = 1f + spawnMargin;

                break;

            case 1: // Вправо

                x = 1f + spawnMargin;

                y = Random.Range(spawnMargin, 1f - spawnMargin);

                break;

            case 2: // Вниз

                x = Random.Range(spawnMargin, 1f - spawnMargin);

                y = -spawnMargin;

                break;

            case 3: // Влево

                x = -spawnMargin;

                y = Random.Range(spawnMargin, 1f - spawnMargin);

                break;

        }



        // Viewport z is the distance from the camera, so this puts the rock on the planet's plane.
        return cam.ViewportToWorldPoint(new Vector3(x, y, -cam.transform.position.z));

    }



    /// <summary>
    /// Rebuilds the per-size counts from zero every frame. The keys are copied to a list so their
    /// values can be written while looping, and objects without an Asteroid component are not
    /// counted.
    /// </summary>
    void UpdateAsteroidCounts()

    {

        // Сбрасываем счетчики

        foreach (Asteroid.AsteroidSize size in new List<Asteroid.AsteroidSize>(currentCounts.Keys))

        {

            currentCounts[size] = 0;

        }



        // Считаем текущие астероиды



        foreach (GameObject asteroid in activeAsteroids)

        {

            if (asteroid == null) continue;



            Asteroid asteroidScript = asteroid.GetComponent<Asteroid>();

            if (asteroidScript != null && currentCounts.ContainsKey(asteroidScript.size))

            {

                currentCounts[asteroidScript.size]++;

            }

        }

    }



    Asteroid.AsteroidSize? GetAsteroidSizeToSpawn()

    {

        // Создаем список доступных размеров

        List<Asteroid.AsteroidSize> availableSizes = new List<Asteroid.AsteroidSize>();

        List<int> weights = new List<int>();



        foreach (SpawnSettings setting in spawnSettings)

        {

            if (currentCounts.ContainsKey(setting.size) &&

                currentCounts[setting.size] < setting.maxConcurrent)

            {

                availableSizes.Add(setting.size);

                weights.Add(setting.weight);

            }

        }



        if (availableSizes.Count == 0)

        {

            return null;

        }



        // Выбираем случайный размер с учетом весов

        int totalWeight = 0;

        foreach (int weight in weights)

        {

            totalWeight += weight;

        }



        // Cumulative weights choose the size. With Small at weight 1 and Large at weight 3 the
        // total is 4, so a draw of 0 picks Small and 1 to 3 pick Large.
        int randomValue = Random.Range(0, totalWeight);

        int currentWeight = 0;



        for (int i = 0; i < availableSizes.Count; i++)

        {

            currentWeight += weights[i];

            if (randomValue < currentWeight)

            {

                return availableSizes[i];

            }

        }



        // Reached only when no cumulative weight exceeds the draw, for example when all weights
        // are 0: Random.Range(0, 0) returns 0 and the first available size is used.
        return availableSizes[0];

    }



    /// <summary>
    /// If no prefab is assigned, this logs an error and spawns nothing, but the caller still resets
    /// the timer. Otherwise the new object joins activeAsteroids, so the total cap, the per-size
    /// caps and the spacing checks count it.
    /// </summary>
    void SpawnAsteroid(Asteroid.AsteroidSize size, Vector3 position)

    {

        if (asteroidPrefab == null)

        {

            Debug.LogError("Префаб астероида не назначен!");

            return;

        }



        GameObject newAsteroid = Instantiate(asteroidPrefab, position, Quaternion.identity);



        // Устанавливаем размер астероида

        Asteroid asteroidScript = newAsteroid.GetComponent<Asteroid>();

        if (asteroidScript != null)

        {

            // Setting size right after Instantiate takes effect because the asteroid's Start reads
            // it later, before the asteroid's first Update.
            asteroidScript.size = size;

        }



        // Добавляем в список активных





        activeAsteroids.Add(newAsteroid);
    }
}
