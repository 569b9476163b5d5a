// Stand-in for the Unity engine (a host that can't run here): renderers, assets, GUI and gizmos,
// with only the members that the game calls. There is no renderer and no sound device: what would
// be drawn or played is written as one line to standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        public Material material = new Material();

        /// <summary>
        /// A unit square around the position, scaled by localScale.
        /// </summary>
        public Bounds bounds => new Bounds { center = transform.position, size = transform.localScale };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Texture mainTexture;

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            return floats.TryGetValue(propertyName, out float value) ? value : 0;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public static Texture2D blackTexture = new Texture2D { name = "black" };
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Console.WriteLine($"sound {clip.name} at {position}");
        }
    }

    public class GUIStyle
    {
    }

    public static class GUI
    {
        public static Color color;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Console.WriteLine("label: " + text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public static class Screen
    {
        public static int width => 1024;

        public static int height => 768;
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Console.WriteLine($"wire sphere at {center}, radius {radius}");
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            Console.WriteLine($"wire cube at {center}, size {size}");
        }
    }
}
