// Stands in for the Unity engine: animators with a plain controller, audio that prints what it plays, renderers,
// PlayerPrefs kept in a file, button input, logging and the attributes that the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // A plain animator controller: an entry state and transitions on a trigger or after some seconds in a state,
    // each of which may send an animation event (a method name) to the animator's game object.
    public class RuntimeAnimatorController
    {
        internal readonly string entry;
        internal readonly List<(string from, string to, string trigger, float after, string animationEvent)> transitions =
            new List<(string, string, string, float, string)>();

        public RuntimeAnimatorController(string entry) => this.entry = entry;

        public RuntimeAnimatorController Add(string from, string to, string trigger, float after = 0f, string animationEvent = null)
        {
            transitions.Add((from, to, trigger, after, animationEvent));
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state) => this.state = state;

        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        static readonly List<string> names = new List<string>();

        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        string state;
        float entered;

        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>
        /// Gives the name's index in a list of the names seen so far, unlike Unity, which returns a
        /// hash of the string, so ids here depend on the order in which names are first used.
        /// </summary>
        public static int StringToHash(string name)
        {
            if (!names.Contains(name))
                names.Add(name);
            return names.IndexOf(name);
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => parameters[id] = true;
        public void SetBool(int id, bool value) => parameters[id] = value;
        public void SetInteger(int id, int value) => parameters[id] = value;
        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out var value) && (bool)value;
        public int GetInteger(string name) => parameters.TryGetValue(StringToHash(name), out var value) ? (int)value : 0;

        /// <summary>
        /// The layer index is ignored in this stub: one state serves every layer, unlike Unity,
        /// which reports each layer's own state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        internal void Tick()
        {
            var controller = runtimeAnimatorController;
            if (controller == null)
                return;
            if (state == null)
                (state, entered) = (controller.entry, Time.fixedTime);
            foreach (var t in controller.transitions.Where(t => t.from == state))
                if (t.trigger == null ? Time.fixedTime - entered >= t.after : GetBool(t.trigger))
                {
                    if (t.trigger != null)
                        parameters[StringToHash(t.trigger)] = false;
                    (state, entered) = (t.to, Time.fixedTime);
                    if (t.animationEvent != null)
                        gameObject.SendMessage(t.animationEvent);
                    return;
                }
        }
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("sound: " + clip.name);

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which stops the source's playback.
        /// </summary>
        public void Stop()
        {
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Rendering.ShadowCastingMode shadowCastingMode;
        public bool receiveShadows;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color fogColor;
    }

    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DuckHunt", "PlayerPrefs");
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, int>();
            if (File.Exists(path))
                File.Delete(path);
        }
    }

    public static class Input
    {
        internal static readonly HashSet<string> buttonsDown = new HashSet<string>();

        // Down during the next frame only.
        public static void Press(string buttonName) => buttonsDown.Add(buttonName);

        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine($"{Time.fixedTime,7:F2}  {message}");

        public static void LogWarning(object message) => Log("warning: " + message);

        // An editor gizmo: there is nothing to draw it on here.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored in this stub, unlike Unity, which adds a missing required
        /// component when the script is added.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public class WaitForSeconds
    {
        /// <summary>
        /// The seconds are ignored in this stub, unlike Unity, where a coroutine that yields this
        /// waits that long.
        /// </summary>
        public WaitForSeconds(float seconds)
        {
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
