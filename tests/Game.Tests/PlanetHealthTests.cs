/*
 * Checks that negative damage heals a planet and that the planet is destroyed at zero health.
 */
using UnityEngine;
using Xunit;

public class PlanetHealthTests : SceneTest
{
    [Fact]
    public void NegativeDamageHealsAndThePlanetIsDestroyedAtZero()
    {
        PlanetHealth planet = Planet(Vector3.zero, 2);
        EngineHost.Step();

        // Healing from 2 gives 3, so the heal is not capped at the maximum. Two damage then leaves
        // 1, and the last point reaches 0.
        planet.TakeDamage(-1);
        planet.TakeDamage(2);
        EngineHost.Step();
        Assert.True(planet != null);

        planet.TakeDamage(1);
        EngineHost.Step();
        Assert.True(planet == null);
    }
}
