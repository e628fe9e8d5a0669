// A plain stand-in for the Unity engine's player loop: it runs the scripts' messages, coroutines and
// trigger contacts, one frame a call. The scripts' methods are private, so they are found by name.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1 / 50f;
        public static readonly List<GameObject> Objects = new List<GameObject>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static float gameTime;

        /// <summary>Starts play: an empty world with time running, then scene 0.</summary>
        public static void Play()
        {
            Objects.Clear();
            routines.Clear();
            touching.Clear();
            Input.axes.Clear();
            Time.timeScale = 1;
            SceneManager.LoadScene(0);
            Frame();
        }

        public static void Frame()
        {
            gameTime += Time.deltaTime;
            WakeAndStart();
            if (Time.timeScale > 0)
                Physics();
            foreach (var o in Running())
                Send(o, "Update");
            foreach (var routine in routines.ToArray())
            {
                if (!routine.owner.gameObject.activeSelf)
                    routines.Remove(routine);
                else if (routines.Contains(routine) && gameTime >= routine.resumeAt && !Advance(routine))
                    routines.Remove(routine);
            }
            Input.click = false;
            if (SceneManager.LoadPending())
                WakeAndStart();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
                routines.Add(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

        static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            // Every yield must be a WaitForSeconds: a yield return null, which Unity treats as
            // waiting one frame, throws InvalidCastException here.
            routine.resumeAt = gameTime + ((WaitForSeconds)routine.body.Current).seconds;
            return true;
        }

        /// <summary>Awake once when an object is first active, then Start once before its first Update.</summary>
        static void WakeAndStart()
        {
            foreach (var o in Objects.ToArray())
            {
                if (!o.activeSelf || o.awoken)
                    continue;
                o.awoken = true;
                Send(o, "Awake");
                foreach (var source in o.components.OfType<AudioSource>())
                    if (source.playOnAwake && o.activeSelf)
                        source.Play();
            }
            foreach (var o in Objects.ToArray())
            {
                if (o.activeSelf && o.awoken && !o.started)
                {
                    o.started = true;
                    Send(o, "Start");
                }
            }
        }

        static GameObject[] Running() => Objects.Where(o => o.activeSelf && o.started).ToArray();

        static void Physics()
        {
            foreach (var o in Running())
                Send(o, "FixedUpdate");
            foreach (var body in Running().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);

            var colliders = Running().SelectMany(o => o.components.OfType<Collider2D>()).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Unlike Unity, contacts are overlaps of circles with unscaled radius between any two
            // running colliders, needing no Rigidbody2D, and only OnTriggerEnter2D is sent, never
            // Stay or Exit.
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                    if (Vector2.Distance(colliders[i].transform.position, colliders[j].transform.position) < colliders[i].radius + colliders[j].radius)
                        now.Add((colliders[i], colliders[j]));
            var entries = now.Except(touching).ToArray();
            touching = now;
            foreach (var (a, b) in entries)
            {
                Send(a.gameObject, "OnTriggerEnter2D", b);
                Send(b.gameObject, "OnTriggerEnter2D", a);
            }
        }

        static void Send(GameObject o, string message, params object[] args)
        {
            // There is no enabled flag, so Update and Start reach every behaviour on an active
            // object, where Unity skips disabled ones.
            foreach (var behaviour in o.components.OfType<MonoBehaviour>().ToArray())
                if (o.activeSelf)
                    behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
