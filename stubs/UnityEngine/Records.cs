// Stand-in for the engine's rendering, audio and animation components: plain records that keep
// what they are given and compute nothing, except that an audio source plays until its clip ends.
// What a player would see or hear change is logged, one line a change (Record).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Plain records for rendering, audio, animation and particle components: they keep the values
    /// they are given and mostly compute nothing. Texture colours, projections, mesh bounds and
    /// one-shot sounds are fixed or empty here. Changes a player would notice are written to the
    /// log through Record.
    /// </summary>
    public class Texture : Object { public int width = 1, height = 1; }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int w, int h) { width = w; height = h; }
        /// <summary>
        /// This gives an all-default pixel array of width times height, not the texture's pixels as
        /// in Unity. GetPixelBilinear is always white.
        /// </summary>
        public Color32[] GetPixels32() => new Color32[width * height];
        public Color GetPixelBilinear(float u, float v) => Color.white;
    }
    public class UnityException : Exception { public UnityException(string m) : base(m) { } }
    public class RenderTexture : Texture { public RenderTexture(int w, int h, int d) { width = w; height = h; } }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r };
    }
    /// <summary>
    /// This always returns a new shader with the given name. Unity gives null for a shader it
    /// cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string n) => new Shader { name = n }; }
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Bounds bounds;
        internal MeshFilter owner;
        public void RecalculateNormals() { }
        /// <summary>
        /// This does nothing, so bounds keep their last value. Unity recomputes them from the
        /// vertices.
        /// </summary>
        public void RecalculateBounds() { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
        public Shader shader;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        /// <summary>
        /// Only the colour, main texture, shader and name are copied. Offset, scale and the values
        /// set by name are not, unlike Unity, which copies all properties.
        /// </summary>
        public Material(Material m) { if (m != null) { color = m.color; mainTexture = m.mainTexture; shader = m.shader; name = m.name; } }
        public Material(Shader s) { shader = s; }
        public Material() { }
        public void SetColor(string n, Color c) { props[n] = c; if (n == "_Color") color = c; }
        public Color GetColor(string n) => props.TryGetValue(n, out var v) ? (Color)v : color;
        public void SetFloat(string n, float f) { props[n] = f; }
        public float GetFloat(string n) => props.TryGetValue(n, out var v) ? (float)v : 0f;
        public void SetTexture(string n, Texture t) { props[n] = t; }
        public void SetTextureOffset(string n, Vector2 o) { props[n + "_ST"] = o; if (n == "_MainTex") mainTextureOffset = o; }
        public Vector2 GetTextureOffset(string n) => props.TryGetValue(n + "_ST", out var v) ? (Vector2)v : Vector2.zero;
        /// <summary>
        /// This is always true here, while Unity gives false for a property the shader lacks.
        /// </summary>
        public bool HasProperty(string n) => true;
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Material[] sharedMaterials = new Material[0];
        public bool receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        /// <summary>
        /// This is true whenever the renderer is enabled and active. Unity's value depends on
        /// whether some camera sees it.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        /// <summary>
        /// This is a unit box at the transform's position, not the mesh's world bounds as in Unity.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
        public Material material
        {
            // This returns the shared material itself. Unity's material getter gives the renderer
            // its own copy, so here a change to it reaches every user of that material.
            get { if (sharedMaterial == null) sharedMaterial = new Material(); return sharedMaterial; }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { material }; return sharedMaterials; }
            set { sharedMaterials = value; if (value.Length > 0) sharedMaterial = value[0]; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class LineRenderer : Renderer { public int positionCount; public void SetPosition(int i, Vector3 p) { } }
    public class TrailRenderer : Renderer { public float time; }
    public class ParticleSystemRenderer : Renderer { }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>The filter's own copy of sharedMesh, made on first use, as in the engine.</summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null || sharedMesh.owner != this)
                {
                    Mesh m = sharedMesh;
                    sharedMesh = new Mesh { name = m?.name ?? "", owner = this, bounds = m?.bounds ?? default(Bounds) };
                    if (m != null) { sharedMesh.vertices = (Vector3[])m.vertices.Clone(); sharedMesh.triangles = (int[])m.triangles.Clone(); sharedMesh.uv = (Vector2[])m.uv.Clone(); }
                }
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        [SerializeField] LightShadows m_Shadows;
        /// <summary>A change is logged: the shadows are what a player would see of it.</summary>
        public LightShadows shadows
        {
            get { return m_Shadows; }
            set { if (m_Shadows != value) Debug.Log("Light " + name + ": shadows " + value); m_Shadows = value; }
        }
        public Color color = Color.white;
        public float intensity = 1;
        public float range = 10;
        public float spotAngle = 30;
        public float shadowStrength = 1;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1;
        public Color color = Color.white;
        public float fadeSpeed;
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60;
        /// <summary>A change of a tenth of a degree is logged: the view's width is what a player sees of it.</summary>
        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { if (Record.Tenths(value) != Record.Tenths(m_FieldOfView)) Record.Log(this, "field of view " + Record.Text(value)); m_FieldOfView = value; }
        }
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public float depth;
        public float aspect = 16f / 9f;
        public bool orthographic;
        public float orthographicSize = 5;
        public Color backgroundColor;
        public CameraClearFlags clearFlags;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        public static Camera current => main;
        /// <summary>
        /// Both point conversions give back their input unchanged, and ScreenPointToRay ignores its
        /// point, unlike Unity, which projects through the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
        public Vector3 WorldToViewportPoint(Vector3 p) => p;
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, transform.forward);
        public void Render() { }
    }
    public class AudioListener : Behaviour { public static float volume = 1; public static bool pause; }
    public class Skybox : Behaviour { public Material material; }
    public class FlareLayer : Behaviour { }
    public class GUILayer : Behaviour { }
    public class Projector : Behaviour { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        public bool applyRootMotion;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state { get; private set; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && (bool)v;
        public void SetFloat(string n, float v) { parameters[n] = v; }
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) ? (float)v : 0f;
        public void SetInteger(string n, int v) { parameters[n] = v; }
        public int GetInteger(string n) => parameters.TryGetValue(n, out var v) ? (int)v : 0;
        public void SetTrigger(string n) { parameters[n] = true; }
        public void ResetTrigger(string n) { parameters.Remove(n); }
        public void Play(string s) { state = s; }
        public void Play(string s, int layer) { state = s; }
        public void Play(string s, int layer, float t) { state = s; }
        public void CrossFade(string s, float t) { state = s; }
        public void Rebind() { parameters.Clear(); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { length = 1 };
    }
    /// <summary>
    /// IsName is always false here, and the renderer's state info always has length 1, whatever is
    /// playing.
    /// </summary>
    public struct AnimatorStateInfo { public float length; public float normalizedTime; public bool IsName(string n) => false; }
    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { public float length = 1; }
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop. In Unity it turns false when a non-looping clip ends.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string n) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object
    {
        public float length = 1;
        public int samples = 44100;
        public int frequency = 44100;
        public int channels = 1;
    }

    /// <summary>Play, stop, mute and a playing source's volume in tenths are logged: what a player hears.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField] float m_Volume = 1;
        public float volume
        {
            get { return m_Volume; }
            set { if (isPlaying && Record.Tenths(value) != Record.Tenths(m_Volume)) Record.Log(this, "volume " + Record.Text(value)); m_Volume = value; }
        }
        public float pitch = 1;
        public bool loop;
        [SerializeField] bool m_Mute;
        public bool mute
        {
            get { return m_Mute; }
            set { if (value != m_Mute) Record.Log(this, value ? "muted" : "unmuted"); m_Mute = value; }
        }
        public bool playOnAwake = true;
        public float spatialBlend;
        public float time;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        float endsAt = -1;
        bool paused;
        public bool isPlaying => enabled && gameObject.activeInHierarchy && !paused && endsAt >= 0 && (loop || Time.time < endsAt);
        public void Play()
        {
            paused = false;
            endsAt = Time.time + (clip != null ? clip.length / Math.Max(Math.Abs(pitch), 0.01f) : 0);
            Record.Log(this, "play, volume " + Record.Text(volume));
        }
        /// <summary>
        /// The delay is ignored: both delayed plays start at once.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float d) { Play(); }
        public void Stop() { if (isPlaying) Record.Log(this, "stop"); endsAt = -1; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
        /// <summary>
        /// No sound is played here, only the clip is kept. Unity plays it over the current sound,
        /// and PlayClipAtPoint below does nothing here at all.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
        /// <summary>The clip of the last one-shot (a record for the host).</summary>
        public AudioClip lastOneShot;
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) { }
    }

    public struct MinMaxCurve
    {
        public float constant;
        public float constantMin, constantMax;
        public MinMaxCurve(float c) { constant = constantMin = constantMax = c; }
        public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
    }

    public class ParticleSystem : Component
    {
        [Serializable]
        public class MainModule
        {
            public MinMaxCurve startSpeed = 5;
            public MinMaxCurve startSize = 1;
            public MinMaxCurve startLifetime = 5;
            public Color startColor = Color.white;
            public bool loop = true;
            public float simulationSpeed = 1;
            public float startSpeedMultiplier { get { return startSpeed.constant; } set { startSpeed = value; } }
        }
        /// <summary>A change of the rate in its first digit is logged: how thick the particles are.</summary>
        [Serializable]
        public class EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled = true;
            MinMaxCurve rate = 10;
            public MinMaxCurve rateOverTime
            {
                get { return rate; }
                set { if (Record.FirstDigit(value.constant) != Record.FirstDigit(rate.constant)) Record.Log(system, "rate " + Record.FirstDigit(value.constant).ToString(System.Globalization.CultureInfo.InvariantCulture)); rate = value; }
            }
            public float rateOverTimeMultiplier { get { return rateOverTime.constant; } set { rateOverTime = value; } }
        }
        readonly MainModule mainModule = new MainModule();
        readonly EmissionModule emissionModule;
        public ParticleSystem() { emissionModule = new EmissionModule { system = this }; }
        public MainModule main => mainModule;
        public EmissionModule emission => emissionModule;
        public float startSpeed { get { return main.startSpeed.constant; } set { main.startSpeed = value; } }
        public float emissionRate { get { return emission.rateOverTime.constant; } set { emission.rateOverTime = value; } }
        public bool enableEmission { get { return emission.enabled; } set { emission.enabled = value; } }
        public bool isPlaying { get; private set; } = true;
        public bool isStopped => !isPlaying;
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        /// <summary>
        /// Clear and Emit do nothing here, unlike Unity, which removes or spawns particles.
        /// </summary>
        public void Clear() { }
        public void Emit(int count) { }
    }

    /// <summary>The log of what a player would see or hear change: "Camera CabinCamera: on".</summary>
    static class Record
    {
        internal static void Log(Component c, string change) { Debug.Log(c.GetType().Name.Replace("Source", "") + " " + c.name + ": " + change); }

        /// <summary>An object with a camera, a light, particles or a mesh is turned on or off; a mesh tells its material.</summary>
        internal static void Shown(GameObject g, bool on)
        {
            if (g.isAsset) return;
            foreach (Component c in g.components)
                if (!c.destroyed && (c is Camera || c is Light || c is ParticleSystem || c is Renderer))
                {
                    Material m = on ? (c as Renderer)?.sharedMaterial : null;
                    Log(c, (on ? "on" : "off") + (m != null ? " (" + m.name + ")" : ""));
                    return;
                }
        }

        internal static float Tenths(float v) => Mathf.Round(v * 10);
        internal static string Text(float v) => v.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
        internal static float FirstDigit(float v)
        {
            if (v == 0) return 0;
            float unit = Mathf.Pow(10, Mathf.Floor(Mathf.Log10(Mathf.Abs(v))));
            return Mathf.Round(v / unit) * unit;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { public AudioMixer audioMixer; }
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>A change is logged: the level is what a player would hear of it.</summary>
        public bool SetFloat(string n, float v)
        {
            if (!values.TryGetValue(n, out float old) || old != v)
                Debug.Log("Mixer " + name + ": " + n + " " + v.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " dB");
            values[n] = v;
            return true;
        }
        public bool GetFloat(string n, out float v) => values.TryGetValue(n, out v);
        public bool ClearFloat(string n) => values.Remove(n);
    }
}
