/*
 * Checks the BlackHole: how it spins, hides and reappears elsewhere, flings the player, and
 * applies random effects to rocks that enter it. Each effect is picked by a UnityEngine.Random
 * draw, so RockEntersHole searches for a seed that yields the wanted effect and reseeds just
 * before the step in which the hole acts, which makes each effect test repeatable.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BlackHoleTests : SceneTest
{
    [Fact]
    public void BlackHoleSpinsHidesAndReappearsElsewhereAwayFromThePlanet()
    {
        // A fixed seed makes the teleport target repeatable.
        UnityEngine.Random.InitState(5);
        MainCamera();
        PlanetHealth planet = Planet(Vector3.zero, 5);
        BlackHole hole = Hole(new Vector3(3f, 3f, 0f));
        EngineHost.SetField(hole, "teleportInterval", 1f);
        SpriteRenderer sprite = hole.GetComponent<SpriteRenderer>();

        // With a one-second interval, the sprite is hidden by 1.1 s and shown again by 1.4 s.
        EngineHost.Run(1.1f);
        Assert.False(sprite.enabled);
        // 30 degrees a second for 1.1 s, counter-clockwise.
        Assert.Equal(-Mathf.Sin(33f * Mathf.Deg2Rad), hole.transform.up.x, 3);

        EngineHost.Run(0.3f);
        Assert.True(sprite.enabled);
        Vector3 position = hole.transform.position;
        Assert.NotEqual(3f, position.x);
        // The middle 80 percent of the 10 unit view, centred on the origin.
        Assert.InRange(position.x, -4f, 4f);
        Assert.InRange(position.y, -4f, 4f);
        // The new spot keeps at least 3 units away from the planet at the origin.
        Assert.True(Vector3.Distance(position, planet.transform.position) >= 3f);
    }

    [Fact]
    public void PlayerEnteringIsFlungAtTheCentreAtOneAndAHalfTimesItsSpeed()
    {
        BlackHole hole = Hole(Vector3.zero);
        Rigidbody2D player = Player(new Vector3(-2f, 0.5f, 0f), new Vector2(4f, 0f));

        // Steps at most 50 frames and stops once the speed passes 5, which means the hole has
        // acted on the player moving at 4.
        for (int frame = 0; frame < 50 && player.linearVelocity.magnitude < 5f; frame++) EngineHost.Step();

        Vector2 toCentre = ((Vector2)hole.transform.position - (Vector2)player.transform.position).normalized;
        Assert.Equal(6f, player.linearVelocity.magnitude, 3);
        Assert.Equal(toCentre.x, player.linearVelocity.normalized.x, 3);
        Assert.Equal(toCentre.y, player.linearVelocity.normalized.y, 3);
        // The player sits 0.5 above the centre line, so a true aim at the centre has a clear
        // downward part that a plain speed-up along +x would lack.
        Assert.True(toCentre.y < -0.4f);
    }

    /// <summary>Moves a started rock into the hole with the random effect picked by the seed.</summary>
    private static Asteroid RockEntersHole(int effect, Asteroid.AsteroidSize size, Vector2 velocity)
    {
        Hole(Vector3.zero);
        Asteroid rock = Rock(size, new Vector3(0f, 3f, 0f));
        // The rock starts at (0, 3), away from the hole, and is stepped once so that Start sets
        // its zero drift before the test moves it in and gives it the wanted velocity.
        EngineHost.Step();
        rock.transform.position = Vector3.zero;
        rock.GetComponent<Rigidbody2D>().linearVelocity = velocity;
        int seed = 0;
        // Finds the first seed from 1 whose first Range(0, 15) draw equals the effect number, then
        // reseeds so that the hole's draw in the next step repeats that value.
        do UnityEngine.Random.InitState(++seed); while (UnityEngine.Random.Range(0, 15) != effect);
        UnityEngine.Random.InitState(seed);
        EngineHost.Step();
        return rock;
    }

    [Fact]
    public void DestroyAndHealEffectAddsOneHealthToThePlanet()
    {
        // The planet sits well below the hole with one health. Surviving a point of damage
        // afterwards shows it was healed to two.
        PlanetHealth planet = Planet(new Vector3(0f, -6f, 0f), 1);
        Asteroid rock = RockEntersHole(3, Asteroid.AsteroidSize.Huge, Vector2.zero);

        Assert.True(rock == null);
        planet.TakeDamage(1);
        EngineHost.Step();
        Assert.True(planet != null);
    }

    [Fact]
    public void ReverseEffectTurnsTheRockBack()
    {
        Asteroid rock = RockEntersHole(4, Asteroid.AsteroidSize.Medium, new Vector2(1f, 2f));

        Assert.Equal(new Vector2(-1f, -2f), rock.GetComponent<Rigidbody2D>().linearVelocity);
    }

    [Fact]
    public void SplitEffectLeavesTwoRocksOneSizeSmaller()
    {
        Asteroid rock = RockEntersHole(7, Asteroid.AsteroidSize.Large, Vector2.zero);

        Assert.True(rock == null);
        Asteroid[] pieces = Object.FindObjectsOfType<Asteroid>();
        Assert.Equal(2, pieces.Length);
        Assert.All(pieces, piece => Assert.Equal(Asteroid.AsteroidSize.Medium, piece.size));
    }

    [Fact]
    public void ShieldEffectOrbitsThePlanetForEightSecondsThenLetsGo()
    {
        PlanetHealth planet = Planet(new Vector3(0f, -6f, 0f), 5);
        Asteroid rock = RockEntersHole(10, Asteroid.AsteroidSize.Small, new Vector2(1f, 0f));
        Rigidbody2D body = rock.GetComponent<Rigidbody2D>();

        // After one second the rock holds 2 units from the planet, blue and kinematic. By 8.1 s it
        // is released and moves at speed 2.
        EngineHost.Run(1f);
        Assert.Equal(2f, Vector3.Distance(rock.transform.position, planet.transform.position), 3);
        Assert.Equal(Color.blue, rock.GetComponent<SpriteRenderer>().color);
        Assert.True(body.isKinematic);

        EngineHost.Run(7.1f);
        Assert.False(body.isKinematic);
        Assert.Equal(2f, body.linearVelocity.magnitude, 3);
    }

    [Fact]
    public void SlowEffectQuartersTheSpeedAndSpinForFourSeconds()
    {
        Asteroid rock = RockEntersHole(11, Asteroid.AsteroidSize.Small, new Vector2(2f, 0f));
        Rigidbody2D body = rock.GetComponent<Rigidbody2D>();

        // Slowed, a speed of 2 becomes 0.5. After 4.1 s the speed and spin are back to four times
        // the slowed values.
        Assert.Equal(0.5f, body.linearVelocity.x, 4);
        float slowSpin = body.angularVelocity;
        EngineHost.Run(4.1f);
        Assert.Equal(2f, body.linearVelocity.x, 4);
        Assert.Equal(slowSpin * 4f, body.angularVelocity, 3);
    }

    [Fact]
    public void GhostEffectLetsOthersPassForFiveSeconds()
    {
        Asteroid rock = RockEntersHole(12, Asteroid.AsteroidSize.Small, Vector2.zero);
        Collider2D collider = rock.GetComponent<Collider2D>();

        Assert.True(collider.isTrigger);
        EngineHost.Run(5.1f);
        Assert.False(collider.isTrigger);
    }

    [Fact]
    public void ExplosiveEffectDamagesEverythingWithinTwoUnitsAfterThreeSeconds()
    {
        PlanetHealth planet = Planet(new Vector3(-1.5f, 0f, 0f), 1);
        Asteroid neighbour = Rock(Asteroid.AsteroidSize.Small, new Vector3(1.5f, 0f, 0f));
        Asteroid farRock = Rock(Asteroid.AsteroidSize.Small, new Vector3(0f, -3f, 0f));
        Asteroid rock = RockEntersHole(14, Asteroid.AsteroidSize.Medium, Vector2.zero);

        // The planet and the neighbour are 1.5 units from the exploding rock at the origin and
        // should fall, while the rock 3 units away survives.
        EngineHost.Run(2.9f);
        Assert.True(neighbour != null && planet != null && rock != null);

        EngineHost.Run(0.2f);
        Assert.True(neighbour == null && planet == null && rock == null);
        Assert.True(farRock != null);
    }
}
