// Stand-in for the Unity engine's services: time, input, prefs, camera, 2D physics, sprites, gizmos
// and audio. Nothing is drawn or heard; what would be is kept for the host to read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Debug
    {
        /// <summary>
        /// True, as in the editor, whose part this stand-in plays.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>
        /// The app's identifier, set by the host.
        /// </summary>
        public static string identifier { get; set; }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        L = 108,
        W = 119,
    }

    /// <summary>
    /// The host sets the mouse and keys before each frame; Down and Up compare with the frame before.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        static bool mouseBefore;
        static HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();

        /// <summary>
        /// Only button 0 ever reports here; Unity also reports the right (1) and middle (2)
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseBefore; }

        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseBefore; }

        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return !keysHeld.Contains(key) && keysBefore.Contains(key); }

        internal static void EndFrame()
        {
            mouseBefore = mouseHeld;
            keysBefore = new HashSet<KeyCode>(keysHeld);
        }

        internal static void Clear()
        {
            mouseHeld = false;
            keysHeld.Clear();
            EndFrame();
        }
    }

    /// <summary>
    /// Kept between launches in one plain file in the working directory, a "key=value" line each.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        /// <summary>
        /// Only int values are kept, unlike Unity's PlayerPrefs, which also holds floats and
        /// strings.
        /// </summary>
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            int split = line.LastIndexOf('=');
                            values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1), CultureInfo.InvariantCulture);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) { int v; return Values.TryGetValue(key, out v) ? v : defaultValue; }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each SetInt rewrites the whole file at once, where Unity keeps changes in memory
            // until Save or quit.
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FileName);
        }

        internal static void Reload() { values = null; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "", "", "", "", "", "", "", "Card", "DragCard" };

        /// <summary>
        /// Besides Default, only Card (8) and DragCard (9) are named here, where Unity reads the
        /// project's layer list; a name not in the array gives -1, as Unity gives for an unknown
        /// layer.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal bool Holds(Vector2 point)
        {
            // Rotation is ignored: the box stays axis-aligned, unlike Unity's, which turns with
            // its transform.
            Vector3 s = transform.lossyScale, p = transform.position;
            float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
            return Math.Abs(point.x - cx) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(point.y - cy) <= Math.Abs(size.y * s.y) / 2;
        }
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only the zero direction is cast: the collider holding the point, on a layer in the mask,
        /// nearest the camera (lowest z) where several overlap.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            BoxCollider2D hit = Object.FindObjectsOfType<BoxCollider2D>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Holds(origin))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            return new RaycastHit2D { collider = hit };
        }
    }

    public class Camera : Behaviour
    {
        static Camera current;
        public bool orthographic = true;
        public float orthographicSize = 5;
        public int pixelWidth = 1280;
        public int pixelHeight = 720;

        /// <summary>
        /// Takes the first Camera found, whatever its tag, where Unity's main is the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return current ? current : (current = Object.FindObjectOfType<Camera>()); } }

        float HalfWidth { get { return orthographicSize * pixelWidth / pixelHeight; } }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x * 2 - 1) * HalfWidth, c.y + (v.y * 2 - 1) * orthographicSize, c.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z)); }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * pixelWidth, ((p.y - c.y) / orthographicSize + 1) / 2 * pixelHeight, p.z - c.z);
        }
    }

    /// <summary>
    /// Made by the host: a name, its rectangle in the texture and its pixels per world unit.
    /// </summary>
    public class Sprite : Object
    {
        /// <summary>
        /// Unity's Sprite has no public constructor and is made with Sprite.Create; here the host
        /// builds it directly.
        /// </summary>
        public Sprite(string name, Rect textureRect, float pixelsPerUnit)
        {
            this.name = name;
            this.textureRect = textureRect;
            this.pixelsPerUnit = pixelsPerUnit;
        }

        public Rect textureRect { get; private set; }
        public float pixelsPerUnit { get; private set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    /// <summary>
    /// What the editor would draw is kept in drawn, a line of text a shape.
    /// </summary>
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static readonly List<string> drawn = new List<string>();

        public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add("line " + from + " " + to + " " + color); }

        public static void DrawWireSphere(Vector3 center, float radius) { drawn.Add("sphere " + center + " " + radius + " " + color); }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>
    /// No device: it records each clip it plays with the volume it would be heard at.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float minDistance, maxDistance, volume = 1, spatialBlend;
        public AudioClip clip;
        public bool loop, playOnAwake, ignoreListenerVolume, isPlaying;
        public readonly List<KeyValuePair<AudioClip, float>> played = new List<KeyValuePair<AudioClip, float>>();

        public void Play()
        {
            isPlaying = true;
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1)
        {
            played.Add(new KeyValuePair<AudioClip, float>(oneShot, volume * volumeScale * (ignoreListenerVolume ? 1 : AudioListener.volume)));
        }
    }
}
