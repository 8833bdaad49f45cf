// Stand-in for Unity's components and services (Rigidbody, Collider, Camera, Canvas, Renderer,
// Input, Time, PlayerPrefs, Resources, SceneManager...): only what this game's scripts, the example
// and the tests call, run by the Host's frame loop. Not Unity itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        private Vector3 force;

        public void AddForce(Vector3 value) => force += value;

        internal void Step(float seconds)
        {
            velocity += force * (seconds / mass);
            force = Vector3.zero;
            transform.position += velocity * seconds;
        }
    }

    /// <summary>A box collider: a box of this size around the transform's position.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class RectTransform : Component
    {
        public Rect rect;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        private Material own;

        public Material material => own ?? (own = new Material());

        // Each clone gets a material of its own.
        internal override Object Copy()
        {
            var copy = (Renderer)base.Copy();
            copy.own = null;
            return copy;
        }
    }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Host.pointer;
        public static int touchCount => Host.touches.Length;
        public static bool GetMouseButtonDown(int button) => Host.pressed;
        public static bool GetMouseButtonUp(int button) => Host.released;
        public static Touch GetTouch(int index) => Host.touches[index];
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup => time;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        // The player's log, kept apart from what the game shows.
        public static void Log(object message) => System.Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Host.QuitRequested = true;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class SpaceAttribute : System.Attribute { }

    public sealed class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>The device's storage, kept for the process.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => (int)values.GetValueOrDefault(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => (string)values.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class QualitySettings
    {
        private static int level;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    /// <summary>The prefabs the host registered under Resources paths.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Host.resources.GetValueOrDefault(path) as T;

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Host.resources.Where(item => item.Key.StartsWith(path + "/")).Select(item => item.Value).OfType<T>().ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>Loads a scene the host registered by name, at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Host.Load(sceneName, mode == LoadSceneMode.Single);

        public static void LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadScene(sceneName, mode);
    }
}
