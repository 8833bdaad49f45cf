// Stand-in for the Unity player's own side: the frame loop, physics, the scenes and assets that the
// host registers, and the input it sets for the next frame. Not Unity itself.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static string pendingScene;
        private static bool pendingSingle;
        private static int frameCount;
        private static double clock;
        internal static Vector3 pointer;
        internal static bool pressed, released;

        public static Touch[] touches = new Touch[0];
        public static string ActiveScene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers what a scene file holds: a builder of its objects.</summary>
        public static void Scene(string name, System.Action builder) => scenes[name] = builder;

        /// <summary>Takes a GameObject out of the scene: it becomes an asset (a prefab).</summary>
        public static GameObject Asset(GameObject prefab)
        {
            prefab.Tree().ForEach(part => objects.Remove(part));
            return prefab;
        }

        /// <summary>Registers an asset under a Resources path, such as "Cars/Sedan".</summary>
        public static void Resource(string path, GameObject prefab) => resources[path] = Asset(prefab);

        /// <summary>Sets the pointer for the next frame; down and up last that frame only.</summary>
        public static void Pointer(Vector3 position, bool down = false, bool up = false)
        {
            pointer = position;
            pressed = down;
            released = up;
        }

        internal static void Load(string name, bool single)
        {
            pendingScene = name;
            pendingSingle = single;
        }

        /// <summary>Runs that many frames of that many seconds each.</summary>
        public static void Frames(int count, float seconds = 0.1f)
        {
            // FixedUpdate runs once per frame with the whole frame time as its step. Unity instead
            // runs FixedUpdate at its own fixed timestep, zero or more times per frame.
            for (int frame = 0; frame < count; frame++)
            {
                Time.deltaTime = seconds;
                Time.time = (float)(clock += seconds);
                frameCount++;
                StartPending();
                Send("FixedUpdate");
                Physics(seconds);
                Send("Update");
                foreach (Coroutine coroutine in coroutines.ToList())
                {
                    if (coroutine.owner != null && !coroutine.owner.gameObject.activeInHierarchy)
                    {
                        coroutines.Remove(coroutine);
                    }
                    else if (frameCount > coroutine.frame && clock >= coroutine.resumeAt - 1e-6)
                    {
                        Resume(coroutine);
                    }
                }
                pressed = released = false;
                if (pendingScene != null)
                {
                    string name = pendingScene;
                    pendingScene = null;
                    if (pendingSingle)
                    {
                        objects.Where(item => item.transform.parent == null && !item.kept).ToList().ForEach(Object.Destroy);
                    }
                    ActiveScene = name;
                    scenes[name]();
                }
            }
        }

        internal static List<T> Live<T>() where T : class
        {
            return objects.Where(item => item.activeInHierarchy).SelectMany(item => item.components.OfType<T>()).ToList();
        }

        // Awake (then OnEnable) for every newly active behaviour, then Start for the enabled ones,
        // until none is new.
        private static void StartPending()
        {
            List<MonoBehaviour> waking, starting;
            do
            {
                // Awake runs here, at the start of the next frame. Unity instead calls Awake
                // during Instantiate, AddComponent or the scene load itself.
                waking = Live<MonoBehaviour>().Where(item => !item.awoken).ToList();
                foreach (MonoBehaviour behaviour in waking)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                    if (behaviour.isActiveAndEnabled) Call(behaviour, "OnEnable");
                }
                starting = Live<MonoBehaviour>().Where(item => item.awoken && !item.started && item.isActiveAndEnabled).ToList();
                foreach (MonoBehaviour behaviour in starting)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            } while (waking.Count + starting.Count > 0);
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled) Call(behaviour, message);
            }
        }

        private static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            var method = behaviour.GetType().GetMethod(message, Object.Members);
            if (method?.GetParameters().Length == arguments.Length) method.Invoke(behaviour, arguments);
        }

        internal static void Changed(Behaviour behaviour, bool wasRunning)
        {
            if (behaviour is MonoBehaviour mono && mono.awoken && wasRunning != mono.isActiveAndEnabled)
            {
                Call(mono, wasRunning ? "OnDisable" : "OnEnable");
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        private static void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.resumeAt = clock + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
            coroutine.frame = frameCount;
        }

        // Bodies move by their velocity and forces; a trigger's scripts get OnTriggerEnter/Exit when
        // another collider's box starts or stops overlapping its box.
        private static void Physics(float seconds)
        {
            Live<Rigidbody>().ForEach(body => body.Step(seconds));
            List<Collider> colliders = Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            // Trigger messages need no Rigidbody and go only to the trigger's own scripts. Unity
            // needs a Rigidbody on one of the pair and also sends the message to the other
            // collider's object.
            foreach (Collider trigger in colliders.Where(item => item.isTrigger))
            {
                foreach (Collider other in colliders.Where(item => item != trigger && Overlap(trigger, item)))
                {
                    now.Add((trigger, other));
                    if (!touching.Contains((trigger, other))) Notify("OnTriggerEnter", trigger, other);
                }
            }
            foreach (var (trigger, other) in touching.Except(now).Where(pair => colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2)))
            {
                Notify("OnTriggerExit", trigger, other);
            }
            touching = now;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            // The boxes are axis-aligned and ignore rotation, whereas Unity tests the actual
            // collider shapes.
            Vector3 distance = a.transform.position - b.transform.position, reach = (a.size + b.size) * 0.5f;
            return System.Math.Abs(distance.x) < reach.x && System.Math.Abs(distance.y) < reach.y && System.Math.Abs(distance.z) < reach.z;
        }

        private static void Notify(string message, Collider trigger, Collider other)
        {
            trigger.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Call(behaviour, message, other));
        }
    }
}
