// Stand-in for the Unity engine, not the engine: the components and assets the scripts use.
// Nothing is drawn or heard; each keeps what was set or played, so a run can read it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds;
        public Sprite(string name = "Sprite", float width = 1f, float height = 1f)
        {
            objName = name;
            bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0f));
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name = "AudioClip") { objName = name; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        [NonSerialized] Material ownMaterial;

        /// <summary>The renderer's own material.</summary>
        public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } set { ownMaterial = value; } }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>Enabled, on an active object, and inside the orthographic view of Camera.main.</summary>
        public bool isVisible
        {
            // Computed at once from Camera.main's orthographic view alone; Unity's isVisible is
            // true when any camera, the editor's scene view included, rendered the renderer.
            get
            {
                Camera cam = Camera.main;
                if (!enabled || !go.activeInHierarchy || cam == null) return false;
                Bounds view = cam.ViewBounds(), b = bounds;
                return b.min.x <= view.max.x && view.min.x <= b.max.x && b.min.y <= view.max.y && view.min.y <= b.max.y;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale, size = sprite.bounds.size;
                return new Bounds(transform.position, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0f));
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The triggers set and not reset; nothing plays here to consume them.</summary>
        public readonly HashSet<string> triggers = new HashSet<string>();
        /// <summary>The state last asked for with Play.</summary>
        public string playing;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void Play(string stateName, int layer = -1) { playing = stateName; }
        public void Play(int stateNameHash) { playing = stateNameHash.ToString(); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>Every clip played, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true here once set; in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip); }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        /// <summary>
        /// Stays true here; a non-looping Unity system stops playing once its duration is over.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 1920, pixelHeight = 1080;
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        /// <summary>The enabled camera on the first active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        internal Bounds ViewBounds()
        {
            return new Bounds(transform.position, new Vector3(2f * orthographicSize * aspect, 2f * orthographicSize, float.PositiveInfinity));
        }

        /// <summary>
        /// Ignores the camera's rotation and treats it as orthographic, unlike Unity, which applies
        /// the camera's full transform and projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float unitsPerPixel = 2f * orthographicSize / pixelHeight;
            return new Vector3(c.x + (position.x - pixelWidth / 2f) * unitsPerPixel, c.y + (position.y - pixelHeight / 2f) * unitsPerPixel, c.z + position.z);
        }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public class RenderTexture : Object
    {
        public int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public static class Graphics
    {
        /// <summary>Nothing is drawn by the stand-in.</summary>
        public static void Blit(RenderTexture source, RenderTexture dest) { }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }
}
