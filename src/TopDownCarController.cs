using UnityEngine;

/// <summary>
/// Drives the player's car from the input that CarInputHandler sends every frame: x steers and y
/// is the throttle.
/// </summary>
public class TopDownCarController : MonoBehaviour
{
    [Header("Настройки машины")]
    [SerializeField] private float accelerationFactor = 20f;
    [SerializeField] private float turnFactor = 3.5f;
    [SerializeField] private float maxSpeed = 8f;

    private float steeringInput;
    private float accelerationInput;
    private Rigidbody2D carRigidbody;

    void Awake()
    {
        carRigidbody = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        ApplyEngineForce();
        ApplySteering();
    }

    void ApplyEngineForce()
    {
        float speedBefore = carRigidbody.linearVelocity.magnitude;
        carRigidbody.AddForce(transform.up * accelerationInput * accelerationFactor);

        // The engine does not push the car past maxSpeed. A faster bounce or black hole fling
        // keeps its speed, and the throttle only turns it.
        float speedLimit = speedBefore > maxSpeed ? speedBefore : maxSpeed;
        if (carRigidbody.linearVelocity.magnitude > speedLimit)
        {
            carRigidbody.linearVelocity = carRigidbody.linearVelocity.normalized * speedLimit;
        }
    }

    void ApplySteering()
    {
        // Degrees per physics step. A positive x turns clockwise, which lowers the angle.
        carRigidbody.rotation -= steeringInput * turnFactor;
    }

    public void SetInputVector(Vector2 inputVector)
    {
        steeringInput = inputVector.x;
        accelerationInput = inputVector.y;
    }
}
