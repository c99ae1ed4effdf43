using UnityEngine;

/// <summary>
/// A hilly ground for the tutorial's ground objects ("marken"). Generate raises heights by midpoint
/// displacement on a small square grid, turns them into a density grid (below the ground is
/// inside) and meshes it with TerrainMeshGenerator into the object's MeshFilter.
/// </summary>
public class MidpointDisplaceLandscape : MonoBehaviour
{
	/// <summary>
	/// Given to the renderer by Generate. tutorial sets it first.
	/// </summary>
	public Material defaultMaterial;

	// The grid is 2^detail + 1 points a side, in mesh units of one per point.
	private int detail = 4;
	// Grid layers; the ground keeps a layer of air above its highest hill and ground below its lowest.
	private int height = 10;
	// Each halving of the step keeps this share of the displacement.
	private float roughness = 0.5f;

	/// <summary>
	/// Builds a new ground mesh, puts it in the MeshFilter and gives the renderer defaultMaterial.
	/// </summary>
	public void Generate()
	{
		int size = (1 << detail) + 1;
		float[,] ground = Displace(size);

		// Heights go between 1.5 and height - 2.5, so the surface lies inside the grid.
		float low = float.MaxValue, high = float.MinValue;
		foreach (float g in ground)
		{
			low = Mathf.Min(low, g);
			high = Mathf.Max(high, g);
		}
		float span = Mathf.Max(high - low, 0.0001f);
		float[,,] data = new float[size, height, size];
		for (int x = 0; x < size; x++)
			for (int z = 0; z < size; z++)
			{
				float top = 1.5f + (ground[x, z] - low) / span * (height - 4f);
				for (int y = 0; y < height; y++)
				{
					// A grid point right on the surface would give slivers of triangles, so none is.
					float above = y - top;
					if (Mathf.Abs(above) < 0.05f)
						above = above < 0f ? -0.05f : 0.05f;
					data[x, y, z] = above;
				}
			}

		Mesh mesh = new Mesh();
		TerrainMeshGenerator.FillMesh(ref mesh, data, size, height, 0f);

		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
			filter = gameObject.AddComponent<MeshFilter>();
		filter.mesh = mesh;
		Renderer ren = renderer;
		if (ren == null)
			ren = gameObject.AddComponent<MeshRenderer>();
		ren.material = defaultMaterial;
	}

	/// <summary>
	/// Diamond-square: random corners, then each square's centre and each edge's middle get the
	/// mean of their neighbours plus a random offset that shrinks with the step.
	/// </summary>
	private float[,] Displace(int size)
	{
		float[,] h = new float[size, size];
		int last = size - 1;
		float scale = 1f;
		h[0, 0] = Random.Range(-scale, scale);
		h[last, 0] = Random.Range(-scale, scale);
		h[0, last] = Random.Range(-scale, scale);
		h[last, last] = Random.Range(-scale, scale);
		for (int step = last; step > 1; step /= 2)
		{
			int half = step / 2;
			for (int x = half; x < last; x += step)
				for (int z = half; z < last; z += step)
					h[x, z] = (h[x - half, z - half] + h[x + half, z - half] + h[x - half, z + half] + h[x + half, z + half]) / 4f
						+ Random.Range(-scale, scale);
			for (int x = 0; x <= last; x += half)
				for (int z = (x / half) % 2 == 0 ? half : 0; z <= last; z += step)
				{
					float sum = 0f;
					int count = 0;
					if (x - half >= 0) { sum += h[x - half, z]; count++; }
					if (x + half <= last) { sum += h[x + half, z]; count++; }
					if (z - half >= 0) { sum += h[x, z - half]; count++; }
					if (z + half <= last) { sum += h[x, z + half]; count++; }
					h[x, z] = sum / count + Random.Range(-scale, scale);
				}
			scale *= roughness;
		}
		return h;
	}
}
