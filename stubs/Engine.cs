// Stand-in for the Unity engine, which cannot run here: its objects, scene, lifecycle, coroutines,
// triggers and scene loading, with only the members that the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// As in the engine, a destroyed object equals null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			return Engine.Alive(a) ? (object)a == b : !Engine.Alive(b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return base.Equals(o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// ToString gives only the name here, while Unity's adds the type in parentheses after it.
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Clones the object with its children and components; references inside the copied tree
		/// point at the copies.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
		{
			var copies = new Dictionary<Object, Object>();
			GameObject copy = Engine.Copy(original, copies);
			foreach (var pair in copies)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					Engine.CopyFields(pair.Key, pair.Value, copies);
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.parent = parent;
			// The copy is always activated here, since Engine.Prefab stores prefabs inactive;
			// Unity gives the clone the original's active state.
			copy.SetActive(true);
			return copy;
		}

		/// <summary>
		/// Destruction is immediate here: OnDisable and OnDestroy run and the object reads as null
		/// at once, whereas Unity destroys at the end of the frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!Engine.Alive(o)) return;
			GameObject go = o as GameObject;
			var components = go != null ? go.Family().SelectMany(g => g.components).ToList() : new List<Component> { (Component)o };
			foreach (var c in components)
			{
				if (c.awake)
				{
					if (c.gameObject.activeInHierarchy) Engine.Send(c, false);
					Engine.Call(c, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			if (go != null)
			{
				foreach (var g in go.Family().ToList())
				{
					g.destroyed = true;
					Engine.objects.Remove(g);
				}
				go.transform.parent = null;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			Engine.objects.Add(this);
			transform = new Transform { gameObject = this };
			components.Add(transform);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; private set; }

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Engine.Activate(this, value);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Activate(c, true);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// The object itself first, then its children depth first, active or not.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			// Unity's overload without arguments skips inactive children; this one returns them
			// too.
			return Family().SelectMany(g => g.components).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		internal IEnumerable<GameObject> Family()
		{
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Family()));
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		}
	}

	public class Component : Object
	{
		internal bool awake;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

		/// <summary>
		/// The engine's own work for the component each frame, after the scripts' Update.
		/// </summary>
		internal virtual void Tick()
		{
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = this };
			if (Engine.Resume(co)) Engine.coroutines.Add(co);
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			Engine.coroutines.Remove(routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public int childCount { get { return children.Count; } }

		/// <summary>
		/// Positions are world positions: children do not follow their parent.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if ((object)parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if ((object)value != null) value.children.Add(this);
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void Rotate(Vector3 eulers)
		{
			rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		}

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			float yaw = (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg;
			float pitch = -(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
			rotation = Quaternion.Euler(pitch, yaw, 0);
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal float wakeTime;
		internal bool realtime;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime
	{
		internal readonly float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The host's side of the engine: scenes, prefabs and the frame loop.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Action> nextFrame = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static bool loading;
		static string pendingScene;
		internal static int loadedLevel;

		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		/// <summary>
		/// Registers a scene builder; scenes take build indices in the order they are added.
		/// </summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add((name, build));
		}

		/// <summary>
		/// Takes an object and its children out of play, inactive, to be cloned by Instantiate.
		/// </summary>
		public static GameObject Prefab(GameObject go)
		{
			go.SetActive(false);
			foreach (var g in go.Family())
			{
				g.inScene = false;
				objects.Remove(g);
			}
			return go;
		}

		/// <summary>
		/// Destroys the current scene and builds the named one; Awake and OnEnable run once it is
		/// built.
		/// </summary>
		public static void Load(string name)
		{
			pendingScene = null;
			foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) Object.Destroy(go);
			touching.Clear();
			loadedLevel = scenes.FindIndex(s => s.name == name);
			loading = true;
			scenes[loadedLevel].build();
			loading = false;
			foreach (var go in objects.Where(g => g.transform.parent == null && g.activeSelf).ToList()) Activate(go, true);
		}

		internal static void Request(string name)
		{
			pendingScene = name;
		}

		internal static string SceneName(int index)
		{
			return scenes[index].name;
		}

		/// <summary>
		/// Runs a call after the scripts' Update of the next frame.
		/// </summary>
		public static void NextFrame(Action action)
		{
			nextFrame.Add(action);
		}

		public static void Frame(float step)
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledDeltaTime = step;
			Time.unscaledTime += step;
			Input.NextFrame();
			var calls = nextFrame;
			nextFrame = new List<Action>();
			var routines = coroutines.ToList();
			var scripts = Live<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (var b in scripts.Where(b => !b.started))
			{
				b.started = true;
				if (Alive(b)) Call(b, "Start");
			}
			foreach (var b in scripts.Where(b => Alive(b) && b.enabled && b.gameObject.activeInHierarchy)) Call(b, "Update");
			foreach (var c in Live<Component>()) c.Tick();
			foreach (var co in routines)
			{
				if (!coroutines.Contains(co)) continue;
				if (!Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
				else if ((co.realtime ? Time.unscaledTime : Time.time) >= co.wakeTime && !Resume(co)) coroutines.Remove(co);
			}
			foreach (var call in calls) call();
			// Triggers are sent after Update, coroutines and next-frame calls here; Unity sends
			// them in its physics step, before Update.
			Triggers();
			if (pendingScene != null) Load(pendingScene);
		}

		static List<T> Live<T>()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();
		}

		/// <summary>
		/// Colliders are spheres; OnTriggerEnter goes to both objects when two begin to overlap.
		/// </summary>
		static void Triggers()
		{
			var colliders = Live<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
					// Any two live colliders trigger here, with none of the isTrigger or Rigidbody
					// checks that Unity makes; they overlap when the distance between centres is
					// under the sum of their radii.
					if ((a.transform.position - b.transform.position).magnitude >= a.radius + b.radius) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					foreach (var s in a.gameObject.GetComponents<MonoBehaviour>()) Call(s, "OnTriggerEnter", b);
					if (!b.gameObject.activeInHierarchy) continue;
					foreach (var s in b.gameObject.GetComponents<MonoBehaviour>()) Call(s, "OnTriggerEnter", a);
				}
			}
			touching = now;
		}

		internal static bool Alive(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		internal static bool Resume(Coroutine co)
		{
			if (!co.routine.MoveNext()) return false;
			object wait = co.routine.Current;
			co.realtime = wait is WaitForSecondsRealtime;
			// Any other yielded value resumes on the next frame; Unity waits for a yielded
			// Coroutine to finish instead.
			co.wakeTime = wait is WaitForSeconds ? Time.time + ((WaitForSeconds)wait).seconds
				: co.realtime ? Time.unscaledTime + ((WaitForSecondsRealtime)wait).seconds : Time.time;
			return true;
		}

		internal static void Activate(GameObject go, bool on)
		{
			if (loading || !go.inScene) return;
			foreach (var c in go.components.ToList()) Activate(c, on);
			foreach (var t in go.transform.children.ToList())
			{
				if (t.gameObject.activeSelf) Activate(t.gameObject, on);
			}
		}

		internal static void Activate(Component c, bool on)
		{
			if (loading || !c.gameObject.inScene) return;
			if (on && !c.awake)
			{
				c.awake = true;
				Call(c, "Awake");
			}
			Send(c, on);
		}

		internal static void Send(Component c, bool on)
		{
			if ((c as Behaviour)?.enabled != false) Call(c, on ? "OnEnable" : "OnDisable");
		}

		internal static void Call(Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m;
			var key = (c.GetType(), message);
			if (!methods.TryGetValue(key, out m))
			{
				methods[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
		}

		internal static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
		{
			var copy = new GameObject(original.name + (original.transform.parent == null ? "(Clone)" : ""));
			copy.SetActive(false);
			copy.tag = original.tag;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (var c in original.components.Where(c => !(c is Transform)))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObject = copy;
				copy.components.Add(cc);
				copies[c] = cc;
			}
			foreach (var child in original.transform.children)
			{
				GameObject childCopy = Copy(child.gameObject, copies);
				childCopy.transform.parent = copy.transform;
				childCopy.SetActive(child.gameObject.activeSelf);
			}
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			return copy;
		}

		internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Readonly fields hold the engine's own state of each copy.
					if (f.IsInitOnly) continue;
					object value = f.GetValue(from);
					var array = value as Array;
					if (array != null)
					{
						array = (Array)array.Clone();
						for (int i = 0; i < array.Length; i++) array.SetValue(Map(array.GetValue(i), copies), i);
						value = array;
					}
					f.SetValue(to, Map(value, copies));
				}
			}
		}

		static object Map(object value, Dictionary<Object, Object> copies)
		{
			Object o = value as Object, copy;
			return o != null && copies.TryGetValue(o, out copy) ? copy : value;
		}
	}
}
