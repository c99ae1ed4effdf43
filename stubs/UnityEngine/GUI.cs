// Stand-in for Unity's immediate-mode GUI (IMGUI): passes per event, buttons, labels, sliders, and the drawn screen kept as a list.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter }

	public enum FontStyle { Bold }

	public enum ScaleMode { ScaleToFit }

	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseDrag = 3,
		Repaint = 7, Layout = 8, Used = 12
	}

	public class Event
	{
		public static Event current { get; internal set; }

		public EventType type { get; set; }
		// GUI coordinates: measured from the top left of the screen.
		public Vector2 mousePosition { get; set; }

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
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool stretchWidth = true;
		public bool stretchHeight;
		public float fixedWidth;
		public float fixedHeight;
		public RectOffset border = new RectOffset();
		public RectOffset overflow = new RectOffset();

		public GUIStyle() { }
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;

		public GUIContent(string text) { this.text = text; }
	}

	// One thing the Repaint pass drew: kind is "label", "button", "box", "texture" or "slider".
	internal class DrawnItem
	{
		public string kind;
		public Rect rect;
		public string text;          // the text, else the texture's name (slider: its value)
		public string texture;       // name of the texture drawn, if any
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
		public static Color contentColor { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static bool enabled { get; set; } = true;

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
				Pass(EventType.Layout, ev.position, onGUI);
				Pass(ev.type, ev.position, onGUI);
				if (ev.type == EventType.MouseUp) hotControl = 0;
			}
			Vector3 m = Input.mousePosition;
			Vector2 now = new Vector2(m.x, m.y);
			Pass(EventType.Layout, now, onGUI);
			Pass(EventType.Repaint, now, onGUI);
			Event.current = null;
		}

		static void Pass(EventType type, Vector2 fromBottomLeft, Action onGUI)
		{
			Event.current = new Event { type = type, mousePosition = new Vector2(fromBottomLeft.x, Screen.height - fromBottomLeft.y) };
			lastId = 0;
			contentColor = new Color(1f, 1f, 1f, 1f);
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
				style = style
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

		// ---- RepeatButton ----
		public static bool RepeatButton(Rect r, Texture image) { return DoButton(r, null, image, null, true); }

		// ---- Label ----
		public static void Label(Rect r, string text) { DoLabel("label", r, text, null, null); }
		public static void Label(Rect r, string text, GUIStyle style) { DoLabel("label", r, text, null, style); }

		// ---- Box ----
		public static void Box(Rect r, GUIContent content, GUIStyle style) { DoLabel("box", r, content?.text, content?.image, style); }

		// ---- DrawTexture ----
		public static void DrawTexture(Rect r, Texture image) { DoLabel("texture", r, null, image, null); }
		/// <summary>
		/// The mode and alphaBlend arguments are ignored in this stub, which records the texture
		/// over the whole of r; Unity's ScaleToFit draws the image inside r at its own aspect
		/// ratio.
		/// </summary>
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) { DoLabel("texture", r, null, image, null); }

		// ---- HorizontalSlider ----
		public static float HorizontalSlider(Rect r, float value, float leftValue, float rightValue)
		{
			return DoSlider(r, value, leftValue, rightValue, null);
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
						return ValueAt(r, e.mousePosition.x, left, right);
					}
					break;
				case EventType.MouseDrag:
					if (hotControl == id)
					{
						e.Use();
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
