/*
 * Tests Bob's movement, camera, carrying and throwing, entering boxes, sounds, prompts and respawn
 * in the example scene, stepping one frame in the constructor. Tests drive input through Host
 * axes, holds and presses. The shared helpers wait on Bob's state flags rather than fixed frame
 * counts: WalkTo walks him forward until he is within range of a spot, and EnterBox and LeaveBox
 * wait until he is no longer frozen. Nested boxes are tracked in player.boxList. Entering pushes a
 * box onto it, and each leave takes him up one level, as
 * BobEntersABoxInsideTheBoxAndLeavesBothOnTop shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Part B: Bob and the camera, in the example's scene.
public class PlayerTests : SceneTest
{
	readonly GameObject bob, box;
	readonly playerScript player;
	readonly aq sounds;

	public PlayerTests()
	{
		Example.BuildScene();
		bob = Find("Bob");
		box = Find("Box");
		player = bob.GetComponent<playerScript>();
		// aq holds the step sound sets and clips that the sound tests compare.
		sounds = bob.GetComponent<aq>();
		Host.Step();
	}

	/// <summary>
	/// Holds the forward axis until Bob is within the given distance of the spot, then releases it
	/// so later frames do not keep walking.
	/// </summary>
	void WalkTo(Vector3 place, float distance)
	{
		Host.Axis("Vertical", 1);
		Assert.True(Host.StepUntil(() => Vector3.Distance(bob.transform.position, place) < distance));
		Host.Axis("Vertical", 0);
	}

	void EnterBox(GameObject into = null)
	{
		// At 1.8 units Bob is close enough to enter. Entering freezes him, so the helper waits
		// until he is free again.
		WalkTo((into ?? box).transform.position, 1.8f);
		Host.Press("EnterBoxOne");
		Assert.True(Host.StepUntil(() => !player.frozen));
	}

	void LeaveBox()
	{
		// The five frames give the entry time to finish before the exit button is pressed.
		Host.Step(5);
		Host.Press("ExitBoxOne");
		Assert.True(Host.StepUntil(() => !player.frozen));
		Host.Step();
		// Leaving takes Bob out onto the box and he falls, so the helper waits until he lands.
		Assert.True(Host.StepUntil(() => player.grounded));
	}

	/// <summary>
	/// Holds the button for the given frames and then presses it as the release. The throw tests
	/// rely on 25 frames being a long enough hold.
	/// </summary>
	void HoldAndRelease(string button, int frames)
	{
		Host.Hold(button);
		Host.Step(frames);
		Host.Press(button);
	}

	[Fact]
	public void SpawnMakesBobAtTheMarkerWithItAsRespawnPoint()
	{
		var spawn = Find("Spawn Point");
		Assert.False(spawn.renderer.enabled);
		Assert.Equal(spawn.transform.position, bob.transform.position);
		Assert.Same(spawn.transform, bob.GetComponent<RespawnConditions>().respawnpoint);
	}

	[Fact]
	public void BobWalksRunsBacksOffSlowerAndTurnsWithTheCameraBehind()
	{
		float z = bob.transform.position.z;
		Host.Axis("Vertical", 1);
		Host.Step(50);
		// Fifty frames of walking cover 4 units, which is 0.08 per frame. Running covers 6.4,
		// which is 0.128 per frame, and backing off covers 2.4, which is 0.048 per frame.
		Assert.Equal(4, bob.transform.position.z - z, 1);
		Assert.True(bob.animation.IsPlaying("run"));
		var camera = Find("Main Camera").transform;
		// The camera trails 12.3 units behind Bob along his facing direction.
		Assert.Equal(bob.transform.position - bob.transform.forward * 12.3f, camera.position);
		z = bob.transform.position.z;
		Host.Hold("Run");
		Host.Step(50);
		Assert.Equal(6.4, bob.transform.position.z - z, 1);
		Host.Hold("Run", false);
		Host.Axis("Vertical", -1);
		z = bob.transform.position.z;
		Host.Step(50);
		Assert.Equal(-2.4, bob.transform.position.z - z, 1);
		Assert.True(bob.animation.IsPlaying("backPedal"));
		Host.Axis("Vertical", 0);
		Host.Axis("Mouse X", 1);
		Host.Step(10);
		// Ten frames of mouse input turn Bob 30 degrees, which is 3 degrees per frame.
		Assert.Equal(30, bob.transform.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void JumpLeavesTheGroundOnceWhileHeld()
	{
		Host.Hold("Jump");
		Host.Step(10);
		Assert.True(bob.transform.position.y > 0.5f);
		Assert.True(bob.animation.IsPlaying("jump"));
		Assert.True(Host.StepUntil(() => player.grounded, 100));
		// Still held: no second jump until Jump is let go.
		Host.Step(10);
		Assert.Equal(0, bob.transform.position.y, 3);
		Host.Hold("Jump", false);
		Host.Step();
		Host.Hold("Jump");
		Host.Step(10);
		Assert.True(bob.transform.position.y > 0.5f);
	}

	[Fact]
	public void BobSlidesDownASteepSlopeAndCannotJumpThere()
	{
		var slope = Make("Slope", null, 50, -1, 0);
		// The slope is tilted 50 degrees about z, steep enough that Bob cannot stand on it.
		slope.transform.rotation = Quaternion.Euler(0, 0, 50);
		Add<BoxCollider>(slope, c => c.size = new Vector3(20, 1, 20));
		bob.transform.position = new Vector3(50, 3, 0);
		Host.Step(20);
		Host.Hold("Jump");
		float y = bob.transform.position.y;
		Host.Step(10);
		// With Jump held, Bob still drops more than half a unit and slides toward lower x.
		Assert.True(bob.transform.position.y < y - 0.5f);
		Assert.True(bob.transform.position.x < 50);
	}

	[Fact]
	public void CameraFramesItsTargetWhileFrozenAndReportsTheButton()
	{
		var camera = Find("Main Camera").GetComponent<cameraScript>();
		var image = Find("Reticule").transform.Find("Image").renderer;
		Host.Hold("mouse 1");
		Host.Step();
		// Holding the right mouse button sets cameraButtonDown and shows the reticule image.
		Assert.True(camera.cameraButtonDown);
		Assert.True(image.enabled);
		var target = Make("Target", null, 5, 0, 5).transform;
		camera.target = target;
		camera.targetHeight = 3;
		camera.targetDistance = -4;
		camera.frozen = true;
		Host.Step();
		Assert.False(camera.cameraButtonDown);
		// Frozen on a target at (5, 0, 5) with height 3 and distance -4, the camera sits at (5, 3,
		// 9) and looks straight at the target.
		Assert.Equal(new Vector3(5, 3, 9), camera.transform.position);
		Assert.Equal(0, Vector3.Angle(camera.transform.forward, target.position - camera.transform.position), 1);
		// Freezing Bob hides the reticule.
		camera.frozen = false;
		player.frozen = true;
		Host.Step();
		Assert.False(image.enabled);
	}

	[Fact]
	public void BoxIsPickedUpCarriedAndDropped()
	{
		WalkTo(box.transform.position, 3);
		Host.Press("InteractOne");
		Assert.Same(box.transform, player.heldBox);
		Assert.True(box.rigidbody.isKinematic);
		// While the box is held, its collider shrinks to zero so it cannot push Bob. Dropping the
		// box restores the collider to 1 x 1 x 1.
		Assert.Equal(Vector3.zero, box.GetComponent<BoxCollider>().size);
		Host.Axis("Vertical", 1);
		Host.Step(20);
		Host.Axis("Vertical", 0);
		Host.Step();
		var hand = Find("handTarget").transform;
		// The box rides 0.3 units to the left of the hand target.
		Assert.Equal(hand.position - hand.right * 0.3f, box.transform.position);
		Host.Press("DropBoxOne");
		Assert.False(player.holdingBox);
		Assert.False(box.rigidbody.isKinematic);
		Assert.Equal(Vector3.zero, box.rigidbody.velocity);
		Assert.Equal(new Vector3(1, 1, 1), box.GetComponent<BoxCollider>().size);
	}

	[Fact]
	public void NothingIsPickedUpWhileSomethingIsHeldOrBobIsFrozen()
	{
		var other = Make("Other Box", null, 1, 0.5f, 0);
		Add<Rigidbody>(other);
		Add<BoxCollider>(other);
		player.frozen = true;
		// A frozen Bob picks up nothing.
		player.pickupBox(box.transform);
		Assert.False(player.holdingBox);
		player.frozen = false;
		player.pickupBox(box.transform);
		// A second pickup while Bob is already holding the box is ignored, and the other box stays
		// under physics.
		player.pickupBox(other.transform);
		Assert.Same(box.transform, player.heldBox);
		Assert.False(other.rigidbody.isKinematic);
	}

	[Fact]
	public void BoxIsThrownWithSpinWhileTheCameraButtonIsHeld()
	{
		WalkTo(box.transform.position, 3);
		Host.Press("InteractOne");
		// Let go too soon, and the box stays in the hand.
		Host.Press("DropBoxOne");
		Assert.True(player.holdingBox);
		Host.Step(25);
		Host.Hold("mouse 1");
		Host.Press("DropBoxOne");
		Assert.False(player.holdingBox);
		// A throw launches the box at 10 times the camera's forward direction and gives it some
		// spin.
		Assert.Equal(10 * Find("Main Camera").transform.forward, box.rigidbody.velocity);
		Assert.NotEqual(Vector3.zero, box.rigidbody.angularVelocity);
	}

	GameObject Rock()
	{
		var rock = Make("Rock", null, 1, 0.2f, 0);
		Add<Rigidbody>(rock);
		// The rock's trigger collider lets Bob pick it up by pressing InteractOne from where he
		// stands.
		Add<BoxCollider>(rock, c => c.isTrigger = true);
		return Add<RockBehaviour>(rock, r => {
			r.leaf_generator = Host.Prefab(Make("Leaves")).transform;
			r.wood_generator = Host.Prefab(Make("Splinters")).transform;
		}).gameObject;
	}

	[Fact]
	public void RockIsPickedUpDroppedAndThrown()
	{
		var rock = Rock();
		Host.Press("InteractOne");
		Assert.Same(rock.transform, player.heldItem);
		// Picking up the rock freezes Bob for up to 60 frames while he takes it in hand.
		Assert.True(player.frozen);
		Assert.True(Host.StepUntil(() => !player.frozen, 60));
		Assert.Equal(Find("handTarget").transform.position, rock.transform.position);
		HoldAndRelease("DropBoxOne", 25);
		Assert.Null(player.heldItem);
		Assert.False(rock.rigidbody.isKinematic);
		Host.Step(30);
		// Thirty frames after the drop, collisions between the rock and Bob are no longer ignored.
		Assert.False(Host.Ignoring(rock.collider, bob.collider));
		// The rock is put back within reach so it can be picked up again.
		rock.transform.position = new Vector3(1, 0.2f, 0);
		Host.Press("InteractOne");
		Assert.True(Host.StepUntil(() => !player.frozen, 60));
		Host.Hold("mouse 1");
		HoldAndRelease("DropBoxOne", 25);
		var camera = Find("Main Camera").transform;
		// The throw speed is 20 along the camera's forward direction plus 1 up, and Bob is frozen
		// again briefly.
		Assert.Equal(20 * camera.forward + camera.up, rock.rigidbody.velocity);
		Assert.True(player.frozen);
		Assert.True(Host.StepUntil(() => !player.frozen, 60));
	}

	[Fact]
	public void RockPileShowsItsPromptInRangeAndAThrownRockSpawnsLeavesOrSplinters()
	{
		Add<RockPileBehaviour>(Make("Rock Pile", null, 0, 0, 1));
		var prompt = Make("Prompt-Rock");
		Add<Renderer>(prompt);
		Add<DisplayAttatchedPrompt>(prompt, p => p.targets = new[] { Host.Prefab(Make("Rock Text")).transform });
		Host.Step();
		// With Bob within range of the pile at z = 1, the prompt spawns its text clone.
		Assert.True(Find("Rock Text(Clone)"));
		bob.transform.position = new Vector3(0, 0, 5);
		Host.Step();
		Assert.Null(Find("Rock Text(Clone)"));
		var rock = Rock();
		var bush = Make("Bush", Make("bushes").transform);
		// The rock decides what to spawn from the parent's name. Hitting a child of "bushes"
		// spawns leaves at the contact point.
		rock.SendMessage("OnCollisionEnter", new Collision(bush, new Vector3(3, 1, 3)));
		Assert.Equal(new Vector3(3, 1, 3), Find("Leaves(Clone)").transform.position);
		// Hitting a child of "logs" spawns splinters.
		rock.SendMessage("OnCollisionEnter", new Collision(Make("Log", Make("logs").transform), Vector3.zero));
		Assert.True(Find("Splinters(Clone)"));
	}

	[Fact]
	public void BobEntersABoxInsideTheBoxAndLeavesBothOnTop()
	{
		var deeper = Make("Deeper", null, 200, 0, 0);
		// The deeper room, at x = 200, gets a 40 x 40 floor for Bob to land on.
		Add<BoxCollider>(Make("Deeper Floor", null, 200, -0.5f, 0), c => c.size = new Vector3(40, 1, 40));
		var inner = Make("Inner Box", null, 100, 0.5f, 6);
		Add<BoxCollider>(inner);
		Add<Rigidbody>(inner);
		Add<BoxProperties>(inner);
		// The inner box teleports Bob to the spawn inside the deeper room, and the deeper room
		// becomes his parent.
		Add<TeleportToTarget>(inner, t => t.targets = new[] { Make("Inner Spawn", deeper.transform, 0, 1, 0).transform, deeper.transform });
		EnterBox();
		var inside = Find("Inside").transform;
		Assert.Same(inside, bob.transform.parent);
		Assert.Equal(1, player.boxList.length);
		// Inside the first box, Bob is lined up with the inside object on x, and the jump clip has
		// played.
		Assert.Equal(inside.position.x, bob.transform.position.x);
		Assert.Contains(Host.Played, c => c.name == "jump");
		EnterBox(inner);
		Assert.Same(deeper.transform, bob.transform.parent);
		LeaveBox();
		Assert.Same(inside, bob.transform.parent);
		Host.Step(5);
		Host.Press("ExitBoxOne");
		// The second exit empties the box list and unparents Bob.
		Assert.Equal(0, player.boxList.length);
		Assert.Null(bob.transform.parent);
		// Out on top of the box, colliding again with both boxes.
		Assert.True(bob.transform.position.y > box.transform.position.y + 0.5f);
		Assert.True(bob.animation.IsPlaying("backFlip"));
		// The flip carries him up and back.
		var top = bob.transform.position;
		Host.Step(5);
		Assert.True(bob.transform.position.y > top.y);
		Assert.True(bob.transform.position.z < top.z);
		Assert.True(Host.StepUntil(() => !player.frozen));
		// After landing, collisions with both boxes are back on.
		Assert.False(Host.Ignoring(bob.collider, box.collider));
		Assert.False(Host.Ignoring(bob.collider, inner.collider));
	}

	[Fact]
	public void EnteringTheCableBoxSwitchesMaterialSoundsAndStartsItsCoroutines()
	{
		var props = box.GetComponent<BoxProperties>();
		box.name = "Gameboy Cable Box";
		props.boxType = "gameboy";
		// The flags turn on the cable box effects: material, step sounds, fog, music and light.
		props.is_gameboy_cable = props.is_swordinstone = props.enable_audio = true;
		var maker = Make("Music Maker");
		var music = Add<AudioSource>(maker, a => a.enabled = false);
		props.audio_maker = maker.transform;
		var light = Add<Light>(Make("Gameboy Light"), l => l.intensity = 0);
		EnterBox();
		Host.Step(50);
		var hip = bob.transform.Find("bodyCtrl").Find("hip").renderer;
		Assert.Same(player.gameBoyMaterial, hip.material);
		Assert.Same(sounds.gameSteps, sounds.steps);
		Assert.True(RenderSettings.fog);
		Assert.True(music.enabled);
		// Fifty frames after entering, the gameboy light has reached 1.2.
		Assert.Equal(1.2f, light.intensity);
		LeaveBox();
		Assert.Same(player.baseMaterial, hip.material);
		// Leaving brings back the base material and default step sounds and turns the light off.
		Assert.Equal("step1", sounds.defaultSteps[0].name);
		Assert.Equal(0, light.intensity);
	}

	[Fact]
	public void EnteringAnEndOfLevelBoxFadesTheMusicAndLoadsTheNextLevel()
	{
		var props = box.GetComponent<BoxProperties>();
		props.end_of_level = true;
		props.next_level = "Attic";
		WalkTo(box.transform.position, 1.8f);
		Host.Press("EnterBoxOne");
		// The next level loads within 100 frames of entering.
		Assert.True(Host.StepUntil(() => Host.LoadedLevel == "Attic", 100));
	}

	[Fact]
	public void DoorsTeleportAndButtonsActOnTouch()
	{
		var door = Make("Door", null, 0, 0, 1);
		var doorCollider = Add<BoxCollider>(door);
		Add<TeleportToTarget>(door, t => t.targets = new[] { Make("Door Target", null, 30, 0, 0).transform });
		Host.Hold("EnterBoxOne");
		// Calls Bob's controller hit handler directly with the door's collider, while the enter
		// button is held.
		bob.SendMessage("OnControllerColliderHit", new ControllerColliderHit(doorCollider, Vector3.zero));
		// Bob lands exactly on the door target.
		Assert.Equal(new Vector3(30, 0, 0), bob.transform.position);
		Host.Hold("EnterBoxOne", false);
		var lamp = Add<Light>(Make("Lamp"), l => l.intensity = 0);
		var button = Make("Button", null, 30, 0, 5);
		Add<ButtonScript>(button, b => { b.affects_light = true; b.no_prompts = true; b.targets = new[] { lamp.transform }; });
		Host.Hold("InteractOne");
		bob.SendMessage("OnControllerColliderHit", new ControllerColliderHit(Add<BoxCollider>(button), Vector3.zero));
		// A touched button, with InteractOne held, sets the lamp it affects to 8.
		Assert.Equal(8, lamp.intensity);
	}

	[Fact]
	public void FootstepsFollowTheRunNeverRepeatAndChangeWithTheSurface()
	{
		Host.Axis("Vertical", 1);
		Host.Step(200);
		var steps = Host.Played.Where(c => c.name.StartsWith("step")).ToList();
		// Two hundred frames of walking play between 7 and 9 step sounds.
		Assert.InRange(steps.Count, 7, 9);
		// NotSame compares clip references, so no clip can play twice in a row.
		Assert.All(steps.Zip(steps.Skip(1)), pair => Assert.NotSame(pair.First, pair.Second));
		var wood = Make("Planks");
		wood.tag = "Wood";
		bob.SendMessage("OnTriggerStay", Add<BoxCollider>(wood));
		Host.Step(60);
		// Skip looks only at sounds played after the first batch, relying on Played growing in
		// order.
		Assert.Contains(Host.Played.Skip(steps.Count), c => c.name.StartsWith("wood"));
		bob.SendMessage("OnTriggerExit", wood.collider);
		// Leaving the wood trigger puts back the default step set.
		Assert.Same(sounds.defaultSteps, sounds.steps);
	}

	[Fact]
	public void LevelSoundSetsAndTheLandingSound()
	{
		// Adding the level sound script switches Bob to its step set on the next frame.
		Add<PlayerSoundCreaky>(Make("Creaky"));
		Host.Step();
		Assert.Same(sounds.creakySteps, sounds.steps);
		// A named clip replaces the dirt landing sound, so the landing can be picked out of
		// Played.
		sounds.land_Dirt = new AudioClip("thud");
		Add<Javalava>(Make("Lava"));
		Host.Step();
		Assert.Same(sounds.dirtSteps, sounds.steps);
		Host.Press("Jump");
		Assert.True(Host.StepUntil(() => Host.Played.Any(c => c.name == "thud"), 100));
	}

	[Fact]
	public void EnteringABoxSetsItsSoundsAndLeavingRestoresThem()
	{
		sounds.land_Default = new AudioClip("land");
		sounds.enteringBox = new AudioClip("whoosh");
		box.GetComponent<BoxProperties>().boxType = "bomb";
		EnterBox();
		Assert.Contains(Host.Played, c => c.name == "whoosh");
		// The bomb box type selects the metal step sounds.
		Assert.Same(sounds.metalSteps, sounds.steps);
		LeaveBox();
		Assert.Equal("step1", sounds.steps[0].name);
		Host.Press("Jump");
		Assert.True(Host.StepUntil(() => Host.Played.Any(c => c.name == "land"), 100));
	}

	[Fact]
	public void PromptShowsWhileBobStaysInItsTriggerAndHidesWhenHeLeaves()
	{
		var prompt = Make("Prompt-Jump");
		Add<Renderer>(prompt);
		var display = Add<DisplayAttatchedPrompt>(prompt, p => { p.trigger_on = true; p.targets = new[] { Host.Prefab(Make("Jump Text")).transform }; });
		// trigger_on makes the prompt follow Bob's trigger stays and exits rather than distance.
		prompt.SendMessage("OnTriggerStay", bob.collider);
		Host.Step();
		Assert.True(Find("Jump Text(Clone)"));
		prompt.SendMessage("OnTriggerExit", bob.collider);
		Host.Step();
		Assert.Null(Find("Jump Text(Clone)"));
		// The box's own prompts show only in range.
		WalkTo(box.transform.position, 3);
		// Within 3 units of the box, its enter prompt shows.
		Assert.True(Find("Prompt-Enter text(Clone)"));
	}

	[Fact]
	public void AFallenBobRespawnsOutOfHisBoxAndAFallenBoxReturns()
	{
		// Off the floor's edge, in no box, twice: he keeps his first parent.
		for (int i = 0; i < 2; i++)
		{
			bob.transform.position = new Vector3(30, -60, 0);
			Host.Step();
			// Falling to y = -60 sends Bob straight back to the spawn point.
			Assert.Equal(Find("Spawn Point").transform.position, bob.transform.position);
		}
		// Two falls while in no box leave exactly one entry in lastParent.
		Assert.Equal(1, player.lastParent.length);
		EnterBox();
		bob.transform.position = new Vector3(100, -60, 0);
		Host.Step();
		Assert.Equal(Find("Spawn Point").transform.position, bob.transform.position);
		// Respawning takes Bob out of every box and unparents him.
		Assert.Equal(0, player.boxList.length);
		Assert.Null(bob.transform.parent);
		Add<ReturnBoxScript>(box);
		Vector3 start = box.transform.position;
		box.transform.position = new Vector3(7, -31, 7);
		Host.Step();
		// Once the box has ReturnBoxScript, falling to y = -31 puts it back at its starting
		// position within one frame.
		Assert.Equal(start, box.transform.position);
	}
}
