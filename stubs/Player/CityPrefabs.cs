// Stand-in for the game's prefabs besides the rivals: the marker ball, the tower, the missiles and fireballs, debris, the tower
// extent, the explosion and fire, the scrap car, the fine waters and the crow, with the components the scripts get from them.
using UnityEngine;

namespace Player
{
	internal static partial class Prefabs
	{
		static partial void RegisterPrefabs()
		{
			// The claim ball: falls onto a roof, lights up and spreads its colour (markingSphere). It lets taps through to the roof.
			GameObject marking = Prefab("marking", "markingball", typeof(MeshRenderer), typeof(SphereCollider), typeof(Rigidbody), typeof(Light),
				typeof(AudioSource), typeof(markingSphere));
			marking.layer = LayerMask.NameToLayer("Ignore Raycast");
			Resources.Register("marking", marking);

			// The tower: its sphere is the reach that blocks others; the light and the model take the builder's colour.
			GameObject minaret = Prefab("minaret", "minaret", typeof(SphereCollider), typeof(sphereGravity));
			minaret.GetComponent<sphereGravity>().enabled = false;
			Child(minaret, "minaret light", typeof(Light));
			Child(minaret, "minaret model", typeof(SkinnedMeshRenderer));
			Resources.Register("minaret", minaret);

			Resources.Register("towerExtent", Prefab("towerExtent", "Untagged", typeof(MeshRenderer)));
			Resources.Register("Cannonball", Prefab("Cannonball", "Untagged", typeof(MeshRenderer), typeof(SphereCollider), typeof(Rigidbody), typeof(Light)));
			Resources.Register("debris", Prefab("debris", "Untagged", typeof(MeshRenderer), typeof(Rigidbody), typeof(debris)));
			GameObject explosion = Prefab("Explosion", "Untagged", typeof(Light), typeof(explosin));
			explosion.GetComponent<Light>().range = 200f;
			Resources.Register("Explosion", explosion);
			Resources.Register("fire", Prefab("fire", "Untagged", typeof(Light)));
			GameObject car = Prefab("Skrotbil", "car", typeof(MeshRenderer), typeof(BoxCollider));
			car.transform.localScale = new Vector3(4f, 2f, 8f);
			Resources.Register("Skrotbil", car);
			// The fine waters are untagged: the scene's plain water keeps the "water" tag, so a night swap is not undone by day water.
			Resources.Register("daywaterfine", Prefab("daywaterfine", "Untagged", typeof(MeshRenderer)));
			Resources.Register("nightwaterfine", Prefab("nightwaterfine", "Untagged", typeof(MeshRenderer)));
			Resources.Register("korp", Prefab("korp", "Untagged", typeof(MeshRenderer)));

			// The player's missile, steered by its joystick; the camera behind it is the joystick's pivot.
			GameObject missile = Prefab("Cannonball 1", "Untagged", typeof(MeshRenderer), typeof(SphereCollider), typeof(Rigidbody),
				typeof(projectile), typeof(ProjectileJoystick));
			missile.GetComponent<SphereCollider>().radius = 1.5f;
			missile.GetComponent<ProjectileJoystick>().areaTexture = Resources.Load("background") as Texture;
			missile.GetComponent<ProjectileJoystick>().touchTexture = Resources.Load("backgroundsel") as Texture;
			Child(missile, "missile camera", typeof(Camera)).tag = "projectileCamera";
			Resources.Register("Cannonball 1", missile);
		}

		static GameObject Child(GameObject parent, string name, params System.Type[] components)
		{
			var go = new GameObject(name, components);
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			return go;
		}
	}
}
