// A stand-in for the Unity engine's own part: it sends Awake, Start and FixedUpdate to the scripts.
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

        // One fixed step of the scene.
        public static void Step()
        {
            var scripts = GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(Runs).ToList();
            foreach (var b in scripts.Where(b => !b.started && Runs(b))) {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in scripts.Where(Runs)) Send(b, "FixedUpdate");
        }

        // Drops the whole scene, so that a test can build a fresh one.
        public static void Clear()
        {
            foreach (var g in GameObject.scene.ToList()) Object.Destroy(g);
            Time.timeScale = 1f;
        }
    }
}
