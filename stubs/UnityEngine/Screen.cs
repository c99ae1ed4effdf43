// Stand-in for Unity's Screen: a settable screen size (default 1920x1080) and orientation flags.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		LandscapeLeft = 3,
		AutoRotation = 5
	}

	public static class Screen
	{
		static int w = 1920, h = 1080;

		public static int width { get { return w; } }
		public static int height { get { return h; } }

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;

		internal static void Set(int width, int height)
		{
			w = width;
			h = height;
		}
	}
}
