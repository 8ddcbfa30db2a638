// A stand-in for the Unity engine's own part: it sends Awake, Start, FixedUpdate and the 2D trigger messages to the scripts.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // A script's private message hides UnitySingleton's public Awake of the same name.
        internal static void Send(Component c, string message, params object[] args) =>
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);

        private static bool Runs(MonoBehaviour b) => b.alive && b.gameObject.activeInHierarchy;

        public static void Step()
        {
            var scripts = GameObject.active.OfType<MonoBehaviour>().ToList();
            foreach (var b in scripts.Where(b => !b.started && Runs(b))) {
                b.started = true;
                Send(b, "Start");
            }
            if (Time.timeScale == 0f) return;
            foreach (var b in scripts.Where(Runs)) Send(b, "FixedUpdate");
            // The 2D trigger messages; the collider made later is reported first.
            var colliders = GameObject.active.OfType<Collider2D>().Reverse().ToList();
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    if (colliders[i].Overlaps(colliders[j])) now.Add((colliders[i], colliders[j]));
                }
            }
            foreach (var p in now.Except(touching)) Touch(p, "OnTriggerEnter2D");
            foreach (var p in touching.Except(now).Where(p => p.Item1.alive && p.Item2.alive)) Touch(p, "OnTriggerExit2D");
            touching = now;
        }

        private static List<(Collider2D, Collider2D)> touching = new();

        private static void Touch((Collider2D a, Collider2D b) p, string message)
        {
            foreach (var c in p.a.gameObject.components) Send(c, message, p.b);
            foreach (var c in p.b.gameObject.components) Send(c, message, p.a);
        }

        // Lets a test build a fresh scene.
        public static void Clear()
        {
            foreach (var g in GameObject.scene.ToList()) Object.Destroy(g);
            Time.timeScale = 1f;
        }
    }
}
