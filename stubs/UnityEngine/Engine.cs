// Stand-in for the rest of UnityEngine that the game's scripts touch: Time, Input, Application,
// Resources, TextAsset, renderers, colliders, particle components, enums and attributes.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>Scaled game time since the start.</summary>
        public static float time;
        public static float deltaTime { get { return Player.FrameTime * timeScale; } }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Player.keys.Contains(key); }
    }

    public static class Application
    {
        public static string persistentDataPath = "save";

        /// <summary>From the LANG environment variable: vi is Vietnamese.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("vi") ? SystemLanguage.Vietnamese : SystemLanguage.English;
            }
        }

        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadLevel(string name) { Player.pendingLevel = name; }
        public static void Quit() { Player.quit = true; Player.Print("quit"); }
        public static void OpenURL(string url) { Player.Print("open " + url); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Player.Resource(path); }
    }

    public class TextAsset : Object
    {
        public readonly string text;
        public TextAsset(string text) { this.text = text; }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }
    public class ParticleRenderer : Renderer { }
    public class ParticleSystem : Component { }

    public class BoxCollider : Behaviour { }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2 Size { get { return new Vector2(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size { get { return size; } }
    }

    public enum TextAnchor { LowerCenter }
    public enum SystemLanguage { English, Vietnamese }
    public enum KeyCode { Escape }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
