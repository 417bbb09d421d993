// Stand-in for the Unity engine: bodies and circle colliders. The frame loop moves the bodies and
// reports contacts; there is no solver, so nothing is pushed apart or bounced.
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        /// <summary>Degrees per second.</summary>
        public float angularVelocity;
        public bool isKinematic;

        public float rotation
        {
            get => transform.zDegrees;
            set => transform.zDegrees = value;
        }

        /// <summary>A push over one physics step on a mass of 1.</summary>
        public void AddForce(Vector2 force)
        {
            linearVelocity += force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual float WorldRadius => 0f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float WorldRadius =>
            radius * System.Math.Max(Mathf.Abs(transform.localScale.x), Mathf.Abs(transform.localScale.y));
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return EngineHost.Colliders()
                .Where(c => ((Vector2)c.transform.position - point).magnitude < radius + c.WorldRadius)
                .ToArray();
        }
    }
}
