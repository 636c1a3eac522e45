// Engine stand-in (UnityEngine): the host-only members, for whoever drives the game (the example,
// the tests) in the engine's place. Not part of the engine's surface.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<Exception> Errors = new List<Exception>();

		// Empties the scene and puts time, input, levels and every recorded value back to the start.
		public static void Clear(int seed = 0)
		{
			Scene.Clear();
			Time.frame = 0;
			Input.held.Clear();
			Input.before.Clear();
			Input.axes.Clear();
			GUILayout.clicked = null;
			Application.levelName = null;
			Application.loadedLevel = 0;
			Application.levels.RemoveRange(1, Application.levels.Count - 1);
			Application.quit = false;
			Screen.lockCursor = false;
			RenderSettings.fog = false;
			Physics.ignored.Clear();
			Physics.ignoredLayers.Clear();
			AudioSource.played.Clear();
			Random.rng = new System.Random(seed);
			Errors.Clear();
		}

		// Builds objects as a scene file would: Awake and Main run for all of them at the end.
		public static void Load(Action build)
		{
			var pending = Scene.loading = new List<Component>();
			try { build(); }
			finally { Scene.loading = null; }
			foreach (var c in pending) Scene.Awaken(c);
		}

		// Takes an object out of the scene as a prefab: it gets no messages, Find does not see it,
		// and Instantiate copies it into the scene.
		public static GameObject Prefab(GameObject go)
		{
			go.prefab = true;
			return go;
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Scene.Step();
		}

		// Steps until the condition holds; false if it did not within the frames given.
		public static bool StepUntil(Func<bool> condition, int maxFrames = 2000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Scene.Step();
			}
			return condition();
		}

		// Buttons ("Jump", "InteractOne"), keys ("home", "escape") and mouse buttons ("mouse 0").
		public static void Hold(string name, bool down = true)
		{
			if (down) Input.held.Add(name); else Input.held.Remove(name);
		}

		public static void Axis(string name, float value) { Input.axes[name] = value; }

		// Presses a button for one frame and releases it over the next.
		public static void Press(string name)
		{
			Hold(name);
			Step();
			Hold(name, false);
			Step();
		}

		// GUILayout.Button(label) is true in the next frame.
		public static void Click(string label) { GUILayout.clicked = label; }

		public static string LoadedLevel { get { return Application.levelName; } }
		public static bool Quit { get { return Application.quit; } }
		public static IReadOnlyList<AudioClip> Played { get { return AudioSource.played; } }
		public static bool Ignoring(Collider a, Collider b) { return Physics.Ignored(a, b); }
		public static IEnumerable<GameObject> Objects { get { return Scene.objects.Where(g => g.InScene); } }

		internal static void Report(Exception ex)
		{
			Errors.Add(ex);
			Console.WriteLine(ex);
		}
	}
}
