/*
 * Runs the spawner for 3000 fixed steps, 60 s of game time, under a fixed seed. After every step
 * it checks the total cap and the cap on small rocks, and each rock seen for the first time is
 * checked for its place against the view edge, the planet and the other rocks. At the end it
 * checks the time of the first spawn, that the cap was reached and that rocks were replaced.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AsteroidSpawnerTests : SceneTest
{
    [Fact]
    public void RocksSpawnJustOutsideTheViewAwayFromThePlanetAndOthersWithinTheCaps()
    {
        // The fixed seed makes the delays and places the same on every run.
        UnityEngine.Random.InitState(3);
        MainCamera();
        Planet(Vector3.zero, 100);
        AsteroidSpawner spawner = new GameObject("AsteroidSpawner").AddComponent<AsteroidSpawner>();
        EngineHost.SetField(spawner, "asteroidPrefab", RockObject(EngineHost.Prefab("Asteroid")));
        EngineHost.SetField(spawner, "minSpawnDelay", 0.5f);
        EngineHost.SetField(spawner, "maxSpawnDelay", 1f);
        EngineHost.SetField(spawner, "maxTotalAsteroids", 3);
        EngineHost.SetField(spawner, "safeRadius", 6.5f);
        EngineHost.SetField(spawner, "spawnSettings", new List<AsteroidSpawner.SpawnSettings>
        {
            new AsteroidSpawner.SpawnSettings { size = Asteroid.AsteroidSize.Small, maxConcurrent = 1 },
            new AsteroidSpawner.SpawnSettings { size = Asteroid.AsteroidSize.Large, maxConcurrent = 5 }
        });

        List<Asteroid> seen = new List<Asteroid>();
        float firstSpawnTime = -1f;
        int most = 0;
        for (int frame = 0; frame < 3000; frame++)
        {
            EngineHost.Step();
            Asteroid[] rocks = Object.FindObjectsOfType<Asteroid>();
            Assert.InRange(rocks.Length, 0, 3);
            // The small size is capped at 1, so a total of 3 needs large rocks.
            Assert.InRange(rocks.Count(rock => rock.size == Asteroid.AsteroidSize.Small), 0, 1);
            most = System.Math.Max(most, rocks.Length);
            foreach (Asteroid rock in rocks.Where(rock => !seen.Contains(rock)))
            {
                Vector3 position = rock.transform.position;
                // A tenth of the 10 unit view beyond one edge, on the planet's plane.
                Assert.Equal(6f, System.Math.Max(System.Math.Abs(position.x), System.Math.Abs(position.y)), 4);
                Assert.Equal(0f, position.z);
                // The safe radius of 6.5 set on the spawner, measured from the planet at the
                // origin.
                Assert.True(Vector3.Distance(position, Vector3.zero) >= 6.5f);
                Assert.All(rocks.Where(other => other != rock),
                    other => Assert.True(Vector3.Distance(position, other.transform.position) >= 2f));
                seen.Add(rock);
                // Time.time is read after Step has moved the frame count on.
                if (firstSpawnTime < 0f) firstSpawnTime = Time.time;
            }
        }
        // The first rock comes by the longest delay.
        Assert.InRange(firstSpawnTime, 0.5f, 1f);
        Assert.Equal(3, most);
        // More than three distinct rocks over the run means rocks left and were replaced while the
        // cap held.
        Assert.True(seen.Count > 3);
    }
}
