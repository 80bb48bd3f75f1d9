// Stand-in for the engine's immediate-mode GUI (UnityEngine: GUI, GUISkin, GUIStyle, Event,
// GUIText) and its art assets (Texture, Texture2D, Material). Each frame's controls are recorded
// into StandIn.Engine.Screen; a click of the host at a point presses the enabled button under it.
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
        static Vector2? click, held, pressStart;

        internal static void Reset()
        {
            skin = new GUISkin();
            pressStart = null;
        }

        internal static void BeginPass(bool withClick)
        {
            drawn = new List<ScreenItem>();
            held = Engine.MousePoint;
            click = withClick ? held : null;
            if (click.HasValue) pressStart = click;
            if (held.HasValue) Event.current.mousePosition = held.Value;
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

        static bool Pressed(Rect position)
        {
            if (!enabled || !click.HasValue || !position.Contains(click.Value)) return false;
            click = null;
            return true;
        }

        public static bool Button(Rect position, string text)
        {
            Record("Button", text, position);
            return Pressed(position);
        }

        public static bool Button(Rect position, Texture image)
        {
            Record("Button", image ? image.name : "", position);
            return Pressed(position);
        }

        // True on every frame the mouse is held on it.
        public static bool RepeatButton(Rect position, string text)
        {
            Record("RepeatButton", text, position);
            return enabled && held.HasValue && position.Contains(held.Value);
        }

        // Follows a press that started on it by x.
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (enabled && held.HasValue && pressStart.HasValue && position.Contains(pressStart.Value))
                value = leftValue + (rightValue - leftValue) * Mathf.Clamp((held.Value.x - position.x) / position.width, 0, 1);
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
