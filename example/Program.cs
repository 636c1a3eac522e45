// The start: a console host doing the engine's part. It builds a small scene in code, then walks
// Bob to a box, picks it up, drops it, enters it and leaves it, printing what happens.
using System;
using System.Linq;
using UnityEngine;

public static class Example
{
	/// <summary>
	/// The parent is set before the local position, and the parent setter keeps the world pose, so
	/// x, y and z end up relative to the parent: handTarget under Player sits at (0.3, 1, 1) from
	/// it.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Under Host.Load the component's Awake and Main wait until the build ends, so set fills its
	/// fields before they run; outside a load they have already run by the time set is called.
	/// </summary>
	public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		var c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	/// <summary>
	/// Three clips named after the set: "step" gives step1, step2 and step3.
	/// </summary>
	static AudioClip[] Clips(string set) { return Enumerable.Range(1, 3).Select(i => new AudioClip(set + i)).ToArray(); }

	static void Floor(string name, float x, float z)
	{
		// A slab 40 by 40 and one unit thick, centred at y = -0.5, so its top face lies at y = 0.
		Add<BoxCollider>(Make(name, null, x, -0.5f, z), c => c.size = new Vector3(40, 1, 40));
	}

	static DisplayAttatchedPrompt Prompt(string name)
	{
		// The text becomes a prefab, which Find does not see and which gets no messages; only its
		// transform is handed to the prompt as its target.
		var text = Host.Prefab(Make(name + " text"));
		var prompt = Make(name);
		Add<Renderer>(prompt);
		return Add<DisplayAttatchedPrompt>(prompt, p => p.targets = new[] { text.transform });
	}

	// The camera, a floor, Bob's spawn point and prefab, his hand target, the reticule, one box
	// with its inside, and the prompts that the box shows.
	public static void BuildScene()
	{
		// Every component added in here is awoken only after the whole scene exists, so scripts
		// that look others up by name in Awake or Main can find them.
		Host.Load(() => {
			var camera = Make("Main Camera", null, 0, 2, -12);
			camera.tag = "MainCamera";
			Add<Camera>(camera);
			Add<AudioSource>(camera);
			Add<cameraScript>(camera);
			Floor("Floor", 0, 0);
			Floor("Inside Floor", 100, 0);

			var prefab = Host.Prefab(Make("Player"));
			Add<CharacterController>(prefab);
			Add<Animation>(prefab);
			var body = Make("bodyCtrl", prefab.transform);
			Add<Renderer>(Make("hip", body.transform));
			Make("BoxTransform", prefab.transform, 0, 1, 1);
			Make("handTarget", prefab.transform, 0.3f, 1, 1);
			Add<playerScript>(prefab, p => { p.baseMaterial = new Material(); p.gameBoyMaterial = new Material(); });
			Add<aq>(prefab, a => {
				a.defaultSteps = Clips("step"); a.grassSteps = Clips("grass"); a.metalSteps = Clips("metal");
				a.woodSteps = Clips("wood"); a.gameSteps = Clips("game"); a.creakySteps = Clips("creaky"); a.dirtSteps = Clips("dirt");
				a.jump = new AudioClip("jump");
			});
			Add<RespawnConditions>(prefab);
			var spawn = Make("Spawn Point");
			Add<Renderer>(spawn);
			Add<SpawnPrefab>(spawn, s => s.playerPrefab = prefab.transform);

			var reticule = Make("Reticule");
			Add<Renderer>(Make("Image", reticule.transform));

			var inside = Make("Inside", null, 100, 0, 0);
			var box = Make("Box", null, 0, 0.5f, 6);
			Add<BoxCollider>(box);
			Add<Rigidbody>(box);
			Add<BoxProperties>(box, b => b.pickupable = true);
			// Two targets: Box Spawn, at (100, 1, 0) in the world and one unit above the inside's
			// origin, then Inside itself.
			Add<TeleportToTarget>(box, t => t.targets = new[] { Make("Box Spawn", inside.transform, 0, 1, 0).transform, inside.transform });
			Prompt("Prompt-Interact");
			Prompt("Prompt-Enter");
		});
	}

	static void Report(string step)
	{
		var bob = GameObject.Find("Bob").GetComponent<playerScript>();
		// heldBox wins over heldItem, and the implicit bool treats a destroyed object like none.
		string held = bob.heldBox ? bob.heldBox.name : bob.heldItem ? bob.heldItem.name : "nothing";
		// {0,-22} pads the step and its colon to 22 characters, left-aligned, so the columns line
		// up.
		Console.WriteLine("{0,-22} Bob at {1}, holding {2}, in {3} box(es)", step + ":", bob.transform.position, held, bob.boxList.length);
	}

	public static void Main()
	{
		Host.Clear();
		BuildScene();
		var bob = GameObject.Find("Bob");
		var box = GameObject.Find("Box");
		// The first frame calls Start on every live script before its first Update.
		Host.Step();
		Report("spawned");

		Host.Axis("Vertical", 1);
		// StepUntil gives up after 2000 frames, 40 seconds at the fixed 0.02-second frame, and
		// Report then shows wherever Bob stopped.
		Host.StepUntil(() => Vector3.Distance(bob.transform.position, box.transform.position) < 3);
		Host.Axis("Vertical", 0);
		Report("walked to the box");

		// Press takes two frames: the button is held for one and released over the next.
		Host.Press("InteractOne");
		Report("picked it up");

		// 25 frames, half a second of game time, pass before the drop.
		Host.Step(25);
		Host.Press("DropBoxOne");
		// Nothing falls by itself here: the host lays the dropped box on the floor.
		box.transform.position = new Vector3(box.transform.position.x, 0.5f, box.transform.position.z);
		// The rotation is squared up too, so the box stands level on the floor.
		box.transform.rotation = Quaternion.identity;
		Host.Step();
		Report("dropped it");

		Host.Axis("Vertical", 1);
		Host.StepUntil(() => Vector3.Distance(bob.transform.position, box.transform.position) < 1.8f);
		Host.Axis("Vertical", 0);
		Host.Press("EnterBoxOne");
		// Waits, up to 2000 frames, for playerScript.frozen to be false again, so the report is
		// taken only once Bob is no longer frozen.
		Host.StepUntil(() => !bob.GetComponent<playerScript>().frozen);
		Report("entered it");

		Host.Step(10);
		Host.Press("ExitBoxOne");
		Host.StepUntil(() => !bob.GetComponent<playerScript>().frozen);
		Report("left it");
	}
}
