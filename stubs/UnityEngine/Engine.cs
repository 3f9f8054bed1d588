// A plain stand-in for the Unity engine (not the engine itself): the frame that the host runs, with its
// messages, triggers, coroutines, destroys and scene loads, and the time and keys the scripts read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The host's builder for each build index.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        /// <summary>Set by Application.Quit; the host ends its run.</summary>
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static int activeScene;
        internal static int? sceneToLoad;
        internal static KeyCode[] keys = new KeyCode[0];
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float wait;
            public int frame;
        }

        /// <summary>Runs one frame of deltaTime seconds in which the given keys go down.</summary>
        public static void Frame(float deltaTime, params KeyCode[] pressed)
        {
            frame++;
            Time.deltaTime = deltaTime;
            keys = pressed;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                // Checked again before each call, since one Start may hide another object.
                if (!behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            // Runs exactly once per frame here, with Time.deltaTime set to the frame's length.
            // Unity instead runs FixedUpdate on its own fixed step, zero or more times per frame.
            Broadcast("FixedUpdate");
            Triggers();
            Broadcast("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.frame == frame || !routines.Contains(r))
                    continue;
                r.wait -= deltaTime;
                // A small margin, since the frames' float lengths seldom add up to the wait exactly.
                if (r.wait <= 1e-4f)
                    Step(r);
            }
            foreach (GameObject o in doomed)
                o.destroyed = true;
            doomed.Clear();
            int? load = sceneToLoad;
            sceneToLoad = null;
            if (load != null)
                objects.ForEach(o => o.destroyed = true);
            objects.RemoveAll(Gone);
            routines.RemoveAll(r => Gone(r.owner.gameObject));
            if (load != null)
            {
                activeScene = load.Value;
                if (Scenes.TryGetValue(activeScene, out Action build))
                    build();
            }
        }

        private static bool Gone(GameObject o)
        {
            return o.destroyed || (o.transform.parent != null && Gone(o.transform.parent.gameObject));
        }

        private static bool Live(Behaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static MonoBehaviour[] Behaviours()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && Live(behaviour))
                    Send(behaviour, message);
            }
        }

        private static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, args);
        }

        private static void SendTrigger(string message, Collider2D to, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                // Disabled behaviours get no trigger message here, whereas Unity sends trigger
                // messages to disabled MonoBehaviours too.
                if (Live(behaviour))
                    Send(behaviour, message, other);
            }
        }

        private static void Triggers()
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    // Boxes overlap only strictly, so touching edges do not count. Unlike Unity,
                    // no Rigidbody2D is needed, and a disabled collider still counts, since only
                    // activeInHierarchy is checked.
                    if (Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2)
                        now.Add((a, b));
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (!touching.Contains((a, b)))
                {
                    SendTrigger("OnTriggerEnter2D", a, b);
                    SendTrigger("OnTriggerEnter2D", b, a);
                }
                SendTrigger("OnTriggerStay2D", a, b);
                SendTrigger("OnTriggerStay2D", b, a);
            }
            foreach ((Collider2D a, Collider2D b) in touching.Where(pair => !now.Contains(pair)).ToArray())
            {
                SendTrigger("OnTriggerExit2D", a, b);
                SendTrigger("OnTriggerExit2D", b, a);
            }
            touching = now;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, routine = routine };
            routines.Add(r);
            Step(r);
        }

        /// <summary>Runs the routine to its next yield; the wait counts from the next frame.</summary>
        private static void Step(Routine r)
        {
            r.frame = frame;
            if (r.routine.MoveNext())
                r.wait = (r.routine.Current as WaitForSeconds)?.seconds ?? 0;
            else
                routines.Remove(r);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        /// <summary>True all through the frame in which the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }
    }

    public enum KeyCode
    {
        Alpha0, E, Escape, L, O, Q, W
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>There is no browser: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("(opening " + url + ")");
        }

        public static void Quit()
        {
            Console.WriteLine("(quitting)");
            Engine.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }
    }
}
