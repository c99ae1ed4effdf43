using System.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EngineTests
	{
		class Counter : MonoBehaviour
		{
			public int updates;
			public GameObject child;
			public readonly System.Collections.Generic.List<string> calls = new System.Collections.Generic.List<string>();
			void Awake() { calls.Add("Awake"); }
			void OnLevelWasLoaded(int level) { calls.Add("Loaded" + level); }
			void Start() { calls.Add("Start"); }
			void Update() { updates++; }
			void Hit(int n) { calls.Add("int" + n); }
			void Hit(string s) { calls.Add("string" + s); }
			IEnumerator Later() { yield return new WaitForSeconds(1f); calls.Add("Later"); }
		}

		[Fact]
		public void SceneLoadRunsAwakeThenOnLevelWasLoadedThenStart()
		{
			Harness.Boot(0);
			Engine.scenes.Add(("probe", () => new GameObject("probe").AddComponent<Counter>()));
			Application.LoadLevel("probe");
			Engine.Frame();
			Counter c = Object.FindObjectOfType<Counter>();
			Assert.Equal(new[] { "Awake", "Loaded" + (Engine.scenes.Count - 1) }, c.calls);
			Engine.Frame();
			Assert.Equal("Start", c.calls[2]);
			Assert.Equal(1, c.updates);
		}

		[Fact]
		public void MessagesPickOverloadsAndStartCoroutines()
		{
			Harness.Boot(0);
			var go = new GameObject("m");
			Counter c = go.AddComponent<Counter>();
			go.SendMessage("Hit", 3);
			go.SendMessage("Hit", "x");
			go.SendMessage("Later");
			for (int i = 0; i < 29; i++) Engine.Frame();
			Assert.DoesNotContain("Later", c.calls);
			Engine.Frame();
			Assert.Equal(new[] { "Awake", "int3", "stringx", "Start", "Later" }, c.calls);
		}

		[Fact]
		public void DestroyedObjectsEqualNullAtFrameEndAndClonesCopyFields()
		{
			Harness.Boot(0);
			var go = new GameObject("orig");
			new GameObject("kid").transform.parent = go.transform;
			Counter c = go.AddComponent<Counter>();
			c.updates = 7;
			c.child = go.transform.GetChild(0).gameObject;
			var copy = (GameObject)Object.Instantiate(go);
			Counter cc = copy.GetComponent<Counter>();
			Assert.Equal("orig(Clone)", copy.name);
			Assert.Equal(7, cc.updates);
			Assert.Same(copy.transform.GetChild(0).gameObject, cc.child);
			Object.Destroy(go);
			Assert.True(go != null);
			Engine.Frame();
			Assert.True(go == null);
			Assert.False(c);
		}
	}
}
