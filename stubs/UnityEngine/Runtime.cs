// Stand-in for the rest of the Unity engine that these scripts call (part of the engine stand-in):
// time, input and screen set by the host, the camera, PlayerPrefs kept in a file, the log, audio
// written to the log, blank sprites, textures, fonts, canvases, renderers, the Animator, JsonUtility
// and SpriteAtlas. There is no renderer: what would be drawn is only held, for the host to show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    /// <summary>The pointer (mouse button 0), set by the host before each frame.</summary>
    public static class Input
    {
        static bool down, held, up;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        public static void Press(Vector3 position) { down = held = true; mousePosition = position; }
        public static void Move(Vector3 position) { mousePosition = position; }
        public static void Release(Vector3 position) { held = false; up = true; mousePosition = position; }
        internal static void EndFrame() { down = up = false; }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main =>
            GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float height = 2 * orthographicSize, width = height * Screen.width / Screen.height;
            return new Vector3(transform.position.x + (position.x / Screen.width - 0.5f) * width,
                transform.position.y + (position.y / Screen.height - 0.5f) * height, position.z);
        }
    }

    /// <summary>Integers by key, written to a file on Save (the host saves at quit, as Unity does).</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program", "PlayerPrefs.json");
        static Dictionary<string, int> values;
        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void DeleteAll() => values = new Dictionary<string, int>();

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(Values));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public sealed class AudioClip : Object { }

    /// <summary>Plays nothing: each play is written to the log.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[audio] " + name + " plays " + clip?.name + (mute ? " (muted)" : ""));
        }

        public void PlayOneShot(AudioClip clip) => Debug.Log("[audio] " + name + " plays once " + clip?.name + (mute ? " (muted)" : ""));
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>No renderer here: the texture stays blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    /// <summary>A blank placeholder image: a name and a size.</summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = "" };
    }

    public sealed class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public sealed class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    /// <summary>Holds the state last played.</summary>
    public sealed class Animator : Behaviour
    {
        public string state = "";
        public void Play(string stateName) => state = stateName;
    }

    namespace U2D
    {
        /// <summary>Named sprites, given by the host (Unity packs them in the editor).</summary>
        public sealed class SpriteAtlas : Object
        {
            readonly Sprite[] sprites;
            public SpriteAtlas(params Sprite[] sprites) { this.sprites = sprites; }
            public Sprite GetSprite(string name) => sprites.FirstOrDefault(s => s.name == name);
        }
    }

    // Namespaces that the scripts name in a using and take no type from.
    namespace SceneManagement { }
    namespace Audio { }
}

namespace Unity.Collections.LowLevel.Unsafe { }
