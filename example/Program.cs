// The start: does the host's part. It builds in code the scene that the game's scene file would
// hold, then runs its frames on the Unity stand-in and prints one line per simulated second.
// Usage: dotnet run --project example -- [seconds] [horizontal] [vertical] [seed]
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        // Parses with the invariant culture, so "0.5" reads the same under any locale; a missing
        // argument gives the fallback, and text that is not a number throws FormatException.
        float Argument(int index, float fallback) =>
            args.Length > index ? float.Parse(args[index], CultureInfo.InvariantCulture) : fallback;
        // The cast truncates, so "2.7" runs two seconds and "-1" runs none.
        int seconds = (int)Argument(0, 60f);
        EngineHost.SetAxis("Horizontal", Argument(1, 0f));
        EngineHost.SetAxis("Vertical", Argument(2, 0f));
        // Without a fourth argument the seed comes from the tick count, so rock sizes and places
        // differ from run to run.
        UnityEngine.Random.InitState(args.Length > 3 ? int.Parse(args[3]) : System.Environment.TickCount);

        // The MainCamera tag is what Camera.main looks up.
        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographicSize = 5f;
        camera.aspect = 16f / 9f;

        GameObject planet = new GameObject("Planet") { tag = "Planet" };
        // Each sprite is set because the stub's SpriteRenderer.bounds is an empty box without one.
        planet.AddComponent<SpriteRenderer>().sprite = new Sprite();
        planet.AddComponent<CircleCollider2D>();
        planet.AddComponent<PlanetHealth>();

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0f, -3f, 0f);
        player.AddComponent<SpriteRenderer>().sprite = new Sprite();
        Rigidbody2D playerBody = player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<TopDownCarController>();
        player.AddComponent<CarInputHandler>();
        // The camera object is already in the scene, so its Awake runs inside AddComponent, before
        // target is set; Start only runs at the first Step.
        cameraObject.AddComponent<CameraController>().target = player.transform;

        // Kept out of the scene, so its components never get Awake, Start or updates; only copies
        // made by Instantiate run.
        GameObject asteroidPrefab = EngineHost.Prefab("Asteroid");
        asteroidPrefab.tag = "Asteroid";
        asteroidPrefab.AddComponent<SpriteRenderer>().sprite = new Sprite();
        asteroidPrefab.AddComponent<Rigidbody2D>();
        asteroidPrefab.AddComponent<CircleCollider2D>();
        asteroidPrefab.AddComponent<Asteroid>();

        AsteroidSpawner spawner = new GameObject("AsteroidSpawner").AddComponent<AsteroidSpawner>();
        // The spawner's fields are private, so they are set by reflection as a loaded scene would
        // set them.
        EngineHost.SetField(spawner, "asteroidPrefab", asteroidPrefab);
        // One entry per size value, every other setting left at its default.
        EngineHost.SetField(spawner, "spawnSettings", System.Enum.GetValues<Asteroid.AsteroidSize>()
            .Select(size => new AsteroidSpawner.SpawnSettings { size = size }).ToList());

        GameObject blackHole = new GameObject("BlackHole");
        blackHole.transform.position = new Vector3(4f, 2f, 0f);
        blackHole.AddComponent<SpriteRenderer>().sprite = new Sprite();
        // With isTrigger set, contacts here go to OnTriggerEnter2D instead of OnCollisionEnter2D;
        // it has no body, so only moving objects are tested against it.
        blackHole.AddComponent<CircleCollider2D>().isTrigger = true;
        blackHole.AddComponent<BlackHole>();

        for (int second = 1; second <= seconds; second++)
        {
            // One second is 50 steps of 0.02 s.
            EngineHost.Run(1f);
            // Lists only scene objects still alive, so the prefab and destroyed rocks are left
            // out.
            IEnumerable<string> rocks = Object.FindObjectsOfType<Asteroid>()
                .Select(rock => rock.size + " " + Format(rock.transform.position));
            System.Console.WriteLine($"t={second}s car {Format(player.transform.position)} speed " +
                $"{playerBody.linearVelocity.magnitude.ToString("0.00", CultureInfo.InvariantCulture)}" +
                $" | camera {Format(cameraObject.transform.position)} | black hole {Format(blackHole.transform.position)}" +
                $" | rocks: {string.Join(", ", rocks)} | planet {(planet != null ? "stands" : "lost")}");
        }
    }

    /// <summary>
    /// Drops z; only the plane is printed.
    /// </summary>
    static string Format(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", v.x, v.y);
}
