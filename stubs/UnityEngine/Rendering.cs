// Stand-in for Unity's scene holders with no rendering: camera projection, lights, sound sources, sky, fog, GUI textures.
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1 }
	public enum AudioRolloffMode { Linear }
	public enum FogMode { Linear = 1, ExponentialSquared = 3 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		public static Camera main
		{
			get { return Engine.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
		}

		float Tan { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1f)) - transform.position);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((v.x / (v.z * Tan * Aspect) + 1f) * 0.5f * Screen.width, (v.y / (v.z * Tan) + 1f) * 0.5f * Screen.height, v.z);
		}

		/// <summary>The point p.z in front of the camera (along its view) that shows at screen point p.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float x = (2f * p.x / Screen.width - 1f) * Tan * Aspect, y = (2f * p.y / Screen.height - 1f) * Tan;
			return transform.position + transform.rotation * new Vector3(x * p.z, y * p.z, p.z);
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float maxDistance = 500f;
		public float dopplerLevel = 1f;
		public AudioRolloffMode rolloffMode;
		/// <summary>What this source played last (a blank stand-in makes no sound).</summary>
		internal AudioClip playing;
		internal int plays;
		float ends;
		/// <summary>A clip plays for its length (a looping one until stopped).</summary>
		public bool isPlaying { get { return playing != null && (loop || Time.time < ends); } }
		public void Play() { PlayOneShot(clip); }
		public void PlayOneShot(AudioClip c) { playing = c; plays++; ends = Time.time + (c != null ? c.length : 0f); }
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static bool fog;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static float fogStartDistance, fogEndDistance = 300f;
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.gray;
		public Rect pixelInset;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
	}
}
