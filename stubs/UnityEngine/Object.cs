// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): only what this game's scripts, the example and the tests call. Not Unity itself.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Only this conversion sees destruction: == is not overloaded, so a destroyed object still
        /// compares unequal to null, whereas in Unity it compares equal.
        /// </summary>
        public static implicit operator bool(Object value) => value != null && !value.destroyed;

        internal virtual Object Copy() => (Object)MemberwiseClone();

        // Clones the GameObject with its children and components; references to parts of the
        // original point at the clone's parts.
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
            // The clones are not woken here. Awake and OnEnable wait for the next frame, whereas
            // Unity calls them inside Instantiate for an active clone.
            Clone(root, null, map).name = root.name + "(Clone)";
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (System.Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(Members | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Object[] array)
                        {
                            value = array.Clone();
                            array = (Object[])value;
                            for (int i = 0; i < array.Length; i++) if (array[i] != null) array[i] = map.GetValueOrDefault(array[i], array[i]);
                        }
                        field.SetValue(component, value is Object target ? map.GetValueOrDefault(target, target) : value);
                    }
                }
            }
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform transform = (copy as GameObject)?.transform ?? ((Component)(Object)copy).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        private static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.SetParent(parent, false);
            foreach (Component component in original.components.Skip(1))
            {
                var clone = (Component)component.Copy();
                clone.gameObject = copy;
                map[component] = clone;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        public static void Destroy(Object target)
        {
            // Destruction takes effect at once, whereas Unity's Destroy waits until the end of the
            // current frame.
            if (target is GameObject gameObject)
            {
                gameObject.SetActive(false);
                gameObject.transform.SetParent(null);
                foreach (GameObject part in gameObject.Tree())
                {
                    part.destroyed = true;
                    Host.objects.Remove(part);
                }
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal List<GameObject> Tree() => transform.children.SelectMany(child => child.gameObject.Tree()).Prepend(this).ToList();

        public void SetActive(bool value)
        {
            var running = GetComponentsInChildren<Behaviour>().ToDictionary(item => item, item => item.isActiveAndEnabled);
            active = value;
            foreach (var item in running) Host.Changed(item.Key, item.Value);
            // A trigger turned off forgets what it touched: turned on again, it reports it anew.
            Host.touching.RemoveWhere(pair => !pair.Item1.gameObject.activeInHierarchy || !pair.Item2.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not called here as it is in Unity; it waits for the start of the next
            // frame.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Components on inactive GameObjects are included, whereas Unity's GetComponentsInChildren
        /// skips them unless includeInactive is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : class => Tree().SelectMany(part => part.components.OfType<T>()).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy && !destroyed;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool wasRunning = isActiveAndEnabled;
                isEnabled = value;
                Host.Changed(this, wasRunning);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Object Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Host.Run(this, routine);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Members).Invoke(this, null));

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int frame;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }
    }
}
