// Engine stand-in (UnityEngine): input, levels, plain physics, animation, audio, rendering state
// and GUI, as the scripts use them. A plain stand-in that lets the game's scripts run; nothing is
// simulated or drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();

		internal static void EndFrame()
		{
			before.Clear();
			before.UnionWith(held);
			GUILayout.clicked = null;
		}

		static bool Down(string name) { return held.Contains(name) && !before.Contains(name); }

		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return Down(buttonName); }
		public static bool GetButtonUp(string buttonName) { return !held.Contains(buttonName) && before.Contains(buttonName); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetKeyDown(string name) { return Down(name); }
		public static bool GetKeyDown(KeyCode key) { return Down(key.ToString().ToLowerInvariant()); }
		public static bool GetMouseButton(int button) { return held.Contains("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return Down("mouse " + button); }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return held.Any(Down); } }
	}

	public static class Application
	{
		internal static string levelName;
		internal static bool quit;
		// The levels by index, each name at the index it was first loaded at; 0 is the level the
		// game starts in.
		internal static readonly List<string> levels = new List<string> { null };

		public static int loadedLevel { get; internal set; }

		// Records the level and, at the end of the frame, removes every scene object that was not
		// kept with DontDestroyOnLoad. Nothing is loaded in its place.
		public static void LoadLevel(string name)
		{
			if (!levels.Contains(name)) levels.Add(name);
			LoadLevel(levels.IndexOf(name));
		}
		public static void LoadLevel(int index)
		{
			loadedLevel = index;
			levelName = index < levels.Count ? levels[index] : null;
			Scene.levelPending = true;
		}
		public static void Quit() { quit = true; }
	}

	public static class Screen
	{
		public static bool lockCursor;
		public static int width { get { return 1024; } }
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public enum CollisionFlags { None = 0, Below = 4 }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject { get; }
		public Transform transform { get { return gameObject.transform; } }
		public ContactPoint[] contacts { get; }
		// Host-only: the physics engine makes these.
		public Collision(GameObject other, Vector3 point)
		{
			gameObject = other;
			contacts = new[] { new ContactPoint { point = point } };
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; }
		public Transform transform { get { return collider.transform; } }
		public Vector3 point { get; }
		// Host-only: the physics engine makes these.
		public ControllerColliderHit(Collider collider, Vector3 point)
		{
			this.collider = collider;
			this.point = point;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	// A box: its center and size, scaled, at its object's world position, turned with it.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		// The box in its own turned frame: its world center and its scaled size.
		internal Bounds turned
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + transform.rotation * Vector3.Scale(s, center), new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
			}
		}

		// The world axis-aligned box that holds the turned box.
		public override Bounds bounds
		{
			get
			{
				Bounds b = turned;
				Quaternion r = transform.rotation;
				Vector3 x = r * new Vector3(b.size.x, 0, 0), y = r * new Vector3(0, b.size.y, 0), z = r * new Vector3(0, 0, b.size.z);
				return new Bounds(b.center, new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z)));
			}
		}
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float slopeLimit = 45;

		// Moves by the motion; a downward move stops on the first box below.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 to = transform.position + motion;
			RaycastHit hit;
			transform.position = to;
			if (motion.y >= 0 || !Physics.Cast(new Vector3(to.x, to.y - motion.y, to.z), -Vector3.up, out hit, -motion.y, b => !Physics.Ignored(this, b)))
				return CollisionFlags.None;
			transform.position = hit.point;
			return CollisionFlags.Below;
		}
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		internal static IEnumerable<BoxCollider> Boxes()
		{
			return Scene.objects.Where(g => g.InScene && g.Active).SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => !b.destroyed && !b.isTrigger);
		}

		internal static bool Ignored(Collider a, Collider b) { return ignored.Contains((a, b)) || ignored.Contains((b, a)); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Cast(origin, direction, out hitInfo, distance, b => true);
		}

		// Tests each box in its own frame, so a turned box makes a slope. A ray that starts on a
		// face hits it.
		internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, Func<BoxCollider, bool> which)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			foreach (var box in Boxes().Where(which))
			{
				Quaternion turn = box.transform.rotation, back = Quaternion.Inverse(turn);
				Bounds b = box.turned;
				Vector3 o = back * (origin - b.center), v = back * d, half = b.size / 2;
				float near = -1e-3f, far = distance;
				Vector3 normal = Vector3.zero;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
					float va = axis == 0 ? v.x : axis == 1 ? v.y : v.z;
					float h = axis == 0 ? half.x : axis == 1 ? half.y : half.z;
					if (Math.Abs(va) < 1e-6f) { miss = oa < -h || oa > h; continue; }
					float t1 = (-h - oa) / va, t2 = (h - oa) / va;
					float sign = -Math.Sign(va);
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 >= near)
					{
						near = t1;
						normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
					}
					far = Math.Min(far, t2);
					miss = near > far;
				}
				near = Math.Max(near, 0);
				if (miss || near >= hitInfo.distance || normal == Vector3.zero) continue;
				hitInfo = new RaycastHit { point = origin + d * near, normal = turn * normal, distance = near, collider = box };
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (ignore) ignored.Add((collider1, collider2));
			else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
		}
		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore) ignoredLayers.Add((layer1, layer2)); else ignoredLayers.Remove((layer1, layer2));
		}
		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
	}

	// Nothing is integrated: where a body would fly or land, the host moves it or zeroes it. A force
	// or torque changes a body of unit mass and inertia by itself times the time step, as the
	// default force mode does; a kinematic body takes none.
	public class Rigidbody : Component
	{
		public bool isKinematic, freezeRotation;
		public bool useGravity = true;
		public Vector3 velocity, angularVelocity;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public bool IsSleeping() { return velocity == Vector3.zero && angularVelocity == Vector3.zero; }
		public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * Time.deltaTime; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * Time.deltaTime; }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
	}

	public class AnimationState
	{
		internal bool playing;
		public float time;
		public float length = 1;
		public float speed = 1;
		public int layer;
	}

	// A state per clip name, made on first use with a blank placeholder length of one second.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		int syncedLayer;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool Play(string animation)
		{
			var s = this[animation];
			if (!s.playing) { s.playing = true; s.time = 0; }
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { foreach (var s in states.Values) { s.playing = false; s.time = 0; } }
		public void SyncLayer(int layer) { syncedLayer = layer; }
		// Host-only: whether a clip is playing.
		public bool IsPlaying(string name) { return this[name].playing; }

		internal override void EngineTick()
		{
			if (!enabled) return;
			foreach (var s in states.Values.Where(s => s.playing))
			{
				s.time += Time.deltaTime * s.speed;
				if (s.time >= s.length) { s.playing = false; s.time = 0; }
			}
		}
	}

	public class AudioClip : Object
	{
		// Host-only: a named placeholder clip.
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		internal static readonly List<AudioClip> played = new List<AudioClip>();
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; PlayOneShot(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { if (clip) played.Add(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 offset;
		public void SetTextureOffset(string propertyName, Vector2 offset) { this.offset = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Camera : Behaviour
	{
		// The enabled camera on the object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				return Scene.objects.Where(g => g.tag == "MainCamera" && g.InScene && g.Active)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
			}
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
	}

	public static class GUILayout
	{
		internal static string clicked;
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text) { func(id); return screenRect; }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		// True in the frame in which the host clicks this label.
		public static bool Button(string text) { return clicked == text; }
	}
}
