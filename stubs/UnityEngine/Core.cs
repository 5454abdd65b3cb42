// Stands in for the Unity engine: its values, time, input, resources, sound and the physics
// queries that the scripts make. No sound is played and no physics is simulated.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public float magnitude
        {
            get { return MathF.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return new Vector3(d * a.x, d * a.y, d * a.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return d * a;
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }

        public static Color red
        {
            get { return new Color(1f, 0f, 0f, 1f); }
        }

        public static Color black
        {
            get { return new Color(0f, 0f, 0f, 1f); }
        }

        public static Color clear
        {
            get { return new Color(0f, 0f, 0f, 0f); }
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Clamp(value, min, max);
        }

        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static float Pow(float f, float p)
        {
            return MathF.Pow(f, p);
        }

        public static int CeilToInt(float f)
        {
            return (int)MathF.Ceiling(f);
        }
    }

    public static class Time
    {
        /* Set by Engine.RunFrame to the length of the running frame. */
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            return axes.GetValueOrDefault(axisName);
        }

        /* The host's side: what the player's keys or stick give for that axis. */
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Resources
    {
        /* Loads Resources/<path>.<any extension> beside the running program; null when there is none. */
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, name + ".*").Length == 0)
            {
                return null;
            }
            return new AudioClip { name = name };
        }
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    /* Keeps what a script asks of it; no sound is made. */
    public class AudioSource : Component
    {
        public AudioClip clip;

        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            this.isPlaying = this.clip != null;
        }

        public void Stop()
        {
            this.isPlaying = false;
        }
    }

    public class Collider : Component
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /* Adds to the velocity a push away from the point that fades to zero at the radius; the
         * upwards modifier lowers the point the push comes from, which lifts the body. */
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 offset = this.transform.position - explosionPosition;
            float falloff = Mathf.Clamp01(1f - offset.magnitude / explosionRadius);
            Vector3 push = offset + new Vector3(0f, upwardsModifier, 0f);
            this.velocity += push * (explosionForce * falloff / push.magnitude);
        }
    }

    public static class Physics
    {
        /* The active colliders whose position lies within the radius. */
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject gameObject in GameObject.scene)
            {
                Collider collider = gameObject.GetComponent<Collider>();
                if (collider != null && gameObject.activeInHierarchy && (gameObject.transform.position - position).magnitude <= radius)
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }
    }
}
