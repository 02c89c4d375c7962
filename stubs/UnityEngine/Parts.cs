// A stand-in for the Unity engine: input, time, animation, sound, lines, camera, saved settings and
// the application. No rendering: animation clips and sound are only timed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Space = 32, A = 97, D = 100, E = 101, F = 102, P = 112, R = 114, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftShift = 304, LeftControl = 306,
        Mouse0 = 323, Mouse1 = 324
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        internal static Vector3 mouseMove;

        /// <summary>Where the pointer is; the host sets it.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>
        /// Horizontal and Vertical jump straight to -1, 0 or 1, as GetAxisRaw would, whereas
        /// Unity's default axes ramp toward those values over time.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Held(KeyCode.D, KeyCode.RightArrow) - Held(KeyCode.A, KeyCode.LeftArrow),
            "Vertical" => Held(KeyCode.W, KeyCode.UpArrow) - Held(KeyCode.S, KeyCode.DownArrow),
            "Mouse X" => mouseMove.x,
            "Mouse Y" => mouseMove.y,
            _ => throw new ArgumentException("Input Axis " + axisName + " is not set up"),
        };

        static float Held(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        /// <summary>The state a played state hands back to; the host may set another.</summary>
        public string entryState = "Idle";
        [NonSerialized] string state;
        [NonSerialized] float normalizedTime;

        /// <summary>The parameters the scripts set, kept for the host to read.</summary>
        [NonSerialized] public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void Play(string stateName)
        {
            state = stateName;
            normalizedTime = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { state = state ?? entryState, normalizedTime = normalizedTime };

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        /// <summary>
        /// A trigger stays true here and no parameter drives any state change, whereas Unity clears
        /// a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;

        internal override void Tick(float dt)
        {
            if (!enabled)
            {
                return;
            }
            // Every state counts as one second long, since normalizedTime grows by dt itself, so a
            // played state falls back to entryState after 1 s, whereas Unity scales by the clip's
            // length and follows the controller's transitions.
            normalizedTime += dt;
            if (normalizedTime >= 1 && state != null && state != entryState)
            {
                state = entryState;
                normalizedTime = 0;
            }
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; the host sets it.</summary>
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        [NonSerialized] float left;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            left = clip ? clip.length : 0;
            isPlaying = left > 0;
        }

        public void Stop() => isPlaying = false;

        internal override void Tick(float dt)
        {
            // Time left runs down by dt whatever the pitch, whereas in Unity a pitch above 1
            // finishes a clip sooner.
            if (isPlaying && (left -= dt) <= 0)
            {
                left = clip ? clip.length : 0;
                isPlaying = loop && left > 0;
            }
        }
    }

    public class LineRenderer : Component
    {
        public float startWidth, endWidth;
        public Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPositions(Vector3[] points) => Array.Copy(points, positions, Math.Min(points.Length, positions.Length));
    }

    public class TrailRenderer : Component { }

    public class Sprite : Object { }

    public class Camera : Behaviour
    {
        public static Camera main => Host.Found<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, whereas Unity keeps PlayerPrefs on disk
        /// between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json writes public fields and properties and skips private ones, so a
        /// private [SerializeField] field is lost and a public [NonSerialized] one is written,
        /// unlike Unity's JsonUtility.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new Vector3Json() } };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(options) { WriteIndented = true };

        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);

        public static T FromJson<T>(string json) => string.IsNullOrWhiteSpace(json) ? default : JsonSerializer.Deserialize<T>(json, options);

        // A Vector3 is saved as its x, y and z.
        class Vector3Json : JsonConverter<Vector3>
        {
            public override Vector3 Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions o)
            {
                JsonElement e = JsonDocument.ParseValue(ref reader).RootElement;
                return new Vector3(e.GetProperty("x").GetSingle(), e.GetProperty("y").GetSingle(), e.GetProperty("z").GetSingle());
            }

            public override void Write(Utf8JsonWriter writer, Vector3 v, JsonSerializerOptions o)
            {
                writer.WriteStartObject();
                writer.WriteNumber("x", v.x);
                writer.WriteNumber("y", v.y);
                writer.WriteNumber("z", v.z);
                writer.WriteEndObject();
            }
        }
    }

    public static class Application
    {
        /// <summary>The folder the game's data lives in; the host sets it.</summary>
        public static string dataPath { get; set; } = ".";
        public static void Quit() => Host.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    // The editor's drawing: nothing is drawn here.
    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
