// Stand-in for Unity's rendering side, which draws nothing here: materials, textures (Texture2D
// keeps its pixels), sprites, renderers, the line renderer's points, particle systems, animators,
// audio sources, and Camera with one plain pinhole projection: a point is moved into the camera's
// space (inverse of its rotation, about its position) and divided by its depth;
// viewport = 0.5 + 0.5 * (x / (z * tan(fov / 2) * aspect), y / (z * tan(fov / 2))), screen =
// viewport * (Screen.width, Screen.height), and z is the depth.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
        }

        static int Wrap(int v, int n) => ((v % n) + n) % n;

        /// <summary>Repeat wrap mode: coordinates outside the texture wrap around.</summary>
        public Color GetPixel(int x, int y) => pixels[Wrap(y, height) * width + Wrap(x, width)];
        public void SetPixel(int x, int y, Color color) => pixels[Wrap(y, height) * width + Wrap(x, width)] = color;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, texture.name);
        internal static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, string name) =>
            new Sprite { texture = texture, rect = rect, name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material() { }
        public Material(Material source)
        {
            color = source.color;
            mainTexture = source.mainTexture;
            name = source.name;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_SharedMaterial;
        [NonSerialized] Material m_Instance;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material sharedMaterial
        {
            get => m_SharedMaterial;
            set
            {
                m_SharedMaterial = value;
                m_Instance = null;
            }
        }
        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = m_SharedMaterial == null ? new Material() : new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" };
                    m_SharedMaterial = m_Instance;
                }
                return m_Instance;
            }
            set
            {
                m_SharedMaterial = value;
                m_Instance = value;
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startSize = 1f;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;

        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;

        internal override void OnEnableInternal()
        {
            if (playOnAwake) playing = true;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in World.Objects)
                {
                    if (!g.InScene || !g.activeInHierarchy || g.tag != "MainCamera") continue;
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float aspect = (float)Screen.width / Screen.height;
            float z = Math.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
            return new Vector3(0.5f + 0.5f * p.x / (z * t * aspect), 0.5f + 0.5f * p.y / (z * t), p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
    }

    public class Avatar : Object { }
    public class RuntimeAnimatorController : Object { }

    /// <summary>Keeps its parameters; plays nothing.</summary>
    public class Animator : Behaviour
    {
        public Avatar avatar;
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        /// <summary>
        /// The trigger stays true until ResetTrigger is called, where Unity clears it once a
        /// transition consumes it, which never happens here because nothing plays.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
    }

    /// <summary>Records the clip it was told to play.</summary>
    public class Animation : Behaviour
    {
        [NonSerialized] string playing;

        /// <summary>
        /// Returns true even for a clip name the component does not hold, where Unity returns false
        /// when no clip of that name exists.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }
        public bool IsPlaying(string name) => playing == name;
        public bool isPlaying => playing != null;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;

        /// <summary>
        /// Stays true until Stop or disable, because no clip ever ends here, where Unity sets it
        /// false when a non-looping clip finishes.
        /// </summary>
        public bool isPlaying => playing;
        public void Play() => playing = clip != null;
        public void Stop() => playing = false;

        internal override void OnEnableInternal()
        {
            if (playOnAwake) Play();
        }
        internal override void OnDisableInternal() => playing = false;
    }
}
