using UnityEngine;

/// <summary>
/// The colour picker of the menu's settings. While settings is on it draws a colour area (hue
/// across, brightness down) in the free middle of the screen, and a press or a drag in it sets
/// SelectedColor to the colour under the pointer.
/// </summary>
public class therealColorPicker : MonoBehaviour
{
	/// <summary>
	/// The player's colour. Menu sets it at start and reads it every frame.
	/// </summary>
	public Color SelectedColor = Color.red;
	/// <summary>
	/// Menu's settings flag, set every frame.
	/// </summary>
	public bool settings;

	private Texture2D colorArea;
	private int textureWidth = 64;
	private int textureHeight = 32;

	void Update()
	{
		if (!settings)
			return;
		// Held down covers a press and a drag. Input.mousePosition counts y from the bottom.
		if (Input.GetMouseButton(0))
		{
			Vector2 pointer = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			Rect area = AreaRect();
			if (area.Contains(pointer))
				SelectedColor = ColorAt(area, pointer);
		}
	}

	void OnGUI()
	{
		if (settings)
			GUI.DrawTexture(AreaRect(), ColorArea());
	}

	/// <summary>
	/// The middle of the screen, clear of the settings controls: the buttons of column 1 end at
	/// 0.3 of the width, the sliders of column 5 start at 0.75, the status line starts below 0.63
	/// of the height.
	/// </summary>
	private Rect AreaRect()
	{
		return new Rect(0.32f * Screen.width, 0.2f * Screen.height, 0.36f * Screen.width, 0.4f * Screen.height);
	}

	/// <summary>
	/// The colour drawn at a GUI point (y from the top) of the area, with alpha 1.
	/// </summary>
	private Color ColorAt(Rect area, Vector2 point)
	{
		Texture2D tex = ColorArea();
		// Texture rows count from the bottom, as the area is drawn.
		int x = Mathf.Clamp((int)((point.x - area.x) / area.width * tex.width), 0, tex.width - 1);
		int y = Mathf.Clamp((int)((area.yMax - point.y) / area.height * tex.height), 0, tex.height - 1);
		Color c = tex.GetPixel(x, y);
		c.a = 1f;
		return c;
	}

	/// <summary>
	/// Made once: hue from red at the left round to red again, full brightness at the top down to
	/// black at the bottom.
	/// </summary>
	private Texture2D ColorArea()
	{
		if (colorArea == null)
		{
			colorArea = new Texture2D(textureWidth, textureHeight);
			for (int x = 0; x < textureWidth; x++)
				for (int y = 0; y < textureHeight; y++)
					colorArea.SetPixel(x, y, FromHue((float)x / textureWidth, (float)y / (textureHeight - 1)));
			colorArea.Apply();
		}
		return colorArea;
	}

	/// <summary>
	/// A fully saturated colour of hue h (0..1) and brightness v (0..1).
	/// </summary>
	private static Color FromHue(float h, float v)
	{
		float sector = h * 6f;
		int i = (int)sector % 6;
		float f = sector - (int)sector;
		float rising = v * f;
		float falling = v * (1f - f);
		switch (i)
		{
			case 0: return new Color(v, rising, 0f, 1f);
			case 1: return new Color(falling, v, 0f, 1f);
			case 2: return new Color(0f, v, rising, 1f);
			case 3: return new Color(0f, falling, v, 1f);
			case 4: return new Color(rising, 0f, v, 1f);
			default: return new Color(v, 0f, falling, 1f);
		}
	}
}
