// Stand-in for the Unity engine: the host's part, which Unity itself does. It holds the scene,
// runs its frames, gives the input axes their values and sets serialized fields as a loaded
// scene would. These are not Unity names.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static int frame;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();

        private class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float resumeTime;
        }

        /// <summary>Empties the scene and sets the clock and the axes back to zero.</summary>
        public static void Clear()
        {
            sceneObjects.Clear();
            destroyQueue.Clear();
            axes.Clear();
            coroutines.Clear();
            touching.Clear();
            frame = 0;
        }

        /// <summary>A game object kept out of the scene, so that only its copies run.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>Sets a field by name, private ones included, as loading a scene does.</summary>
        public static void SetField(object target, string fieldName, object value)
        {
            for (System.Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            throw new System.MissingFieldException(target.GetType().Name, fieldName);
        }

        public static void Run(float seconds)
        {
            int frames = (int)System.MathF.Round(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One frame: pending Starts, FixedUpdate, the physics step, Update, coroutines, then the destroyed objects leave.</summary>
        public static void Step()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started && b.enabled))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started && b.enabled)) Send(behaviour, "FixedUpdate");
            PhysicsStep();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started && b.enabled)) Send(behaviour, "Update");
            RunCoroutines();

            foreach (Object obj in destroyQueue) obj.destroyed = true;
            destroyQueue.Clear();
            sceneObjects.RemoveAll(go => go.destroyed);
            frame++;
        }

        internal static void Add(GameObject gameObject)
        {
            sceneObjects.Add(gameObject);
            foreach (Component component in gameObject.components.ToList()) Send(component, "Awake");
        }

        internal static IEnumerable<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>();

        private static List<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().ToList();

        /// <summary>Calls a message method by name, private ones included, if the component has it.</summary>
        internal static void Send(Component component, string message, object argument = null)
        {
            MethodInfo method = component is MonoBehaviour
                ? component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                : null;
            if (method == null) return;
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            if (Advance(coroutine)) coroutines.Add(coroutine);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner == null || !Advance(coroutine)) coroutines.Remove(coroutine);
            }
        }

        /// <summary>Runs the routine to its next yield once its wait is over; false when it has ended.</summary>
        private static bool Advance(Coroutine coroutine)
        {
            if (Time.time < coroutine.resumeTime) return true;
            if (!coroutine.routine.MoveNext()) return false;
            coroutine.resumeTime = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            return true;
        }

        /// <summary>Moves the bodies, then tells both sides of each contact that has just begun.</summary>
        private static void PhysicsStep()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.linearVelocity * Time.fixedDeltaTime);
                body.rotation += body.angularVelocity * Time.fixedDeltaTime;
            }

            List<Collider2D> colliders = Colliders().ToList();
            List<(Collider2D, Collider2D)> nowTouching = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    Vector2 between = (Vector2)a.transform.position - (Vector2)b.transform.position;
                    if (between.magnitude < a.WorldRadius + b.WorldRadius) nowTouching.Add((a, b));
                }
            }

            List<(Collider2D, Collider2D)> begun = nowTouching.Where(pair => !touching.Contains(pair)).ToList();
            touching = nowTouching;
            foreach ((Collider2D a, Collider2D b) in begun)
            {
                Touch(a, b);
                Touch(b, a);
            }
        }

        private static void Touch(Collider2D self, Collider2D other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            Vector2 normal = ((Vector2)self.transform.position - (Vector2)other.transform.position).normalized;
            Collision2D collision = new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } };
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (trigger) Send(behaviour, "OnTriggerEnter2D", other);
                else Send(behaviour, "OnCollisionEnter2D", collision);
            }
        }
    }
}
