// Stand-in for the Unity player loop: the frame, messages by name, coroutines, object copies and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static Action<string> log = Console.WriteLine;
		internal static int frameCount;
		internal static bool quit;
		internal static int pendingLevel = -1;
		internal static bool building;

		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		internal static IEnumerable<GameObject> Active() { return objects.Where(g => g.activeInHierarchy).ToArray(); }

		static IEnumerable<MonoBehaviour> Behaviours(GameObject go) { return go.components.OfType<MonoBehaviour>().ToArray(); }

		/// <summary>Empties the world: objects, coroutines, scenes loaded, time (tests start from here).</summary>
		internal static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); awoken.Clear(); started.Clear();
			frameCount = 0; quit = false; pendingLevel = -1; Time.time = 0f; Application.loadedLevel = 0;
		}

		// ---- messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
			return methods[(type, name)] = list.ToArray();
		}

		internal static bool Has(MonoBehaviour b, string name) { return Methods(b.GetType(), name).Length > 0; }

		/// <summary>Calls a method by name, picking the overload whose parameter takes the argument; returns its result.</summary>
		internal static object Invoke(MonoBehaviour b, string name, object arg, bool hasArg) { return Call(b, name, arg, hasArg, out _); }

		static object Call(MonoBehaviour b, string name, object arg, bool hasArg, out bool found)
		{
			MethodInfo[] candidates = Methods(b.GetType(), name);
			MethodInfo m = candidates.FirstOrDefault(c => c.GetParameters().Length == 1 && hasArg && Takes(c.GetParameters()[0].ParameterType, arg))
				?? candidates.FirstOrDefault(c => c.GetParameters().Length == 0)
				?? candidates.FirstOrDefault(c => c.GetParameters().Length == 1 && Takes(c.GetParameters()[0].ParameterType, arg));
			found = m != null;
			if (m == null) return null;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
		}

		static bool Takes(Type t, object arg) { return arg == null ? !t.IsValueType : t.IsInstanceOfType(arg); }

		internal static void LogException(Exception e) { log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		/// <summary>SendMessage: every behaviour of the object with that method gets it; IEnumerator results run as coroutines.</summary>
		internal static bool Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool any = false;
			if (go.activeInHierarchy)
				foreach (MonoBehaviour b in Behaviours(go))
				{
					if (!b) continue;
					object result = Call(b, name, arg, hasArg, out bool found);
					any |= found;
					if (result is IEnumerator routine) StartCoroutine(b, routine, null);
				}
			if (!any && options == SendMessageOptions.RequireReceiver) log("SendMessage " + name + " has no receiver!");
			return any;
		}

		/// <summary>A lifecycle message to one behaviour (Start and OnCollisionEnter may be coroutines).</summary>
		internal static void Message(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
		{
			if (!Has(b, name)) return;
			if (Call(b, name, arg, hasArg, out _) is IEnumerator routine) StartCoroutine(b, routine, null);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (Step(c)) coroutines.Add(c);
			return c;
		}

		/// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
		static bool Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return false; }
			}
			catch (Exception e)
			{
				LogException(e);
				c.done = true;
				return false;
			}
			object y = c.routine.Current;
			c.waitingFor = y is WaitForSeconds w ? Time.time + w.seconds : y is Coroutine ? y : (object)null;
			return true;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && (methodName == null || c.methodName == methodName)))
				c.done = true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.waitingFor is float until && Time.time < until - 1e-4f) continue;
				if (c.waitingFor is Coroutine inner && !inner.done) continue;
				if (!Step(c)) c.done = true;
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- life cycle ----

		/// <summary>A component was added: on an active object (outside a scene build) it wakes at once.</summary>
		internal static void Attached(Component c)
		{
			if (c is MonoBehaviour b && c.gameObject.activeInHierarchy && !building) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!awoken.Add(b)) return;
			Message(b, "Awake");
			if (b && b.enabled && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !awoken.Contains(mb) || !b.gameObject.activeInHierarchy) return;
			Message(mb, b.enabled ? "OnEnable" : "OnDisable");
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToArray())
				foreach (GameObject g in Tree(t.gameObject)) yield return g;
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.activeInHierarchy == wasActive || building) return;
			foreach (GameObject g in Tree(go))
				foreach (MonoBehaviour b in Behaviours(g))
				{
					if (wasActive)
					{
						if (b.enabled && awoken.Contains(b)) Message(b, "OnDisable");
						foreach (Coroutine c in coroutines.Where(c => c.owner == (object)b)) c.done = true;
					}
					else if (!awoken.Contains(b)) Wake(b);
					else if (b.enabled) Message(b, "OnEnable");
				}
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return Active().SelectMany(Behaviours).Where(b => b && b.enabled && started.Contains(b)).ToArray();
		}

		static void CallAll(string name)
		{
			foreach (MonoBehaviour b in Running())
				if (b && b.enabled && b.gameObject.activeInHierarchy) Message(b, name);
		}

		static void StartNew()
		{
			foreach (MonoBehaviour b in Active().SelectMany(Behaviours).Where(b => b && b.enabled && awoken.Contains(b) && !started.Contains(b)).ToArray())
			{
				started.Add(b);
				Message(b, "Start");
			}
		}

		/// <summary>One frame: Start, FixedUpdate and physics, Update, coroutines, LateUpdate, the GUI passes, then destroys and loads.</summary>
		internal static void Frame()
		{
			// Time moves a fixed 1/30 s each frame rather than by real elapsed time as in Unity,
			// so WaitForSeconds(0.1f) resumes on the third frame after it is yielded; the 1e-4
			// tolerances in RunCoroutines and DestroyDue keep float rounding from pushing that to
			// a fourth.
			Time.time += Time.deltaTime;
			StartNew();
			// FixedUpdate and the physics step run exactly once per frame; Unity runs them zero or
			// more times to keep pace with the fixed timestep.
			CallAll("FixedUpdate");
			Physics.Simulate(Time.fixedDeltaTime);
			MouseMessages();
			CallAll("Update");
			RunCoroutines();
			CallAll("LateUpdate");
			MonoBehaviour[] gui = Running().Where(b => Has(b, "OnGUI")).ToArray();
			GUI.RunPasses(() => { foreach (MonoBehaviour b in gui) if (b && b.enabled && b.gameObject.activeInHierarchy) Message(b, "OnGUI"); });
			Input.EndFrame();
			frameCount++;
			DestroyDue();
			if (pendingLevel >= 0) LoadNow(pendingLevel);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object o, float time) { destroyQueue.Add((o, time)); }

		static void DestroyDue()
		{
			var due = destroyQueue.Where(d => d.time <= Time.time + 1e-4f).ToArray();
			destroyQueue.RemoveAll(d => d.time <= Time.time + 1e-4f);
			foreach (var d in due) DestroyNow(d.obj);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				bool was = go.activeInHierarchy;
				foreach (GameObject g in Tree(go).Reverse().ToArray())
				{
					// Only behaviours that were enabled on an active object get OnDisable and
					// OnDestroy here; Unity also sends OnDestroy to an awoken behaviour that is
					// disabled.
					foreach (MonoBehaviour b in Behaviours(g))
						if (was && b.enabled && awoken.Contains(b)) { Message(b, "OnDisable"); Message(b, "OnDestroy"); }
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (o is Component c)
			{
				// Destroying a single component sends it OnDisable but no OnDestroy, which Unity
				// would send.
				if (c is MonoBehaviour b && b.enabled && awoken.Contains(b) && c.gameObject.activeInHierarchy) Message(b, "OnDisable");
				c.gameObject.components.Remove(c);
				Forget(c);
			}
			else o.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour b) { awoken.Remove(b); started.Remove(b); foreach (Coroutine r in coroutines.Where(r => r.owner == (object)b)) r.done = true; }
		}

		// ---- scenes ----

		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }

		/// <summary>Loads a scene now: all objects not kept are destroyed, the scene is built, then Awake, OnLevelWasLoaded, Start.</summary>
		internal static void LoadNow(int index, bool announce = true)
		{
			pendingLevel = -1;
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(go);
			destroyQueue.RemoveAll(d => !d.obj);
			Application.loadedLevel = index;
			var before = new HashSet<GameObject>(objects);
			building = true;
			// An index outside the scene list builds nothing, yet the old objects are already gone
			// and the index still becomes loadedLevel; Unity refuses such a load with an error.
			try { if (index >= 0 && index < scenes.Count) scenes[index].build(); }
			finally { building = false; }
			GameObject[] built = objects.Where(g => !before.Contains(g)).ToArray();
			foreach (GameObject g in built.Where(g => g.activeInHierarchy))
				foreach (MonoBehaviour b in Behaviours(g)) Wake(b);
			if (announce)
				foreach (MonoBehaviour b in Active().SelectMany(Behaviours).ToArray())
					if (b && b.enabled) Message(b, "OnLevelWasLoaded", index, true);
		}

		// ---- copies ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is GameObject go) return CloneObject(go, position, rotation);
			if (original is Component c)
			{
				GameObject copy = CloneObject(c.gameObject, position, rotation);
				return copy.components[c.gameObject.components.IndexOf(c)];
			}
			return original == null ? null : original.CloneAsset();
		}

		static GameObject CloneObject(GameObject original, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CopyTree(original, null, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			finally { building = wasBuilding; }
			copy.name = original.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			// A copy of a registered asset is always switched on, even when the asset's root was
			// inactive; Unity's copy keeps the prefab's own active state.
			if (original.asset) copy.SetActiveQuiet(true);
			if (!building && copy.activeInHierarchy)
				foreach (GameObject g in Tree(copy).Where(g => g.activeInHierarchy).ToArray())
					foreach (MonoBehaviour b in Behaviours(g)) Wake(b);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, isStatic = original.isStatic };
			copy.SetActiveQuiet(original.activeSelf);
			map[original] = copy;
			Transform t = copy.transform;
			map[original.transform] = t;
			if (parent != null) { t.SetParentQuiet(parent); }
			t.localPosition = original.transform.localPosition;
			t.localRotation = original.transform.localRotation;
			t.localScale = original.transform.localScale;
			foreach (Component c in original.components.Skip(1))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in original.transform.children.ToArray()) CopyTree(child.gameObject, t, map);
			return copy;
		}

		/// <summary>Copies what Unity serialises: public and [SerializeField] fields, references inside the copy pointing at the copy.</summary>
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					bool engine = t.Assembly == typeof(Engine).Assembly;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.IsNotSerialized || f.Name == "<gameObject>k__BackingField" || !Serialized(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static bool Serialized(Type t)
		{
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
				|| (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		// OnMouseDown and OnMouseDrag: the left button over an object's collider, seen through Camera.main.
		static GameObject mouseTarget;
		/// <summary>
		/// Only the left button's press and drag are sent; OnMouseUp, OnMouseEnter, OnMouseOver and
		/// OnMouseExit never are, unlike in Unity.
		/// </summary>
		static void MouseMessages()
		{
			if (Input.GetMouseButtonDown(0))
			{
				mouseTarget = null;
				RaycastHit hit;
				if (Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
				{
					mouseTarget = hit.collider.gameObject;
					Send(mouseTarget, "OnMouseDown", null, false, SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (Input.GetMouseButton(0) && mouseTarget) Send(mouseTarget, "OnMouseDrag", null, false, SendMessageOptions.DontRequireReceiver);
			else mouseTarget = null;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			return v;
		}
	}
}
