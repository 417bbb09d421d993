using UnityEngine;
using Xunit;

public class CarTests : SceneTest
{
    [Fact]
    public void AxesDriveTheCarUntilOnScreenInputTakesOver()
    {
        Rigidbody2D car = Player(Vector3.zero, Vector2.zero);
        car.gameObject.AddComponent<TopDownCarController>();
        CarInputHandler input = car.gameObject.AddComponent<CarInputHandler>();

        EngineHost.SetAxis("Vertical", 1f);
        EngineHost.Run(1f);
        Assert.Equal(0f, car.transform.position.x, 4);
        Assert.True(car.transform.position.y > 1f);

        // The throttle stops adding speed at the top speed.
        EngineHost.Run(5f);
        Assert.Equal(8f, car.linearVelocity.magnitude, 3);

        // Steering right turns the car clockwise, so its facing leans to +x.
        EngineHost.SetAxis("Horizontal", 1f);
        EngineHost.Step();
        EngineHost.Step();
        Assert.True(car.transform.up.x > 0f);

        input.isUIInput = true;
        input.SetInput(new Vector2(-1f, 0f));
        EngineHost.Run(0.5f);
        Assert.True(car.transform.up.x < 0f);
    }
}
