// Stands in for the Unity engine: the running scene and its frame loop, one fixed step a frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(Object, float)> destroys = new List<(Object, float)>();
        internal static readonly List<(MonoBehaviour, string, float)> invokes = new List<(MonoBehaviour, string, float)>();
        static int frame;

        internal static IEnumerable<GameObject> Hierarchy(GameObject root) =>
            root.transform.children.SelectMany(c => Hierarchy(c.gameObject)).Prepend(root);

        internal static List<T> Components<T>() => scene.SelectMany(g => g.components.OfType<T>()).ToList();

        // Puts an object with its children into the running scene and wakes its scripts.
        public static void Load(GameObject root)
        {
            var objects = Hierarchy(root).ToList();
            scene.AddRange(objects);
            foreach (var behaviour in objects.SelectMany(g => g.GetComponents<MonoBehaviour>()))
                behaviour.Call("Awake");
        }

        // One frame: Start of new scripts, FixedUpdate, physics, Update, animators, due Invokes, due destroys.
        public static void Step()
        {
            Time.fixedTime = ++frame * Time.fixedDeltaTime;
            var behaviours = Components<MonoBehaviour>();
            // Start runs here for every new script, disabled ones included, unlike Unity, which
            // holds Start back until the script is enabled.
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.enabled))
                behaviour.Call("FixedUpdate");
            Physics.Simulate();
            foreach (var behaviour in behaviours.Where(b => b.enabled))
                behaviour.Call("Update");
            foreach (var animator in Components<Animator>())
                animator.Tick();
            foreach (var invoke in invokes.Where(i => i.Item3 <= Time.fixedTime + 0.001f).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.Item1)
                    invoke.Item1.Call(invoke.Item2);
            }
            foreach (var destroy in destroys.Where(d => d.Item2 <= Time.fixedTime + 0.001f).ToList())
            {
                destroys.Remove(destroy);
                // Only game objects are destroyed here: a component passed to Destroy gives null
                // and stays in place, unlike Unity, which removes that component.
                DestroyNow(destroy.Item1 as GameObject);
            }
            Input.buttonsDown.Clear();
        }

        public static void Run(float seconds)
        {
            for (var frames = (int)System.Math.Round(seconds / Time.fixedDeltaTime); frames > 0; frames--)
                Step();
        }

        // Destroys everything, so that the next scene loads into an empty one, and starts the clock again.
        public static void Clear()
        {
            foreach (var root in scene.ToList())
                DestroyNow(root);
            invokes.Clear();
            destroys.Clear();
            frame = 0;
            Time.fixedTime = 0;
        }

        internal static void Destroy(Object obj, float delay) => destroys.Add((obj, Time.fixedTime + delay));

        static void DestroyNow(GameObject root)
        {
            if (!root)
                return;
            foreach (var gameObject in Hierarchy(root).ToList())
            {
                scene.Remove(gameObject);
                gameObject.destroyed = true;
                // No OnDestroy message is sent here, unlike Unity.
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            root.transform.SetParent(null);
        }
    }
}
