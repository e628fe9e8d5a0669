// A plain stand-in for the Unity engine: the members the game's scripts call, doing their work in the
// plainest form. There is no renderer, animation or sound device; a sound prints one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 way = target - current;
            float length = way.magnitude;
            return length <= maxDistanceDelta ? target : current + way / length * maxDistanceDelta;
        }
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        /// <summary>
        /// Compares each part exactly, while Unity's Vector3 == treats vectors closer than about
        /// 1e-5 as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// A fixed 0.02 s times timeScale, where Unity measures the real frame time.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    /// <summary>What the host holds down: axes by name, and a mouse click for one frame.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool click;
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        /// <summary>
        /// Returns the raw value with no smoothing, unlike Unity's GetAxis.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        public static bool GetMouseButtonDown(int button) => button == 0 && click;
    }

    public class Object
    {
        public string name;

        /// <summary>Takes a GameObject out of the world at once: no more calls, no longer found.</summary>
        public static void Destroy(Object obj)
        {
            // Only GameObjects can be destroyed here, since a component throws on the cast, and
            // the object leaves the world at once, where Unity also takes components and destroys
            // at the end of the frame.
            var gameObject = (GameObject)obj;
            gameObject.activeSelf = false;
            Engine.Objects.Remove(gameObject);
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        internal bool kept, awoken, started;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        /// <summary>
        /// Only activeSelf exists, so a child of an inactive object still runs here, while Unity
        /// deactivates it with its parent.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            // As the editor's serializer does, every UnityEvent field starts as an empty event.
            foreach (var field in typeof(T).GetFields())
                if (field.FieldType == typeof(UnityEvent) && field.GetValue(component) == null)
                    field.SetValue(component, new UnityEvent());
            components.Add(component);
            return component;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag no object carries gives an empty array here, where Unity throws for a tag not
        /// defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.Objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>A child sits at its parent's position plus the parent's scale times its local position.</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Scaled(parent.localScale, localPosition, 1);
            set => localPosition = parent == null ? value : Scaled(parent.localScale, value - parent.position, -1);
        }

        static Vector3 Scaled(Vector3 scale, Vector3 v, int power) => new Vector3(
            v.x * MathF.Pow(scale.x, power), v.y * MathF.Pow(scale.y, power), v.z * MathF.Pow(scale.z, power));
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>A circle of the given radius around its object.</summary>
    public class Collider2D : Component
    {
        public float radius = .5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
        public Color color = new Color(1, 1, 1, 1);
    }

    /// <summary>Keeps what it is given; animation is not rebuilt.</summary>
    public class Animator : Component
    {
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly List<string> triggers = new List<string>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioClip : Object
    {
    }

    /// <summary>The sound device is a line printed for each sound that starts.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool playOnAwake;
        public bool isPlaying { get; private set; }
        public void Play() => PlayDelayed(0);
        public void Stop() => isPlaying = false;

        public void PlayDelayed(float delay)
        {
            isPlaying = true;
            Console.WriteLine(delay > 0 ? $"sound: {clip.name} in {delay} s" : $"sound: {clip.name}");
        }
    }
}
