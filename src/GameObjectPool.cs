using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive objects by prefab name so they can be handed out again instead of being
/// instantiated anew. Pools are found by name, so an object always carries its prefab's own name.
/// </summary>
public static class GameObjectPool
{
	private static Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

	/// <summary>
	/// Makes a pool ready for the prefab's kind. Spawn and Recycle also make one when it is missing.
	/// </summary>
	public static void Initialize(GameObject prefab)
	{
		if (prefab == null)
			return;
		GetPool(prefab.name);
	}

	/// <summary>
	/// Hands back an inactive pooled object of the prefab's kind, or instantiates one when there is
	/// none. Either way it is named like the prefab and active.
	/// </summary>
	public static GameObject Spawn(GameObject prefab)
	{
		List<GameObject> pool = GetPool(prefab.name);
		GameObject obj = null;
		// Objects destroyed since they were recycled (a scene change, an explosion) are dropped.
		while (pool.Count > 0 && obj == null)
		{
			obj = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
			if (!obj || obj.activeSelf)
				obj = null;
		}
		if (obj == null)
			obj = Object.Instantiate(prefab) as GameObject;
		obj.name = prefab.name;
		// A reused object starts at rest, as a new one would.
		if (obj.rigidbody != null)
			obj.rigidbody.velocity = Vector3.zero;
		obj.SetActive(true);
		return obj;
	}

	/// <summary>
	/// Deactivates the object and keeps it for the next Spawn of its kind. Objects that did not come
	/// from Spawn are taken in too. Recycling the same object twice keeps it once.
	/// </summary>
	public static void Recycle(GameObject obj)
	{
		if (!obj)
			return;
		obj.SetActive(false);
		List<GameObject> pool = GetPool(KindOf(obj.name));
		if (!pool.Contains(obj))
			pool.Add(obj);
	}

	/// <summary>
	/// Forgets every pool. Called as a level starts, when the objects of the last scene are gone.
	/// </summary>
	public static void clearup()
	{
		pools.Clear();
	}

	private static List<GameObject> GetPool(string kind)
	{
		List<GameObject> pool;
		if (!pools.TryGetValue(kind, out pool))
		{
			pool = new List<GameObject>();
			pools.Add(kind, pool);
		}
		return pool;
	}

	/// <summary>
	/// "Cannonball(Clone)" belongs to the "Cannonball" pool.
	/// </summary>
	private static string KindOf(string name)
	{
		while (name.EndsWith("(Clone)"))
			name = name.Substring(0, name.Length - "(Clone)".Length).TrimEnd();
		return name;
	}
}
