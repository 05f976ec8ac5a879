// Stand-in for the Unity engine (UnityEngine): 2D physics components (they keep their values; no
// simulation), animator parameters, audio that plays for its clip's length, renderers, and
// textures with real pixels and PNG through StbImageSharp and StbImageWriteSharp. Written from the
// game's calls; not the engine's code.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class LayerMask
    {
        /// <summary>
        /// A fixed table of layers in this stub, unlike Unity, which reads the project's layer
        /// settings; other names give -1 in both.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "Wall": return 8;
                case "btnLaze": return 9;
                default: return -1;
            }
        }
    }

    public static class Physics2D
    {
        /// <summary>Physics is not simulated, so there are no collisions to leave out.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) { }

        /// <summary>The first enabled box or circle collider of an active object that holds the world point.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            // Only box and circle colliders can hold a point here; polygon and edge colliders
            // never match, unlike in Unity.
            foreach (GameObject g in EngineLoop.objects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Collider2D c in g.GetComponents<Collider2D>())
                {
                    if (c.enabled && c.Holds(g.transform.InverseTransformPoint(point))) return c;
                }
            }
            return null;
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;

        /// <summary>
        /// Force goes straight into velocity in this stub, unlike Unity, where the change also
        /// depends on mass and the physics step.
        /// </summary>
        public void AddForce(Vector2 force) { velocity = velocity + force; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual bool Holds(Vector2 local) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override bool Holds(Vector2 local)
        {
            return Math.Abs(local.x - offset.x) <= size.x / 2 && Math.Abs(local.y - offset.y) <= size.y / 2;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Holds(Vector2 local) { return local.magnitude <= radius; }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class SpringJoint2D : Component
    {
        public float distance;
        public float frequency;
    }

    /// <summary>A contact, as the physics engine reports it to OnCollisionEnter2D.</summary>
    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
        public Transform transform { get { return gameObject.transform; } }
        /// <summary>
        /// The first Collider2D of the other object, unlike Unity, which gives the collider that
        /// made contact.
        /// </summary>
        public Collider2D collider { get { return gameObject.GetComponent<Collider2D>(); } }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        /// <summary>
        /// Does nothing in this stub; Unity switches the animator to the named state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { }

        internal override void OnCloned() { parameters = new Dictionary<string, object>(parameters); }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>Stand-in only: a silent clip with a name and a length.</summary>
        public static AudioClip Blank(string name, float seconds) { return new AudioClip { name = name, length = seconds }; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        float startedAt = -1f;

        public bool isPlaying
        {
            get { return startedAt >= 0 && !(clip is null) && (loop || Time.realtimeSinceStartup - startedAt < clip.length); }
        }

        public void Play() { startedAt = Time.realtimeSinceStartup; }
        public void Stop() { startedAt = -1f; }
    }

    public class Material : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        List<Vector3> positions = new List<Vector3>();
        public int numCapVertices;
        public float widthMultiplier = 1f;
        public Material material;
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1f, endWidth = 1f;

        public int positionCount
        {
            get { return positions.Count; }
            set
            {
                while (positions.Count < value) positions.Add(Vector3.zero);
                if (positions.Count > value) positions.RemoveRange(value, positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public enum TextureFormat { RGBA32 = 4 }

    public class Texture2D : Object
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat;
            pixels = new Color[width * height];
        }

        public int width { get; private set; }
        public int height { get; private set; }
        public TextureFormat format { get; private set; }

        /// <summary>Stand-in only: the screen, which nothing renders to, is blank.</summary>
        internal static Color[] Screen() { return new Color[UnityEngine.Screen.width * UnityEngine.Screen.height]; }

        public Color[] GetPixels(int miplevel) { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors, int miplevel) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
        public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }
        public void Apply() { }

        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            // The screen here is always blank, so copied pixels come out as default colors, unlike
            // Unity, which reads what was rendered.
            Color[] screen = Screen();
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
            {
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                {
                    pixels[(destY + y) * width + destX + x] = screen[((int)source.y + y) * UnityEngine.Screen.width + (int)source.x + x];
                }
            }
        }

        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 4;
                    data[i] = c.r; data[i + 1] = c.g; data[i + 2] = c.b; data[i + 3] = c.a;
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            width = image.Width; height = image.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    pixels[(height - 1 - y) * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is ignored in this stub; Unity keeps it on the sprite.
            return new Sprite { texture = texture, rect = rect };
        }

        /// <summary>Stand-in only: blank placeholder art with a name.</summary>
        public static Sprite Blank(string name)
        {
            return new Sprite { name = name, texture = new Texture2D(4, 4), rect = new Rect(0, 0, 4, 4) };
        }
    }
}
