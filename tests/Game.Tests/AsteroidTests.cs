/*
 * Checks how an Asteroid takes its look and motion from its size when it starts, wraps across the
 * camera view, and loses health to the player, the planet or direct damage. Private fields are set
 * with EngineHost.SetField before the first step so that Start reads them, and a destroyed rock
 * only compares equal to null after a later step.
 */
using UnityEngine;
using Xunit;

public class AsteroidTests : SceneTest
{
    [Fact]
    public void StartTakesSpriteScaleDriftAndSpinFromTheSize()
    {
        Sprite hugeSprite = new Sprite();
        Asteroid huge = Rock(Asteroid.AsteroidSize.Huge, Vector3.zero);
        EngineHost.SetField(huge, "hugeSprites", new[] { hugeSprite });
        EngineHost.SetField(huge, "scaleMultiplier", 2f);
        EngineHost.SetField(huge, "minSpeed", 2f);
        EngineHost.SetField(huge, "maxSpeed", 3f);
        // Rock gives this small rock a sprite, and clearing it here exercises the path with no
        // sprite while the rock keeps the default scale multiplier.
        Asteroid bare = Rock(Asteroid.AsteroidSize.Small, new Vector3(5f, 0f, 0f));
        bare.GetComponent<SpriteRenderer>().sprite = null;

        EngineHost.Step();

        Assert.Same(hugeSprite, huge.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(3.6f, huge.transform.localScale.x, 4);
        Rigidbody2D body = huge.GetComponent<Rigidbody2D>();
        Assert.InRange(body.linearVelocity.magnitude, 2f, 3f);
        Assert.InRange(body.angularVelocity, -50f, 50f);
        // Without any sprite the rock is drawn grey.
        Assert.Equal(0.5f, bare.transform.localScale.x, 4);
        Assert.Equal(Color.gray, bare.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void RockFullyPastAnEdgeComesBackAtTheOppositeOne()
    {
        MainCamera();
        // The view runs from -5 to 5. At x 5.5 this rock is past the right edge, so it should land
        // just past the left edge, between -5.36 and -5.25, with y unchanged. The rock at 5.1
        // still overlaps the view and stays put.
        Asteroid pastRight = Rock(Asteroid.AsteroidSize.Small, new Vector3(5.5f, 1f, 0f));
        Asteroid pastBottom = Rock(Asteroid.AsteroidSize.Small, new Vector3(-1f, -5.5f, 0f));
        Asteroid partlyInView = Rock(Asteroid.AsteroidSize.Small, new Vector3(5.1f, 0f, 0f));

        EngineHost.Step();

        Assert.InRange(pastRight.transform.position.x, -5.36f, -5.25f);
        Assert.Equal(1f, pastRight.transform.position.y);
        Assert.InRange(pastBottom.transform.position.y, 5.25f, 5.36f);
        Assert.Equal(5.1f, partlyInView.transform.position.x);
    }

    [Fact]
    public void RockHitByThePlayerLosesOneHealthAndBouncesItAtFourFifthsSpeed()
    {
        Asteroid rock = Rock(Asteroid.AsteroidSize.Medium, new Vector3(0f, 1.2f, 0f));
        Rigidbody2D player = Player(Vector3.zero, new Vector2(0f, 5f));

        // Moving up at 5 units a second from 1.2 below the rock, the player reaches it within 0.2
        // s. The bounce reverses the player and keeps 0.8 of its speed, so 5 becomes -4.
        EngineHost.Run(0.2f);

        Assert.Equal(0f, player.linearVelocity.x, 3);
        Assert.Equal(-4f, player.linearVelocity.y, 3);
        Assert.True(rock != null);
        // One more point destroys the medium rock, which shows the hit left it with a single
        // point.
        rock.TakeDamage(1);
        EngineHost.Step();
        Assert.True(rock == null);
    }

    [Fact]
    public void RockHittingThePlanetCostsItOneHealthAndIsDestroyed()
    {
        PlanetHealth planet = Planet(Vector3.zero, 2);
        Asteroid huge = Rock(Asteroid.AsteroidSize.Huge, new Vector3(1.2f, 0f, 0f));

        EngineHost.Step();

        Assert.True(huge == null);
        Assert.True(planet != null);
        planet.TakeDamage(1);
        EngineHost.Step();
        Assert.True(planet == null);
    }

    [Fact]
    public void DamageDestroysTheRockOnceItsHealthReachesZero()
    {
        Asteroid large = Rock(Asteroid.AsteroidSize.Large, Vector3.zero);
        // Stepping first lets Start give the large rock its health. Two points leave it alive and
        // a third destroys it.
        EngineHost.Step();

        large.TakeDamage(2);
        EngineHost.Step();
        Assert.True(large != null);

        large.TakeDamage(1);
        EngineHost.Step();
        Assert.True(large == null);
    }
}
