// Stand-in for the Unity engine: time, input, the console log, the camera and the pieces with no
// device behind them (sprites, sound, particles), which only keep their state.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => EngineHost.frame * fixedDeltaTime;
        public static float deltaTime => fixedDeltaTime;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Input
    {
        /// <summary>The value the host gave the axis, 0 if none.</summary>
        public static float GetAxis(string axisName) => EngineHost.axes.TryGetValue(axisName, out float value) ? value : 0f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>An orthographic camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        /// <summary>The enabled camera on the object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject cameraObject = GameObject.FindWithTag("MainCamera");
                Camera camera = cameraObject?.GetComponent<Camera>();
                return camera != null && camera.enabled ? camera : null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (viewport.x - 0.5f) * 2f * orthographicSize * aspect,
                               p.y + (viewport.y - 0.5f) * 2f * orthographicSize,
                               p.z + viewport.z);
        }
    }

    /// <summary>A blank placeholder image, 1 x 1 unit.</summary>
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>The box around the turned and scaled sprite; empty without a sprite.</summary>
        public Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds { center = transform.position };
                float halfWidth = 0.5f * Mathf.Abs(transform.localScale.x);
                float halfHeight = 0.5f * Mathf.Abs(transform.localScale.y);
                float cos = Mathf.Abs(Mathf.Cos(transform.zDegrees * Mathf.Deg2Rad));
                float sin = Mathf.Abs(Mathf.Sin(transform.zDegrees * Mathf.Deg2Rad));
                return new Bounds
                {
                    center = transform.position,
                    extents = new Vector3(halfWidth * cos + halfHeight * sin, halfWidth * sin + halfHeight * cos, 0f)
                };
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>There is no sound device here, so nothing plays.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }

    /// <summary>There is no renderer here, so Play and Stop show nothing.</summary>
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
