using UnityEngine;
using Xunit;

// The stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from an empty scene and builds its objects as the example does.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        EngineHost.Clear();
    }

    /// <summary>At (0, 0, -10), size 5 and aspect 1: the view runs from -5 to 5 on both axes.</summary>
    protected static Camera MainCamera()
    {
        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.aspect = 1f;
        return camera;
    }

    protected static PlanetHealth Planet(Vector3 position, int maxHealth)
    {
        GameObject planet = new GameObject("Planet") { tag = "Planet" };
        planet.transform.position = position;
        planet.AddComponent<CircleCollider2D>();
        PlanetHealth health = planet.AddComponent<PlanetHealth>();
        EngineHost.SetField(health, "maxHealth", maxHealth);
        return health;
    }

    protected static Rigidbody2D Player(Vector3 position, Vector2 velocity)
    {
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.transform.position = position;
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        body.linearVelocity = velocity;
        player.AddComponent<CircleCollider2D>();
        return body;
    }

    /// <summary>A rock with a sprite that stands still once started.</summary>
    protected static Asteroid Rock(Asteroid.AsteroidSize size, Vector3 position)
    {
        GameObject rock = RockObject(new GameObject("Asteroid"));
        rock.transform.position = position;
        Asteroid asteroid = rock.GetComponent<Asteroid>();
        asteroid.size = size;
        EngineHost.SetField(asteroid, "minSpeed", 0f);
        EngineHost.SetField(asteroid, "maxSpeed", 0f);
        return asteroid;
    }

    protected static GameObject RockObject(GameObject rock)
    {
        rock.tag = "Asteroid";
        rock.AddComponent<SpriteRenderer>().sprite = new Sprite();
        rock.AddComponent<Rigidbody2D>();
        rock.AddComponent<CircleCollider2D>();
        rock.AddComponent<Asteroid>();
        return rock;
    }

    protected static BlackHole Hole(Vector3 position)
    {
        GameObject hole = new GameObject("BlackHole");
        hole.transform.position = position;
        hole.AddComponent<SpriteRenderer>().sprite = new Sprite();
        hole.AddComponent<CircleCollider2D>().isTrigger = true;
        return hole.AddComponent<BlackHole>();
    }
}
