// Stands in for the rest of the Unity engine that the scripts call: time, keys, rendering parts that
// only keep their values (nothing is drawn), the camera's screen mapping, attributes and quitting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 1f / 60;
        public static float time => Host.frame / 60f;
    }

    // Keys by name: held while the host holds them, down on the first frame held, up on the first frame released.
    public static class Input
    {
        static HashSet<string> held = new(), previous = new();

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => held.Contains(name) && !previous.Contains(name);
        public static bool GetKeyUp(string name) => !held.Contains(name) && previous.Contains(name);

        public static void Hold(params string[] keys) => held = new HashSet<string>(keys);
        internal static void EndFrame() => previous = new HashSet<string>(held);
    }

    public static class Application
    {
        // Read by the host's loop, which then ends.
        public static bool quitCalled { get; private set; }
        public static void Quit() => quitCalled = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly Dictionary<string, bool> parameters = new();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class Sprite : Object { }

    public class Material
    {
        internal readonly Dictionary<string, Color> colors = new();
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        [NonSerialized] Material instance;
        // Each renderer gets its own material, as the engine's material property gives.
        public Material material => instance ??= new Material();
    }

    public class Camera : Behaviour
    {
        // A fixed orthographic view, 10 units high on a 1920 x 1080 screen.
        const float orthographicSize = 5;
        const int pixelWidth = 1920, pixelHeight = 1080;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = pixelHeight / (2 * orthographicSize);
            Vector3 offset = position - transform.position;
            return new Vector3(pixelWidth / 2f + offset.x * pixelsPerUnit, pixelHeight / 2f + offset.y * pixelsPerUnit, offset.z);
        }
    }
}
