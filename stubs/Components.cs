// Stand-in for Unity's built-in components and assets that the scripts touch: audio (AudioSource,
// AudioClip, AudioListener), Animator, ParticleSystem, SpriteRenderer, Sprite, Camera, Material,
// Shader and CanvasGroup. They keep the state the scripts set and read; nothing is heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }
    }

    public class Sprite : Object
    {
        public Sprite() { }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _found = new Dictionary<string, Shader>();
        public Shader() { }

        // The same Shader object for the same name.
        public static Shader Find(string name)
        {
            Shader s;
            if (name == null) return null;
            if (!_found.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                _found[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Material() { }
        public Material(Shader shader)
        {
            this.shader = shader;
            if (shader != null) name = shader.name;
        }
    }

    // Sound is never heard: pause and volume are only kept.
    public class AudioListener : Behaviour
    {
        private static float _volume = 1f;
        public AudioListener() { }
        public static bool pause { get; set; }
        public static float volume { get { return _volume; } set { _volume = value; } }
    }

    // isPlaying turns on with Play (when there is a clip) and off with Stop, Pause or a new clip.
    // PlayOneShot leaves it alone and records its clip in lastOneShot.
    public class AudioSource : Behaviour
    {
        private AudioClip _clip;
        private bool _paused;
        private float _volume = 1f;
        public AudioSource() { }

        public AudioClip clip
        {
            get { return _clip; }
            set
            {
                if (!ReferenceEquals(_clip, value)) { isPlaying = false; _paused = false; }
                _clip = value;
            }
        }
        public bool loop { get; set; }
        public float volume { get { return _volume; } set { _volume = value < 0f ? 0f : value > 1f ? 1f : value; } }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        public float lastOneShotVolume { get; private set; }

        public void Play() { isPlaying = _clip != null; _paused = false; }
        public void Stop() { isPlaying = false; _paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; _paused = true; } }
        public void UnPause() { if (_paused) { isPlaying = true; _paused = false; } }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastOneShot = clip;
            lastOneShotVolume = volumeScale;
        }
    }

    // Keeps its parameters and the last state given to Play.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly HashSet<string> _triggers = new HashSet<string>();
        public Animator() { }

        /// <summary>
        /// This stub always answers true. In Unity, isInitialized reports whether the Animator has
        /// actually been initialized, and it can be false.
        /// </summary>
        public bool isInitialized { get { return true; } }
        public string lastPlayedState { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { lastPlayedState = stateName; }
        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { bool v; return _bools.TryGetValue(name, out v) && v; }
        public void SetInteger(string name, int value) { _ints[name] = value; }
        public int GetInteger(string name) { int v; return _ints.TryGetValue(name, out v) ? v : 0; }
        public void SetFloat(string name, float value) { _floats[name] = value; }
        public float GetFloat(string name) { float v; return _floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetTrigger(string name) { _triggers.Add(name); }
        public void ResetTrigger(string name) { _triggers.Remove(name); }
        public bool IsTriggerSet(string name) { return _triggers.Contains(name); }
    }

    public class ParticleSystem : Component
    {
        public ParticleSystem() { }
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop(bool withChildren = true) { isPlaying = false; }
    }

    public class Renderer : Component
    {
        public Renderer() { }
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public SpriteRenderer() { }
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    // Camera.main is the first camera made that is enabled and on an active object.
    public class Camera : Behaviour
    {
        private static readonly List<Camera> _all = new List<Camera>();
        public Camera() { _all.Add(this); }

        /// <summary>
        /// This stub takes the first enabled camera on an active object and ignores tags. Unity's
        /// Camera.main only considers enabled cameras tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                _all.RemoveAll(c => c == null);
                foreach (Camera c in _all)
                    if (c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy) return c;
                return null;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;
        public CanvasGroup() { }
        public float alpha { get { return _alpha; } set { _alpha = value < 0f ? 0f : value > 1f ? 1f : value; } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
