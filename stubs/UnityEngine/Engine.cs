// Stand-in for the Unity engine's services and components that src/ calls: time, application,
// saved data, log, lights, camera, renderers, particles, audio mixer and UI image. They hold the
// values the game sets; drawing and sound are the real engine's and are not rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Time {
        internal static double now;
        internal static int frameCount;
        public static float time { get { return (float) now; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application {
        public static int targetFrameRate;
        /// <summary>The device's network; the host may switch it off.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The app's id, which the host sets.</summary>
        public static string identifier { get; set; }
    }

    public static class Debug {
        public static void Log (object message) { Console.WriteLine (message); }
    }

    /// <summary>Saved data, kept in memory for the life of the process.</summary>
    public static class PlayerPrefs {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int> ();
        public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out var value) ? value : defaultValue; }
        public static void SetInt (string key, int value) { values[key] = value; }
    }

    public static class RenderSettings {
        public static Color ambientLight;
    }

    public static class AudioListener {
        public static float volume = 1f;
    }

    /// <summary>Named in a using alias only.</summary>
    public static class Random { }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour {
        public Color color = Color.white;
        public LightShadows shadows;
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5f;
    }

    public class Renderer : Component {
        public Material sharedMaterial;
        [NonSerialized] private Material instance;
        /// <summary>A copy of sharedMaterial, made on the first read and kept for this renderer.</summary>
        public Material material { get { return instance ?? (instance = new Material (sharedMaterial)); } }
    }

    public class SpriteRenderer : Renderer {
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class Material : Object {
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4> ();
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;

        public Material () { }

        public Material (Material source) {
            name = source.name;
            vectors = new Dictionary<string, Vector4> (source.vectors);
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }

        public Vector4 GetVector (string name) { return vectors.TryGetValue (name, out var value) ? value : default (Vector4); }
        public void SetVector (string name, Vector4 value) { vectors[name] = value; }
    }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }
        public void Play () { isPlaying = true; }
        public void Stop () { isPlaying = false; }
    }

    [AttributeUsage (AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage (AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public sealed class HeaderAttribute : Attribute {
        public HeaderAttribute (string header) { }
    }

    public sealed class RangeAttribute : Attribute {
        public RangeAttribute (float min, float max) { }
    }

    [AttributeUsage (AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute {
        public RequireComponent (Type type) { }
    }
}

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        private readonly Dictionary<string, float> values = new Dictionary<string, float> ();
        public bool SetFloat (string name, float value) { values[name] = value; return true; }
        public bool GetFloat (string name, out float value) { return values.TryGetValue (name, out value); }
    }

    public class AudioMixerGroup : Object {
        public AudioMixer audioMixer;
    }
}

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Sprite sprite;
    }
}
