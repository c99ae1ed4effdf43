// Stand-in for Unity's assets and renderers: blank materials, textures, sounds, fonts and meshes that hold their values.
using System;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader, never null; Unity's Shader.Find gives null for a name it
		/// doesn't know.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
		public Material() : this((Shader)null) { }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 1;
		public virtual int height { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void SetPixels(Color[] colors) { colors.CopyTo(pixels, 0); }
		// Coordinates outside the texture repeat, as with Unity's default wrap mode.
		public void SetPixel(int x, int y, Color c) { pixels[(y % height + height) % height * width + (x % width + width) % width] = c; }
		/// <summary>
		/// Clamps out-of-range coordinates to the edge, unlike SetPixel above; Unity's GetPixel
		/// repeats them under the default wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		/// <summary>
		/// Does nothing, since GetPixel reads the pixel array directly; Unity uploads the pixels to
		/// the GPU here.
		/// </summary>
		public void Apply() { }
		internal override Object CloneAsset() { var copy = (Texture2D)base.CloneAsset(); copy.pixels = (Color[])pixels.Clone(); return copy; }
	}

	public enum TextureFormat { ARGB32 = 5 }

	public class UnityException : Exception { }

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class Font : Object { }

	public class TextAsset : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; normals = new Vector3[0]; }
		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 n = Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]);
				for (int k = 0; k < 3; k++) normals[triangles[i + k]] += n;
			}
			for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
		}
		/// <summary>
		/// Does nothing: this Mesh keeps no bounds.
		/// </summary>
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] bool ownMaterial;

		/// <summary>As in Unity, the first read gives this renderer a copy of its shared material of its own.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = false; }
		}

		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
}
