// A plain stand-in for the Unity engine, which is not rebuilt: resources, textures and sprites, 2D physics, input,
// sound (nothing plays), saved settings and the log, as far as the game's scripts and the host use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // The host registers an asset under its name; a GameObject so registered is a prefab, not in the scene.
        public static void Add(string name, Object asset)
        {
            assets[name] = asset;
            GameObject.scene.Remove(asset as GameObject);
        }

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class Texture2D : Object
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
        }

        // Unity sends the pixels to the graphics card here; nothing is drawn.
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        // The scripts cast with no direction: the hit is the active object whose box holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (GameObject obj in GameObject.scene.Where(g => g.activeSelf))
            {
                BoxCollider2D box = obj.GetComponent<BoxCollider2D>();
                Vector3 centre = obj.transform.position;
                if (box != null && Mathf.Abs(origin.x - centre.x) <= box.size.x / 2 && Mathf.Abs(origin.y - centre.y) <= box.size.y / 2)
                    return new RaycastHit2D { collider = box };
            }
            return new RaycastHit2D();
        }
    }

    public class Camera : Component
    {
        public static Camera main { get; } = new Camera();

        // Screen and world units are one.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        // The mouse button pressed and the one released in this frame, set by the host; -1 for none.
        public static int buttonDown = -1, buttonUp = -1;

        public static bool GetMouseButtonDown(int button) => button == buttonDown;

        public static bool GetMouseButtonUp(int button) => button == buttonUp;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class Application
    {
        // Set by Quit: the host's loop ends.
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    // Kept in a small text file in the current folder, one "key=value" a line, so that it outlives a restart.
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> all = Read();
            all[key] = value;
            File.WriteAllLines(path, all.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
