// Stand-in for Unity's built-in components: plain 2D physics bodies and colliders (no collision
// response and no contact detection: the host delivers contacts), sound, sprites, animator
// parameters, particle settings and the camera. Nothing is rendered or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public bool isKinematic;
        public bool simulated = true;

        /// <summary>A force applied over one fixed step of 0.02 s.</summary>
        public void AddForce(Vector2 force) => velocity += force * 0.02f;
    }

    public class Collider2D : Behaviour
    {
        public bool usedByEffector;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>The nearest enabled box collider on the mask's layers that the ray meets.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                var scale = box.transform.lossyScale;
                var center = (Vector2)box.transform.position + new Vector2(box.offset.x * scale.x, box.offset.y * scale.y);
                var half = new Vector2(Mathf.Abs(box.size.x * scale.x) / 2, Mathf.Abs(box.size.y * scale.y) / 2);
                if (Enter(origin, direction, center, half, out float t) && t <= distance && t < nearest)
                {
                    nearest = t;
                    hit.collider = box;
                }
            }
            return hit;
        }

        static bool Enter(Vector2 o, Vector2 d, Vector2 c, Vector2 half, out float t)
        {
            float length = d.magnitude;
            d = length == 0 ? d : d * (1 / length);
            float tMin = 0, tMax = float.MaxValue;
            t = 0;
            if (!Slab(o.x, d.x, c.x - half.x, c.x + half.x, ref tMin, ref tMax)) return false;
            if (!Slab(o.y, d.y, c.y - half.y, c.y + half.y, ref tMin, ref tMax)) return false;
            t = tMin;
            return true;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (d == 0) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tMin = System.Math.Max(tMin, t1);
            tMax = System.Math.Min(tMax, t2);
            return tMin <= tMax;
        }
    }

    public struct LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Enemies", "Destructibles", "Inactive", "OtherPlatforms", "Player" };
        public int value;
        public static int NameToLayer(string layerName) => System.Array.IndexOf(layers, layerName);
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public int timesPlayed { get; private set; }
        bool paused;

        public void Play() { isPlaying = true; paused = false; timesPlayed++; }
        public void Stop() { isPlaying = false; paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    /// <summary>A blank placeholder for the game's art.</summary>
    public class Sprite : Object
    {
        public Sprite(string name = "Sprite") { this.name = name; }
    }

    /// <summary>Keeps each parameter's last value and the triggers set; plays no animation.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
    }

    public class ParticleSystem : Component
    {
        public float startSpeed;
        public Burst[] bursts = new Burst[0];

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve startSpeed { set => system.startSpeed = value.constant; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public void SetBursts(Burst[] bursts) => system.bursts = bursts.ToArray();
        }

        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constant = constant };
        }

        public struct Burst
        {
            public float time;
            public short minCount, maxCount;
            public int cycleCount;
            public float repeatInterval;

            public Burst(float time, short minCount, short maxCount, int cycleCount, float repeatInterval)
            {
                this.time = time; this.minCount = minCount; this.maxCount = maxCount;
                this.cycleCount = cycleCount; this.repeatInterval = repeatInterval;
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;
        /// <summary>Half the width and half the height of the orthographic view.</summary>
        internal Vector2 halfView => new Vector2(orthographicSize * aspect, orthographicSize);
        /// <summary>
        /// Returns any camera found, unlike Unity, which returns the enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }
}
