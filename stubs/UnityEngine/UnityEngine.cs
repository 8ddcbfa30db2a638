// A stand-in for the Unity engine: only the members that src/Scripts calls, in plain C#.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool alive => true;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a?.alive == true ? ReferenceEquals(a, b) : b?.alive != true;

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.Attach(parent);
            copy.transform.angle = original.transform.angle;
            // Public fields are copied, as Unity copies what it serializes; private ones start fresh.
            foreach (var c in original.components) {
                // The copy's component gets Awake inside AddComponent, before the original's
                // public fields are copied in; Unity runs Awake on an instantiated copy after its
                // serialized values are set.
                var n = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
                foreach (var f in c.GetType().GetFields()) f.SetValue(n, f.GetValue(c));
            }
            foreach (var child in original.transform.children) Instantiate(child.gameObject, copy.transform);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destroys at once and only GameObjects, while Unity destroys at the end of the
            // current frame and also removes a component passed to it.
            if (obj is not GameObject g) return;
            foreach (var child in g.transform.children.ToList()) Destroy(child.gameObject);
            g.transform.Attach(null);
            GameObject.scene.Remove(g);
        }

        /// <summary>
        /// Does nothing here; in Unity it keeps the object when a new scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
        }

        public static Object FindObjectOfType(Type type) => GameObject.active.FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new();

        internal readonly List<Component> components = new();

        internal static IEnumerable<Component> active => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components);

        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(RectTransform));
            scene.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        internal bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);

        internal override bool alive => scene.Contains(this);

        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // Awake is sent even when the object or one of its parents is inactive, so the prefabs
            // are awoken at once; Unity waits until the object is first active.
            Engine.Send(c, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name => gameObject.name;

        public string tag => gameObject.tag;

        internal override bool alive => gameObject.alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    // In 2D: a rotation about z only, in degrees.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new();

        internal float angle;

        private Transform up;

        public Vector3 localPosition;

        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent {
            get => up;
            set { var p = position; Attach(value); position = p; }
        }

        public Vector3 position {
            get => up?.ToWorld(localPosition) ?? localPosition;
            set => localPosition = up?.ToLocal(value) ?? value;
        }

        internal Vector3 lossyScale => up == null ? localScale : Scale(localScale, up.lossyScale);

        internal void Attach(Transform p)
        {
            up?.children.Remove(this);
            up = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];

        public void Rotate(Vector3 eulers) => angle += eulers.z;

        // The scripts translate only objects that are not rotated.
        public void Translate(Vector3 translation) => position += translation;

        private Vector3 ToWorld(Vector3 p)
        {
            var q = localPosition + Turn(Scale(p, localScale), angle);
            return up?.ToWorld(q) ?? q;
        }

        private Vector3 ToLocal(Vector3 w)
        {
            var q = Turn((up?.ToLocal(w) ?? w) + localPosition * -1f, -angle);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        private static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        private static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    public class RectTransform : Transform
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    // A box trigger: size in local units, scaled by the object's world scale, centred on its position.
    public class Collider2D : Component
    {
        public Vector3 size;

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position, s = transform.lossyScale, t = other.transform.lossyScale;
            return Math.Abs(a.x - b.x) * 2 < size.x * s.x + other.size.x * t.x && Math.Abs(a.y - b.y) * 2 < size.y * s.y + other.size.y * t.y;
        }
    }

    // Nothing is drawn here, so there is nothing to animate.
    public class Animator : Component
    {
        public void SetBool(string name, bool value)
        {
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed values: deltaTime stays 0.02 even when timeScale is 0, whereas Unity's deltaTime
        /// varies by frame and is scaled by timeScale.
        /// </summary>
        public static float fixedDeltaTime = 0.02f, deltaTime = 0.02f, timeScale = 1f;
    }

    public static class Random
    {
        private static readonly System.Random random = new();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Kept as key=value lines in a small file.
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

        private static Dictionary<string, int> Load() =>
            File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();

        public static int GetInt(string key) => Load().GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            var all = Load();
            all[key] = value;
            File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting; Unity also ends the player, whereas here the program goes on until
        /// Main sees the flag.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
