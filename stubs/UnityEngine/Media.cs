// This file stands in for Unity's renderers, animator, particles, audio, video, UI image and scene manager: no art or sound, state and console lines only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    /// <summary>A sprite renderer with a blank placeholder instead of art.</summary>
    public partial class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    /// <summary>Plays no clips: it remembers the state asked for; animation events are the host's to raise.</summary>
    public partial class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public partial class ParticleSystem : Component
    {
        public float duration = 1f;
        public float startSpeed = 5f;
        public bool emissionEnabled = true;
        public bool playOnAwake = true;
        private float startedAt = float.NegativeInfinity;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public bool IsAlive() { return gameObject.activeInHierarchy && Time.time - startedAt < duration; }
        public void Play() { startedAt = Time.time; }
        internal override void OnActivated() { if (playOnAwake) Play(); }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem s) { system = s; }
            public float duration { get { return system.duration; } set { system.duration = value; } }
            public float startSpeed { get { return system.startSpeed; } set { system.startSpeed = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem s) { system = s; }
            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
        }
    }

    public partial class AudioClip : Object
    {
        public float length { get; private set; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>The speaker: Play writes "sound: NAME" on the console; it plays for the clip's length.</summary>
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        private float endsAt = float.NegativeInfinity;
        public bool isPlaying { get { return clip != null && Time.time < endsAt; } }
        public void Play()
        {
            if (clip == null) return;
            endsAt = Time.time + clip.length;
            Engine.Print("sound: " + clip.name);
        }
        public void Stop() { endsAt = float.NegativeInfinity; }
    }
}

namespace UnityEngine.UI
{
    public partial class Image : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.Video
{
    /// <summary>Play writes "movie: URL" on the console and the movie ends at once.</summary>
    public partial class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public string url;
        public void Play()
        {
            Engine.Print("movie: " + url);
            loopPointReached?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Loads the scenes that the host registers by name, at the end of the frame.</summary>
    public static partial class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "", pending;
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The host's part: the code that builds a scene's objects.</summary>
        public static void Register(string name, Action build) { builders[name] = build; }

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded"); return; }
            pending = sceneName;
            if (!Engine.inFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Engine.DestroyScene(false);
            active = name;
            Engine.Print("scene: " + name);
            Engine.Build(builders[name]);
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset() { active = ""; pending = null; }
    }
}
