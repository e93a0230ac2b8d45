// Stand-in for Unity's Animator (parameters set and read back, no state machine), audio, lights,
// renderers, materials and other assets, Camera and GUI.Label. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        /// <summary>
        /// A trigger set here stays true until it is set again, since nothing consumes it, whereas
        /// in Unity a transition that uses the trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }

        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float playedAt;
        AudioClip playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get { return playing != null && Time.time - playedAt < playing.length; } }

        public void Play()
        {
            playing = clip;
            playedAt = Time.time;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null) return;
            playing = oneShot;
            playedAt = Time.time;
        }
    }

    public class Light : Behaviour
    {
        public float spotAngle { get; set; } = 30f;
        public Color color { get; set; } = Color.white;
    }

    public class Shader : Object
    {
        /// <summary>
        /// This stub returns a new Shader for any name, whereas Unity gives null when no shader of
        /// that name is found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture2D : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTextureOffset = source.mainTextureOffset;
        }

        public Shader shader { get; set; }
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        Material material_;
        bool ownMaterial;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>The renderer's own copy, made at the first read, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial && material_ != null) material_ = new Material(material_);
                ownMaterial = true;
                return material_;
            }
            set
            {
                material_ = value;
                ownMaterial = false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    if (go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        // An orthographic camera looks along its forward axis; the screen spans 2 * orthographicSize
        // world units in height.
        public Ray ScreenPointToRay(Vector3 position)
        {
            // This stub treats every camera as orthographic, whereas Unity's ScreenPointToRay also
            // handles perspective cameras, whose rays spread out from the camera's position.
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 offset = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, 0f);
            return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { Host.AddLabel(text); }
    }
}
