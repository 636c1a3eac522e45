// Engine stand-in (UnityEngine): objects, components, transforms and the one open scene with its
// frame loop. A plain stand-in that lets the game's scripts run; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Scene.Instantiate(original, position, rotation);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj) Scene.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keptOnLoad = true;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, startCalled;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Light light { get { return go.light; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public GUIText guiText { get { return go.guiText; } }

		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }

		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		// What the engine itself does to this component each frame (animation, for one).
		internal virtual void EngineTick() { }
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (awoken && go.Active) Scene.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal double resumeAt;
		internal Coroutine waitFor;
		internal int steppedFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Scene.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Scene.StartCoroutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, prefab, keptOnLoad;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Scene.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		internal bool InScene { get { return !destroyed && !transform.root.gameObject.prefab; } }
		internal bool Active
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.Active); }
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		// Host-only (the engine adds components from scene files): its Awake and Main run at
		// once when the object is active and in the scene.
		public T AddComponent<T>() where T : Component
		{
			var c = (Component)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			Scene.Awaken(c);
			return (T)c;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => {
				if (c.destroyed) return false;
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					if (t.Name == type) return true;
				return false;
			});
		}

		/// <summary>
		/// Unlike Unity, switching objects off here calls no OnDisable, and switching them back on
		/// calls OnEnable only on components never awoken before; Unity sends OnDisable and
		/// OnEnable to every enabled script whose object changes state.
		/// </summary>
		public void SetActiveRecursively(bool state)
		{
			foreach (var t in transform.Tree()) t.gameObject.activeSelf = state;
			if (state) foreach (var t in transform.Tree()) foreach (var c in t.gameObject.components.ToList()) if (!c.awoken) Scene.Awaken(c);
		}

		public static GameObject Find(string name)
		{
			// Unity treats a name with slashes as a path through the hierarchy; this stub only
			// compares whole names.
			return Scene.objects.FirstOrDefault(g => g.name == name && g.InScene && g.Active);
		}

		public void SendMessage(string methodName, object value)
		{
			// When no component has a method of that name, this stub does nothing, whereas Unity's
			// default options log an error that the message had no receiver.
			foreach (var c in components.ToList()) if (!c.destroyed) Scene.Call(c, methodName, value);
		}
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = new Vector3(1, 1, 1);
		Transform par;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = Unit(value); } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return par; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (par != null) par.children.Remove(this);
				par = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		internal Transform root { get { return par == null ? this : par.root; } }
		internal IEnumerable<Transform> Tree()
		{
			yield return this;
			foreach (var c in children.ToList()) foreach (var t in c.Tree()) yield return t;
		}

		internal Vector3 lossyScale { get { return par == null ? localScl : Vector3.Scale(par.lossyScale, localScl); } }

		public Vector3 position
		{
			get { return par == null ? localPos : par.rotation * Vector3.Scale(par.lossyScale, localPos) + par.position; }
			set
			{
				if (par == null) { localPos = value; return; }
				Vector3 v = Quaternion.Inverse(par.rotation) * (value - par.position), s = par.lossyScale;
				localPos = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return par == null ? localRot : par.rotation * localRot; }
			set { localRot = Unit(par == null ? value : Quaternion.Inverse(par.rotation) * value); }
		}

		// Rotations are kept at unit length, whatever is assigned.
		static Quaternion Unit(Quaternion q)
		{
			double m = Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m < 1e-6 ? Quaternion.identity : new Quaternion((float)(q.x / m), (float)(q.y / m), (float)(q.z / m), (float)(q.w / m));
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		// Degrees about the object's own axes.
		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRot * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		/// <summary>
		/// Only direct children are searched and a name is matched whole, whereas Unity's
		/// Transform.Find also takes a slash-separated path to deeper children.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name && !c.destroyed); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public static class Time
	{
		internal static int frame;
		/// <summary>
		/// Every frame lasts exactly 0.02 seconds here, and Step runs FixedUpdate once before each
		/// Update; in Unity deltaTime varies from frame to frame and FixedUpdate may run zero or
		/// several times per frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return (float)(frame * 0.02); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// The one open scene: what is in it, and what one frame does.
	static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Component> loading;
		internal static bool levelPending;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Clear()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			loading = null;
			levelPending = false;
		}

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = found;
		}

		// Calls a message on one component, found by name whatever its visibility; one that
		// returns IEnumerator runs as a coroutine. A throw is reported and the frame goes on.
		internal static void Call(Component c, string name, object arg)
		{
			if (!(c is MonoBehaviour mb)) return;
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return;
			try
			{
				var ps = m.GetParameters();
				object result = m.Invoke(c, ps.Length == 0 ? null : new[] { Boo.Lang.Runtime.RuntimeServices.Coerce(arg, ps[0].ParameterType) });
				if (result is IEnumerator e) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex)
			{
				Host.Report(ex.InnerException);
			}
		}

		internal static void Awaken(Component c)
		{
			if (loading != null) { loading.Add(c); return; }
			if (c.awoken || !c.go.InScene || !c.go.Active) return;
			c.awoken = true;
			Call(c, "Awake", null);
			Call(c, "Main", null);
			if (c is Behaviour b && b.enabled) Call(c, "OnEnable", null);
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Every instance field up to Component is copied, private ones included; Unity's
			// Instantiate clones only serialized fields, so a private field without SerializeField
			// starts at its default in a Unity clone.
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(pair.Key);
						if (CopyValue(ref v, map)) f.SetValue(pair.Value, v);
					}
			foreach (var t in copy.transform.Tree()) foreach (var c in t.gameObject.components.ToList()) Awaken(c);
			return map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { activeSelf = source.activeSelf, tag = source.tag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Skip(1).Where(c => !c.destroyed))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(n);
				map[c] = n;
			}
			foreach (var child in source.transform.children.ToList()) Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		// Engine objects point into the copy where they were inside the original; arrays are copied;
		// other reference values (lists, hashes) are not carried over, as the engine does not.
		static bool CopyValue(ref object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) { if (map.TryGetValue(o, out var m)) v = m; return true; }
			if (v is System.Array a)
			{
				var n = System.Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = a.GetValue(i); CopyValue(ref e, map); n.SetValue(e, i); }
				v = n;
				return true;
			}
			return v == null || v is string || v.GetType().IsValueType;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.steppedFrame = Time.frame;
			co.waitFor = null;
			co.resumeAt = 0;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Host.Report(ex); co.stack.Clear(); break; }
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				if (y is Coroutine other && !other.done) co.waitFor = other;
				return;
			}
			co.done = true;
		}

		static IEnumerable<Component> Live(List<Component> comps, string message)
		{
			foreach (var c in comps)
				if (!c.destroyed && c.awoken && ((Behaviour)c).enabled && c.go.Active && c.go.InScene)
				{
					if (!c.startCalled && message != "Start") continue;
					yield return c;
				}
		}

		internal static void Step()
		{
			var comps = objects.Where(g => g.InScene && g.Active).SelectMany(g => g.components).ToList();
			var behaviours = comps.Where(c => c is MonoBehaviour).ToList();
			foreach (var c in Live(behaviours, "Start").ToList())
				if (!c.startCalled) { c.startCalled = true; Call(c, "Start", null); }
			foreach (var message in new[] { "FixedUpdate", "Update" })
				foreach (var c in Live(behaviours, message)) Call(c, message, null);
			foreach (var co in coroutines.ToList())
			{
				if (co.done || !co.owner || !co.owner.go.Active) { co.done = true; continue; }
				if (co.steppedFrame == Time.frame || Time.time + 1e-4 < co.resumeAt || (co.waitFor != null && !co.waitFor.done)) continue;
				Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
			foreach (var c in comps) if (!c.destroyed) c.EngineTick();
			foreach (var message in new[] { "LateUpdate", "OnGUI" })
				foreach (var c in Live(behaviours, message)) Call(c, message, null);
			foreach (var o in destroyQueue.ToList()) Remove(o);
			destroyQueue.Clear();
			if (levelPending)
			{
				levelPending = false;
				foreach (var go in objects.Where(g => g.transform.parent == null && !g.keptOnLoad && !g.prefab).ToList()) Remove(go);
			}
			Input.EndFrame();
			Time.frame++;
		}

		static void Remove(Object o)
		{
			if (o is GameObject go)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (var t in go.transform.Tree())
				{
					t.gameObject.destroyed = true;
					foreach (var c in t.gameObject.components) c.destroyed = true;
					objects.Remove(t.gameObject);
				}
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.go.components.Remove(c);
			}
		}
	}
}
