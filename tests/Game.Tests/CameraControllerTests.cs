/*
 * Checks that the camera closes a tenth of the gap to its target each step. Heading from the
 * origin toward (10, 0, -10), the first step reaches x 1 and z -1, and after 5 s the camera sits
 * on that point.
 */
using UnityEngine;
using Xunit;

public class CameraControllerTests : SceneTest
{
    [Fact]
    public void CameraClosesATenthOfTheGapEachStepAndSettlesOnTheTarget()
    {
        GameObject target = new GameObject("Player");
        target.transform.position = new Vector3(10f, 0f, 0f);
        CameraController controller = new GameObject("Main Camera").AddComponent<CameraController>();
        controller.target = target.transform;

        EngineHost.Step();
        Assert.Equal(1f, controller.transform.position.x, 4);
        Assert.Equal(-1f, controller.transform.position.z, 4);

        EngineHost.Run(5f);
        Assert.Equal(10f, controller.transform.position.x, 3);
        Assert.Equal(-10f, controller.transform.position.z, 3);
    }
}
