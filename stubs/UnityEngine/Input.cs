// Stand-in for Unity's Input (mouse, keys, scroll wheel, touches) fed by the start one frame at a time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode
	{
		Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Delete = 127,
		KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public static class Input
	{
		// A mouse event of this frame, for the IMGUI passes (position from the bottom left).
		internal struct MouseEvent
		{
			public EventType type;
			public Vector2 position;
		}

		static Vector2 mouse;
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static readonly HashSet<string> keysHeld = new HashSet<string>(), keysDown = new HashSet<string>();
		static float scroll;
		static readonly List<Touch> frameTouches = new List<Touch>();
		internal static readonly List<MouseEvent> events = new List<MouseEvent>();

		// As on a phone: the first finger also presses and releases mouse button 0.
		internal static bool simulateMouseWithTouches = true;

		// ---- what the scripts read ----

		public static Vector3 mousePosition { get { return new Vector3(mouse.x, mouse.y, 0f); } }

		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && held[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && down[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && up[button]; }

		static int ButtonOf(string name)
		{
			switch (name)
			{
				case "Fire1": return 0;
				case "Fire2": return 1;
				case "Fire3": return 2;
				default: return -1;
			}
		}
		public static bool GetButtonDown(string name) { return GetMouseButtonDown(ButtonOf(name)); }
		public static bool GetButtonUp(string name) { return GetMouseButtonUp(ButtonOf(name)); }

		public static bool GetKey(string name) { return keysHeld.Contains(KeyName(name)); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(KeyName(key)); }

		public static float GetAxis(string axis)
		{
			switch (axis)
			{
				case "Mouse ScrollWheel": return scroll;
				case "Horizontal": return (GetKey("right") || GetKey("d") ? 1f : 0f) - (GetKey("left") || GetKey("a") ? 1f : 0f);
				case "Vertical": return (GetKey("up") || GetKey("w") ? 1f : 0f) - (GetKey("down") || GetKey("s") ? 1f : 0f);
				default: return 0f;
			}
		}

		public static Touch[] touches { get { return frameTouches.ToArray(); } }
		public static int touchCount { get { return frameTouches.Count; } }

		// ---- key names: Unity's GetKey names; KeyCode names map to the same keys ----

		internal static string KeyName(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.Backspace: return "backspace";
				case KeyCode.Tab: return "tab";
				case KeyCode.Return: return "return";
				case KeyCode.Escape: return "escape";
				case KeyCode.Space: return "space";
				case KeyCode.Delete: return "delete";
				case KeyCode.KeypadEnter: return "enter";
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.RightArrow: return "right";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.Insert: return "insert";
				case KeyCode.Home: return "home";
				case KeyCode.End: return "end";
				case KeyCode.PageUp: return "page up";
				case KeyCode.PageDown: return "page down";
				case KeyCode.RightShift: return "right shift";
				case KeyCode.LeftShift: return "left shift";
				case KeyCode.RightControl: return "right ctrl";
				case KeyCode.LeftControl: return "left ctrl";
				case KeyCode.RightAlt: return "right alt";
				case KeyCode.LeftAlt: return "left alt";
				case KeyCode.Menu: return "menu";
				case KeyCode.Mouse0: return "mouse 0";
				case KeyCode.Mouse1: return "mouse 1";
				case KeyCode.Mouse2: return "mouse 2";
				default: return key.ToString().ToLowerInvariant();
			}
		}

		// Accepts Unity's key names ("page up", "escape") and KeyCode names ("PageUp", "Escape", "UpArrow").
		internal static string KeyName(string name)
		{
			if (name == null) return "";
			string n = name.Trim();
			KeyCode code;
			if (n.Length > 1 && char.IsLetter(n[0]) && !n.Contains(" ") && Enum.TryParse(n, true, out code) && Enum.IsDefined(typeof(KeyCode), code))
				return KeyName(code);
			return n.ToLowerInvariant();
		}

		// ---- fed by the start (all internal) ----

		// Moves the pointer (screen point from the bottom left, as Input.mousePosition).
		internal static void SetMouse(Vector2 posFromBottomLeft)
		{
			bool moved = posFromBottomLeft.x != mouse.x || posFromBottomLeft.y != mouse.y;
			mouse = posFromBottomLeft;
			if (moved)
				for (int b = 0; b < 3; b++)
					if (held[b]) { events.Add(new MouseEvent { type = EventType.MouseDrag, position = mouse }); break; }
		}

		// Presses mouse button b (0 left, 1 right, 2 middle) at the current pointer; nothing if already held.
		internal static void PressButton(int b)
		{
			if (b < 0 || b > 2 || held[b]) return;
			held[b] = true;
			down[b] = true;
			events.Add(new MouseEvent { type = EventType.MouseDown, position = mouse });
		}

		// Releases mouse button b at the current pointer; nothing if not held.
		internal static void ReleaseButton(int b)
		{
			if (b < 0 || b > 2 || !held[b]) return;
			held[b] = false;
			up[b] = true;
			events.Add(new MouseEvent { type = EventType.MouseUp, position = mouse });
		}

		// A key pressed for this frame: GetKey and GetKeyDown true this frame.
		internal static void PressKey(string name)
		{
			string n = KeyName(name);
			keysHeld.Add(n);
			keysDown.Add(n);
		}

		// Mouse ScrollWheel axis for this frame.
		internal static void SetScroll(float amount) { scroll = amount; }

		// A touch for this frame. It moves the mouse; the first finger (fingerId 0) also presses
		// mouse button 0 on Began and releases it on Ended/Canceled when simulateMouseWithTouches.
		internal static void AddTouch(Vector2 pos, TouchPhase phase) { AddTouch(pos, phase, 0); }

		internal static void AddTouch(Vector2 pos, TouchPhase phase, int fingerId)
		{
			frameTouches.Add(new Touch { fingerId = fingerId, position = pos, phase = phase });
			if (fingerId != 0) return;
			SetMouse(pos);
			if (!simulateMouseWithTouches) return;
			if (phase == TouchPhase.Began) PressButton(0);
			else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) ReleaseButton(0);
		}

		// Called by the engine at the end of each frame: clears this frame's Down/Up flags, keys, scroll, touches, events.
		internal static void EndFrame()
		{
			for (int b = 0; b < 3; b++) { down[b] = false; up[b] = false; }
			foreach (string k in keysDown) keysHeld.Remove(k);
			keysDown.Clear();
			scroll = 0f;
			frameTouches.Clear();
			events.Clear();
		}

		// Back to nothing pressed, pointer at the origin (for tests).
		internal static void Reset()
		{
			EndFrame();
			for (int b = 0; b < 3; b++) held[b] = false;
			keysHeld.Clear();
			mouse = new Vector2(0f, 0f);
		}
	}
}
