// Stand-in for the Unity engine (UnityEngine): its objects, components and the loop that Unity
// runs. No Unity here, so a host (the example, the tests) builds a scene and calls Engine.Frame.
// Physics and rendering are not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Clones the object, its children and its components (field values copied) at the place.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			// Clones get their behaviours' Awake and OnEnable on the next Frame here, while Unity
			// calls them during Instantiate itself.
			GameObject copy = source.Clone(null);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			Engine.destroys.Add((obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			(obj as GameObject ?? ((Component)obj).gameObject).kept = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly List<Component> components = new List<Component>();
		internal bool active = true, kept, alive = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		// An awakened behaviour whose object goes in or out of the hierarchy's active part hears of
		// it at once; one that goes out loses its coroutines.
		public void SetActive(bool value)
		{
			var before = Engine.Behaviours(this).Where(b => b.awoken).Select(b => (b, was: b.gameObject.activeInHierarchy)).ToList();
			active = value;
			foreach (var (b, was) in before)
			{
				if (was == b.gameObject.activeInHierarchy) continue;
				if (was) Engine.routines.RemoveAll(r => r.owner == b);
				Engine.Call(b, was ? "OnDisable" : "OnEnable");
			}
		}

		/// <summary>
		/// A message that no script has is ignored here, while Unity's default logs an error for a
		/// missing receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null here, unlike Unity, which throws.
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, active = active };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Skip(1)) copy.components.Add(c.CloneFor(copy));
			foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>()
		{
			// Inactive objects are searched too here, while Unity's GetComponentInChildren returns
			// only components on active objects.
			return Engine.Tree(gameObject).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}

		internal virtual Component CloneFor(GameObject owner)
		{
			// A shallow copy: fields that point into the copied object still point at the
			// originals here, while Unity's Instantiate points them at the clones.
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = new Quaternion(0, 0, 0, 1);

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Time.time + time));
		}

		// Runs to the first yield at once; Engine.Frame resumes it.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Step(new Engine.Routine { owner = this, body = routine });
		}

		internal override Component CloneFor(GameObject owner)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CloneFor(owner);
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	// The engine's part: one Frame call runs one frame of the game.
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static Action<string> loadScene;
		internal static string level;
		static int frameCount;
		internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public float until;
		}

		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in Live())
			{
				if (b.awoken || !b.gameObject.activeInHierarchy) continue;
				b.awoken = true;
				Call(b, "Awake");
				if (b.gameObject.activeInHierarchy) Call(b, "OnEnable");
			}
			foreach (MonoBehaviour b in Live())
			{
				if (b.started || !b.awoken || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				Call(b, "Start");
			}
			// FixedUpdate runs once each frame, right before Update, while Unity runs it on its
			// fixed timestep, which may be zero or several times in a frame.
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour b in Live()) if (b.started && b.gameObject.activeInHierarchy) Call(b, message);
			foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
			{
				invokes.Remove(due);
				if (due.owner.gameObject.alive) Call(due.owner, due.method);
			}
			foreach (Routine r in routines.Where(r => r.frame < frameCount && r.until <= Time.time).ToList())
			{
				routines.Remove(r);
				Step(r);
			}
			GUI.labels.Clear();
			foreach (MonoBehaviour b in Live()) if (b.started && b.gameObject.activeInHierarchy) Call(b, "OnGUI");
			foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
			{
				destroys.Remove(due);
				Remove(due.obj);
			}
			Input.buttonsDown.Clear();
			if (level == null) return;
			string name = level;
			level = null;
			foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Remove(o);
			loadScene?.Invoke(name);
		}

		// Removes every object, kept ones too, for a host that starts anew.
		public static void Clear()
		{
			foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) Remove(o);
			destroys.Clear();
			invokes.Clear();
			routines.Clear();
			level = null;
		}

		static List<MonoBehaviour> Live()
		{
			return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			return new[] { g }.Concat(g.transform.children.SelectMany(t => Tree(t.gameObject)));
		}

		internal static IEnumerable<MonoBehaviour> Behaviours(GameObject g)
		{
			return Tree(g).SelectMany(o => o.components.OfType<MonoBehaviour>());
		}

		// A message is found by name, public or not; what it throws is logged and the frame goes on.
		internal static void Call(MonoBehaviour b, string name, object arg = null)
		{
			if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m))
			{
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				methods[(b.GetType(), name)] = m;
			}
			if (m == null) return;
			try
			{
				if (m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator routine) b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static void Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) return;
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return;
			}
			r.frame = frameCount;
			r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
			routines.Add(r);
		}

		static void Remove(Object obj)
		{
			// Only whole objects are removed here, and destroying a component does nothing, while
			// Unity removes that component. The removed scripts get OnDisable but no OnDestroy,
			// which Unity also sends.
			if (!(obj is GameObject g) || !g.alive) return;
			foreach (MonoBehaviour b in Behaviours(g).ToList()) if (b.awoken && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
			foreach (GameObject o in Tree(g).ToList())
			{
				o.alive = false;
				objects.Remove(o);
				routines.RemoveAll(r => r.owner.gameObject == o);
			}
			g.transform.parent = null;
		}
	}
}
