// Stand-in for Unity's immediate-mode GUI (IMGUI): passes per event, buttons, labels, sliders, and the drawn screen kept as a list.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
		Repaint = 7, Layout = 8, Ignore = 11, Used = 12
	}

	public class Event
	{
		public static Event current { get; internal set; }

		public EventType type { get; set; }
		// GUI coordinates: measured from the top left of the screen.
		public Vector2 mousePosition { get; set; }
		public int button { get; set; }

		public void Use() { type = EventType.Used; }
	}

	public class GUIStyleState
	{
		public Color textColor = new Color(0f, 0f, 0f, 1f);
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText = true;
		public bool stretchWidth = true;
		public bool stretchHeight;
		public float fixedWidth;
		public float fixedHeight;
		public RectOffset border = new RectOffset();
		public RectOffset overflow = new RectOffset();
		public RectOffset padding = new RectOffset();
		public RectOffset margin = new RectOffset();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			normal = Copy(other.normal);
			hover = Copy(other.hover);
			active = Copy(other.active);
			focused = Copy(other.focused);
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			richText = other.richText;
			stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			border = other.border;
			overflow = other.overflow;
			padding = other.padding;
			margin = other.margin;
		}

		static GUIStyleState Copy(GUIStyleState s)
		{
			return s == null ? new GUIStyleState() : new GUIStyleState { textColor = s.textColor, background = s.background };
		}

		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
		public GUIContent(GUIContent src) { if (src != null) { text = src.text; image = src.image; tooltip = src.tooltip; } }

		public static GUIContent none { get { return new GUIContent(); } }
	}

	// One thing the Repaint pass drew: kind is "label", "button", "box", "texture" or "slider".
	internal class DrawnItem
	{
		public string kind;
		public Rect rect;
		public string text;          // the text, else the texture's name (slider: its value)
		public string texture;       // name of the texture drawn, if any
		public Color color;          // GUI.color when drawn
		public Color contentColor;   // GUI.contentColor when drawn
		public GUIStyle style;       // the style given, if any

		public override string ToString()
		{
			var c = CultureInfo.InvariantCulture;
			var sb = new StringBuilder();
			sb.Append(kind).Append(' ')
			  .Append(string.Format(c, "[{0:0.#} {1:0.#} {2:0.#} {3:0.#}]", rect.x, rect.y, rect.width, rect.height));
			if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
			if (!string.IsNullOrEmpty(texture) && texture != text) sb.Append(" <").Append(texture).Append('>');
			return sb.ToString();
		}
	}

	public static class GUI
	{
		public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static Color contentColor { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static Color backgroundColor { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static bool changed { get; set; }
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }

		// What the last Repaint pass drew.
		internal static List<DrawnItem> screen = new List<DrawnItem>();
		static List<DrawnItem> drawing;

		// The control holding the mouse (0 none), as GUIUtility.hotControl; ids count controls in a pass from 1.
		internal static int hotControl;
		static int lastId;

		// ---- the engine's side ----

		// Called once a frame: a Layout pass then the event pass for each mouse event of the frame
		// (MouseDown, MouseDrag, MouseUp in order), then Layout and Repaint.
		internal static void RunPasses(Action onGUI)
		{
			var events = new List<Input.MouseEvent>(Input.events);
			Input.events.Clear();
			foreach (var ev in events)
			{
				Pass(EventType.Layout, ev.position, ev.button, onGUI);
				Pass(ev.type, ev.position, ev.button, onGUI);
				if (ev.type == EventType.MouseUp) hotControl = 0;
			}
			Vector3 m = Input.mousePosition;
			Vector2 now = new Vector2(m.x, m.y);
			Pass(EventType.Layout, now, 0, onGUI);
			Pass(EventType.Repaint, now, 0, onGUI);
			Event.current = null;
		}

		static void Pass(EventType type, Vector2 fromBottomLeft, int button, Action onGUI)
		{
			Event.current = new Event { type = type, button = button, mousePosition = new Vector2(fromBottomLeft.x, Screen.height - fromBottomLeft.y) };
			lastId = 0;
			color = new Color(1f, 1f, 1f, 1f);
			contentColor = new Color(1f, 1f, 1f, 1f);
			backgroundColor = new Color(1f, 1f, 1f, 1f);
			changed = false;
			enabled = true;
			bool repaint = type == EventType.Repaint;
			if (repaint) drawing = new List<DrawnItem>();
			try
			{
				if (onGUI != null) onGUI();
			}
			finally
			{
				if (repaint) { screen = drawing; drawing = null; }
			}
		}

		// The last frame's screen, one line per item.
		internal static string ScreenText()
		{
			var sb = new StringBuilder();
			foreach (var item in screen) sb.Append(item.ToString()).Append('\n');
			return sb.ToString();
		}

		internal static void PrintScreen(TextWriter w)
		{
			foreach (var item in screen) w.WriteLine(item.ToString());
		}

		// ---- helpers ----

		static void Draw(string kind, Rect r, string text, Texture tex, GUIStyle style)
		{
			if (drawing == null) return;
			string tn = (object)tex != null ? (tex.name ?? "") : null;
			drawing.Add(new DrawnItem
			{
				kind = kind, rect = r,
				text = !string.IsNullOrEmpty(text) ? text : (tn ?? ""),
				texture = tn,
				color = color, contentColor = contentColor, style = style
			});
		}

		static bool Inside(Rect r, Vector2 p) { return p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height; }

		static bool DoButton(Rect r, string text, Texture tex, GUIStyle style, bool repeat)
		{
			int id = ++lastId;
			Event e = Event.current;
			if (e == null) return false;
			switch (e.type)
			{
				case EventType.MouseDown:
					if (enabled && Inside(r, e.mousePosition))
					{
						hotControl = id;
						e.Use();
						return repeat;
					}
					break;
				case EventType.MouseDrag:
					if (hotControl == id) e.Use();
					break;
				case EventType.MouseUp:
					if (hotControl == id)
					{
						hotControl = 0;
						e.Use();
						return !repeat && Inside(r, e.mousePosition);
					}
					break;
				case EventType.Repaint:
					Draw("button", r, text, tex, style);
					return repeat && hotControl == id && Inside(r, e.mousePosition);
			}
			return false;
		}

		static void DoLabel(string kind, Rect r, string text, Texture tex, GUIStyle style)
		{
			if (kind == "box") ++lastId;
			if (Event.current != null && Event.current.type == EventType.Repaint) Draw(kind, r, text, tex, style);
		}

		// ---- Button ----
		public static bool Button(Rect r, string text) { return DoButton(r, text, null, null, false); }
		public static bool Button(Rect r, string text, GUIStyle style) { return DoButton(r, text, null, style, false); }
		public static bool Button(Rect r, Texture image) { return DoButton(r, null, image, null, false); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return DoButton(r, null, image, style, false); }
		public static bool Button(Rect r, GUIContent content) { return DoButton(r, content?.text, content?.image, null, false); }
		public static bool Button(Rect r, GUIContent content, GUIStyle style) { return DoButton(r, content?.text, content?.image, style, false); }

		// ---- RepeatButton ----
		public static bool RepeatButton(Rect r, string text) { return DoButton(r, text, null, null, true); }
		public static bool RepeatButton(Rect r, string text, GUIStyle style) { return DoButton(r, text, null, style, true); }
		public static bool RepeatButton(Rect r, Texture image) { return DoButton(r, null, image, null, true); }
		public static bool RepeatButton(Rect r, Texture image, GUIStyle style) { return DoButton(r, null, image, style, true); }
		public static bool RepeatButton(Rect r, GUIContent content) { return DoButton(r, content?.text, content?.image, null, true); }
		public static bool RepeatButton(Rect r, GUIContent content, GUIStyle style) { return DoButton(r, content?.text, content?.image, style, true); }

		// ---- Label ----
		public static void Label(Rect r, string text) { DoLabel("label", r, text, null, null); }
		public static void Label(Rect r, string text, GUIStyle style) { DoLabel("label", r, text, null, style); }
		public static void Label(Rect r, Texture image) { DoLabel("label", r, null, image, null); }
		public static void Label(Rect r, Texture image, GUIStyle style) { DoLabel("label", r, null, image, style); }
		public static void Label(Rect r, GUIContent content) { DoLabel("label", r, content?.text, content?.image, null); }
		public static void Label(Rect r, GUIContent content, GUIStyle style) { DoLabel("label", r, content?.text, content?.image, style); }

		// ---- Box ----
		public static void Box(Rect r, string text) { DoLabel("box", r, text, null, null); }
		public static void Box(Rect r, string text, GUIStyle style) { DoLabel("box", r, text, null, style); }
		public static void Box(Rect r, Texture image) { DoLabel("box", r, null, image, null); }
		public static void Box(Rect r, Texture image, GUIStyle style) { DoLabel("box", r, null, image, style); }
		public static void Box(Rect r, GUIContent content) { DoLabel("box", r, content?.text, content?.image, null); }
		public static void Box(Rect r, GUIContent content, GUIStyle style) { DoLabel("box", r, content?.text, content?.image, style); }

		// ---- DrawTexture ----
		public static void DrawTexture(Rect r, Texture image) { DoLabel("texture", r, null, image, null); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { DoLabel("texture", r, null, image, null); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) { DoLabel("texture", r, null, image, null); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend, float imageAspect) { DoLabel("texture", r, null, image, null); }

		// ---- HorizontalSlider ----
		public static float HorizontalSlider(Rect r, float value, float leftValue, float rightValue)
		{
			return DoSlider(r, value, leftValue, rightValue, null);
		}
		public static float HorizontalSlider(Rect r, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			return DoSlider(r, value, leftValue, rightValue, slider);
		}

		static float ValueAt(Rect r, float x, float left, float right)
		{
			float f = r.width > 0f ? (x - r.x) / r.width : 0f;
			if (f < 0f) f = 0f;
			if (f > 1f) f = 1f;
			return left + (right - left) * f;
		}

		static float DoSlider(Rect r, float value, float left, float right, GUIStyle style)
		{
			int id = ++lastId;
			Event e = Event.current;
			if (e == null) return value;
			switch (e.type)
			{
				case EventType.MouseDown:
					if (enabled && Inside(r, e.mousePosition))
					{
						hotControl = id;
						e.Use();
						changed = true;
						return ValueAt(r, e.mousePosition.x, left, right);
					}
					break;
				case EventType.MouseDrag:
					if (hotControl == id)
					{
						e.Use();
						changed = true;
						return ValueAt(r, e.mousePosition.x, left, right);
					}
					break;
				case EventType.MouseUp:
					if (hotControl == id) { hotControl = 0; e.Use(); }
					break;
				case EventType.Repaint:
					Draw("slider", r, value.ToString("0.###", CultureInfo.InvariantCulture), null, style);
					break;
			}
			return value;
		}
	}
}
