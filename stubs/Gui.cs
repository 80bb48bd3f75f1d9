// Stand-in for the engine's immediate-mode GUI (UnityEngine: GUI, GUISkin, GUIStyle, Event,
// GUIText) and its art assets (Texture, Texture2D, Material). Each frame's controls are recorded
// into StandIn.Engine.Screen; as in the engine, a control takes the press that begins on it and
// keeps it until the release.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight }

    public class GUIStyle
    {
        public int fontSize;
        public float fixedHeight;
        public TextAnchor alignment;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle();
        public GUIStyle horizontalSlider = new GUIStyle(), horizontalSliderThumb = new GUIStyle();
        public GUIStyle GetStyle(string styleName) => styleName == "Label" ? label : styleName == "Button" ? button : box;
    }

    public class Event
    {
        public Vector2 mousePosition;
        public static Event current { get; } = new Event();
    }

    public static class GUI
    {
        public static bool enabled = true;
        public static Color color = Color.white;
        public static GUISkin skin = new GUISkin();
        static List<ScreenItem> drawn = new List<ScreenItem>();
        static Vector2 point;
        static bool down, up;
        static (string, Rect)? hot;

        internal static void Reset()
        {
            skin = new GUISkin();
            hot = null;
        }

        // One pass of OnGUI: the press (mouse down), the release (mouse up), or the drawing.
        internal static void BeginPass(bool press, bool release)
        {
            drawn = new List<ScreenItem>();
            down = press;
            up = release;
            if (down) hot = null;
            if (Engine.MousePoint.HasValue) point = Engine.MousePoint.Value;
            Event.current.mousePosition = point;
        }

        internal static void EndPass()
        {
            if (up) hot = null;
        }

        // The engine starts every OnGUI call enabled and white.
        internal static void BeginCall()
        {
            enabled = true;
            color = Color.white;
        }

        internal static void EndFrame()
        {
            foreach (GameObject g in Engine.Objects)
                if (g.IsLive && g.activeInHierarchy && g.GetComponent(typeof(GUIText)) is GUIText t && t.enabled)
                {
                    Vector3 p = g.transform.position;
                    drawn.Add(new ScreenItem { Kind = "GUIText", Text = t.text, Rect = new Rect(p.x * Screen.width, (1 - p.y) * Screen.height, 0, 0), Color = t.color });
                }
            Engine.Screen = drawn;
        }

        static void Record(string kind, string text, Rect rect) =>
            drawn.Add(new ScreenItem { Kind = kind, Text = text ?? "", Rect = rect, Enabled = enabled, Color = color });

        public static void Label(Rect position, string text) => Record("Label", text, position);
        public static void Label(Rect position, string text, GUIStyle style) => Record("Label", text, position);
        public static void Box(Rect position, string text) => Record("Box", text, position);
        public static void DrawTexture(Rect position, Texture image) => Record("Texture", image ? image.name : "", position);

        // True while this control holds the press; the first enabled control under a new press takes it.
        static bool Holds(string kind, Rect position)
        {
            if (down && enabled && hot == null && position.Contains(point)) hot = (kind, position);
            return enabled && hot.Equals((kind, position));
        }

        // True when its own press is released over it.
        public static bool Button(Rect position, string text)
        {
            Record("Button", text, position);
            return Holds("Button", position) && up && position.Contains(point);
        }

        public static bool Button(Rect position, Texture image) => Button(position, image ? image.name : "");

        // True on every frame its own press is held over it.
        public static bool RepeatButton(Rect position, string text)
        {
            Record("RepeatButton", text, position);
            return Holds("RepeatButton", position) && !down && position.Contains(point);
        }

        // Follows its own press by x.
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (Holds("Slider", position))
                value = leftValue + (rightValue - leftValue) * Mathf.Clamp((point.x - position.x) / position.width, 0, 1);
            Record("Slider", value.ToString("0.00"), position);
            return value;
        }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) => pixels[System.Math.Clamp(y, 0, height - 1) * width + System.Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }
}
