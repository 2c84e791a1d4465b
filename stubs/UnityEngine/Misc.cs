// Stand-in for the Unity engine: time, input (the stand-in for the pad and keyboard), application,
// PlayerPrefs, resources, renderers, animator, audio, camera, scenes and Analytics (the stand-in for
// the Unity Analytics service). Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        // a frame is a fixed step of 1/60 s of game time
        public static float deltaTime => timeScale / 60f;
        public static float time => (float)Engine.now;
    }

    public enum KeyCode { B, K, M, N }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>(), nextAxes = axes;
        static HashSet<string> held = new HashSet<string>(), previous = held, nextHeld = held;

        public static Vector3 mousePosition => Vector3.zero;
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => held.Any(n => !previous.Contains(n));

        internal static void Set(IDictionary<string, float> axesNext, IEnumerable<string> heldNext)
        {
            nextAxes = new Dictionary<string, float>(axesNext);
            nextHeld = new HashSet<string>(heldNext);
        }

        internal static void NextFrame()
        {
            previous = held;
            held = nextHeld;
            axes = nextAxes;
        }

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        // a Down is true only in the first frame it is held
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !previous.Contains(buttonName);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    // Kept in a small file, so a value outlasts the run
    public static class PlayerPrefs
    {
        static Dictionary<string, string> Read() => File.Exists(EngineHost.prefsFile)
            ? File.ReadAllLines(EngineHost.prefsFile).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static float GetFloat(string key, float defaultValue) =>
            Read().TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetFloat(string key, float value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString(CultureInfo.InvariantCulture);
            File.WriteAllLines(EngineHost.prefsFile, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public static class Resources
    {
        // There is no art: a blank placeholder of that name (the scripts load only animator controllers)
        public static Object Load(string path) => new RuntimeAnimatorController { name = path };
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Color startColor = Color.white, endColor = Color.white;
        Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Material : Object
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Material trailMaterial;
    }

    public class AudioClip : Object
    {
        // a blank placeholder clip
        public float length => 0.5f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        double playedAt = double.MinValue;

        public void Play() => playedAt = Engine.now;
        public bool isPlaying => clip != null && Engine.now - playedAt < clip.length;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // orthographic: the viewport spans 2 * size high and 2 * size * aspect wide about the position
        public Vector3 ViewportToWorldPoint(Vector3 p) => transform.position + new Vector3(
            (p.x - 0.5f) * 2f * orthographicSize * aspect, (p.y - 0.5f) * 2f * orthographicSize, p.z);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // at the end of the frame the scene's objects go and the builder of that name builds the new one
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}

namespace UnityEngine.Analytics
{
    // Stand-in for the Unity Analytics service: each event is kept and printed
    public static class Analytics
    {
        public static readonly List<(string name, IDictionary<string, object> data)> sent = new List<(string, IDictionary<string, object>)>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            sent.Add((customEventName, eventData));
            Console.WriteLine("Analytics: " + customEventName + " {"
                + string.Join(", ", eventData.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}");
        }
    }
}
