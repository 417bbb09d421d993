// Stand-in for the Unity engine: objects, game objects and their components.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        internal virtual bool IsDestroyed => destroyed;

        /// <summary>A destroyed object equals null, as the game's null checks expect.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.IsDestroyed;
            bool bNull = (object)b == null || b.IsDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies the object and each of its components into the scene. Start waits for the next frame.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)", false) { tag = original.tag };
            copy.components.Clear();
            foreach (Component component in original.components)
            {
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.zDegrees = 0f; // the identity, the only rotation passed
            EngineHost.Add(copy);
            return copy;
        }

        /// <summary>The object leaves the scene at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            EngineHost.destroyQueue.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.sceneObjects.Where(go => go != null).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A new object joins the scene, as in Unity.</summary>
        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene) EngineHost.sceneObjects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Adds a component; Awake runs at once if the object is in the scene.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (EngineHost.sceneObjects.Contains(this)) EngineHost.Send(component, "Awake");
            return component;
        }

        public static GameObject FindWithTag(string tag)
        {
            return EngineHost.sceneObjects.FirstOrDefault(go => go != null && go.CompareTag(tag));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal override bool IsDestroyed => destroyed || gameObject.destroyed;

        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }

        /// <summary>Runs the routine up to its first yield now, and the rest in later frames.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            EngineHost.StartCoroutine(this, routine);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        internal float zDegrees;

        /// <summary>Turns about z only: the scene is 2D.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            zDegrees += zAngle;
        }

        public Vector3 up => new Vector3(-Mathf.Sin(zDegrees * Mathf.Deg2Rad), Mathf.Cos(zDegrees * Mathf.Deg2Rad), 0f);
    }
}
