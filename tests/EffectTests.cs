/*
 * Checks scene effects and moving props by stepping a set number of frames and comparing against
 * values worked out from per-frame rates. LightTests builds the example scene and steps one frame
 * first. Its tests cover audience spotlights, emitters driven by a held flashlight, the furnace,
 * the blood flash and the clock alarm. PropTests builds no scene and makes only the objects each
 * test needs. Its helpers Angle and Phase read a prop's total turn and the phase counter of the
 * sway scripts.
 */
using System.Linq;
using UnityEngine;
using UnityScript.Lang;
using Xunit;

// Part E1: lights, in the example's scene with Bob at the origin.
public class LightTests : SceneTest
{
	readonly playerScript player;

	public LightTests()
	{
		Example.BuildScene();
		player = Find("Bob").GetComponent<playerScript>();
		// A first frame lets the scene's scripts settle before each test starts.
		Host.Step();
	}

	[Fact]
	public void AudienceLightsFlickerShowTheGiantBunnyAndSettleOnceBobHoldsAnItem()
	{
		var bunny = Add<MeshRenderer>(Make("GiantBunny"), r => r.enabled = false);
		var fish = Add<MeshRenderer>(Make("Fish", null, 1, 0.2f, 0));
		var lights = new[] { "BunnyLight", "BunnyLight2" }.Select(name => {
			var spot = Make(name);
			// Both spotlights start off and at zero intensity, so any light seen later comes from
			// the show.
			Add<Light>(spot, l => { l.enabled = false; l.intensity = 0; });
			return Add<SpotlightControl>(spot, s => s.showBunny = true);
		}).ToArray();
		var trigger = Add<TriggerAudienceLight>(Make("Audience"));
		// With Bob holding nothing, standing in the audience trigger does not start the lights.
		trigger.SendMessage("OnTriggerStay", Find("Bob").collider);
		Assert.False(lights[0].start);
		Add<Rigidbody>(fish.gameObject);
		// Once Bob picks up the fish, the next trigger stay starts both spotlights.
		player.StartCoroutine(player.pickupItem(fish.transform));
		trigger.SendMessage("OnTriggerStay", Find("Bob").collider);
		Assert.All(lights, l => Assert.True(l.start));
		Host.Step(51);
		Assert.True(lights[0].light.enabled);
		bool bunnyShown = false;
		// The giant bunny is visible only for a moment, so bunnyShown ORs its state over every
		// frame until the first light's start clears.
		Assert.True(Host.StepUntil(() => { bunnyShown |= bunny.enabled; return !lights[0].start; }, 100));
		Assert.True(bunnyShown);
		Assert.False(bunny.enabled);
		Assert.True(fish.enabled);
		// Once settled, the first light sits at its maxIntensity.
		Assert.Equal(lights[0].maxIntensity, lights[0].light.intensity);
	}

	[Fact]
	public void EmittersFollowTheHeldFlashlightAndKeepTheirStateWhenItIsDropped()
	{
		var panel = Make("Emitters");
		var emitters = Enumerable.Range(1, 3).Select(i => {
			var emitter = Make("ElectronEmitter" + i, panel.transform);
			Add<ParticleEmitter>(emitter);
			return Add<ElectronEmitterBehaviour>(emitter);
		}).ToArray();
		Add<ActivateEmitters>(panel);
		var box = Find("Box");
		// The flashlight is a child of the box, so Bob holds it by picking up the box. Its
		// intensity of 0.1 is too low to set the emitters off.
		var flashlight = Add<Light>(Make("Flashlight", box.transform), l => l.intensity = 0.1f);
		player.pickupBox(box.transform);
		Host.Step();
		Assert.All(emitters, e => Assert.False(e.particleEmitter.emit));
		flashlight.intensity = 1;
		Host.Step();
		// Raising the flashlight to intensity 1 enables every emitter and starts it emitting.
		Assert.All(emitters, e => Assert.True(e.enabled && e.particleEmitter.emit));
		player.dropBox();
		flashlight.intensity = 0;
		Host.Step();
		// After the box is dropped, setting the light to 0 no longer reaches the emitters, so they
		// keep emitting.
		Assert.All(emitters, e => Assert.True(e.particleEmitter.emit));
	}

	[Fact]
	public void FurnaceDimsAndALogRelightsIt()
	{
		var glow = Add<Light>(Make("Furnace Light"), l => l.intensity = 1);
		var furnace = Make("Furnace");
		Add<FurnaceBehaviour>(furnace, f => f.targetLight = glow.transform);
		Host.Step(10);
		// Ten frames take the glow from 1 to 0.9, which is 0.01 per frame.
		Assert.Equal(0.9, glow.intensity, 3);
		Host.Step(100);
		Assert.True(glow.intensity <= 0.15f && glow.intensity > 0.13f);
		var log = Make("Log");
		Add<LogBehaviour>(log);
		// Calls the log's collision handler with the furnace as the other object.
		log.SendMessage("OnCollisionEnter", new Collision(furnace, Vector3.zero));
		Host.Step();
		// The log sets the glow to 6, and the same frame's dimming takes off 0.01, leaving 5.99.
		// The log is also destroyed.
		Assert.Equal(6 - 0.01, glow.intensity, 3);
		Assert.Null(Find("Log"));
	}

	[Fact]
	public void BloodBlinksEveryFrameThenHides()
	{
		var blood = Add<GUITexture>(Make("Blood"), g => g.enabled = false);
		Add<BloodBehaviour>(blood.gameObject, b => b.flash = true);
		// The first frame shows the blood, and the next hides it again.
		Host.Step();
		Assert.True(blood.enabled);
		Host.Step();
		Assert.False(blood.enabled);
		Host.Step(150);
		Assert.False(blood.enabled);
		// By the end, the script has cleared its own flash flag.
		Assert.False(blood.GetComponent<BloodBehaviour>().flash);
	}

	[Fact]
	public void ClockHandTurnsOnceWhileTheAlarmPulses()
	{
		var alarm = Add<Light>(Make("Alarm"), l => { l.enabled = false; l.intensity = 2; });
		// The hand starts 1 unit along x from the pivot at the origin. The alarm starts off at
		// intensity 2.
		var hand = Add<RotateClockHand>(Make("Clock_Hand", null, 1, 0, 0), c => { c.alarm = alarm.transform; c.rotation_pivot = Make("Clock_Center").transform; c.activated = true; });
		Host.Step(25);
		Assert.True(alarm.enabled);
		Assert.Equal(4.3, alarm.intensity, 2);
		// While turning, the hand stays 1 unit from the pivot.
		Assert.Equal(1, Vector3.Distance(hand.transform.position, Vector3.zero), 3);
		// After 25 frames the hand has swept 18 degrees.
		Assert.Equal(18, Vector3.Angle(hand.transform.position, Vector3.right), 1);
		Host.Step(60);
		// While pulsing, the alarm stays between 2 and 7.
		Assert.InRange(alarm.intensity, 2, 7);
		Assert.True(Host.StepUntil(() => !hand.activated, 450));
		Assert.False(alarm.enabled);
		// When the script deactivates, the alarm is off and the hand is back on +x.
		Assert.Equal(0, Vector3.Angle(hand.transform.position, Vector3.right), 0);
	}
}

// Part E2: moving props.
public class PropTests : SceneTest
{
	/// <summary>
	/// The sway scripts count their phases in currentPhase. The tests wait for phase 2 (the far
	/// point) and phase 3 (back at the start).
	/// </summary>
	static int Phase(Component c) { return (int)UnityRuntimeServices.GetProperty(c, "currentPhase"); }

	// How far the object has turned from its start, in degrees.
	static double Angle(Component c) { return 2 * System.Math.Acos(System.Math.Min(1, System.Math.Abs(c.transform.rotation.w))) * 180 / System.Math.PI; }

	[Fact]
	public void FairyBobsUpAndBack()
	{
		var fairy = Add<FairyBob>(Make("Fairy"));
		Host.Step(50);
		// The fairy bobs 0.5 up in 50 frames and comes back down over the next 51.
		Assert.Equal(0.5, fairy.transform.position.y, 1);
		Host.Step(51);
		Assert.Equal(0, fairy.transform.position.y, 1);
	}

	[Fact]
	public void FairySwaysToOneSideBackAndToTheOther()
	{
		var fairy = Add<FairySway>(Make("Fairy"), f => f.swaySpeed = 1);
		Host.Step(6);
		// A reading of 355 is -5 degrees expressed in the 0 to 360 range.
		Assert.Equal(355, fairy.transform.rotation.eulerAngles.z, 1);
		Host.Step(5);
		// After 11 frames the fairy is back to within 0.2 degrees of its start.
		Assert.True(Angle(fairy) < 0.2);
		Host.Step(6);
		Assert.Equal(5, fairy.transform.rotation.eulerAngles.z, 1);
	}

	[Fact]
	public void LeavesSwayARandomAmountAndComeBack()
	{
		var leaves = Add<RandomSway>(Make("Leaves"));
		Host.Step();
		// swayDistance is read after one frame, once the script has picked its random amount.
		double distance = (double)UnityRuntimeServices.GetProperty(leaves, "swayDistance");
		Assert.InRange(distance, -15, 15);
		Assert.True(Host.StepUntil(() => Phase(leaves) == 2, 400));
		// At phase 2 the leaves have turned the size of their random amount, to the nearest
		// degree, whichever way they swung.
		Assert.Equal(System.Math.Abs(distance), Angle(leaves), 0);
		Assert.True(Host.StepUntil(() => Phase(leaves) == 3, 400));
		Assert.True(Angle(leaves) < 0.2);
	}

	[Fact]
	public void TerrifyingSwaySwingsByARandomAmountBothWays()
	{
		var sway = Add<TerrifyingSway>(Make("Terror"));
		Host.Step(3);
		// After three frames the script has picked both its random distance and its speed.
		double distance = (double)UnityRuntimeServices.GetProperty(sway, "swayDistance");
		double speed = (double)UnityRuntimeServices.GetProperty(sway, "swaySpeed");
		Assert.InRange(distance, -25, 25);
		Assert.InRange(speed, 0.1, 1);
		Assert.True(Host.StepUntil(() => Phase(sway) == 2, 500));
		Assert.True(Angle(sway) > 0.1);
		Assert.True(Host.StepUntil(() => Phase(sway) == 3, 500));
		// A whole cycle swings back to the start, within one step.
		Assert.True(Angle(sway) < 2 * speed);
	}

	[Fact]
	public void GiantBunnyRisesAsBobNearsAndStopsAtItsCap()
	{
		var bob = Make("Bob", null, 150, 0, 0);
		var bunny = Add<GiantBunnyRise>(Make("Giant Bunny"));
		Host.Step();
		// With Bob 150 units away, the bunny stands at height 11.
		Assert.Equal(11, bunny.transform.position.y, 1);
		bob.transform.position = new Vector3(60, 0, 0);
		Host.Step();
		// At 60 units away it is exactly 43 high, the cap.
		Assert.Equal(43, bunny.transform.position.y);
	}

	[Fact]
	public void BearSwingsItsArmAndThrowsARockEachTurn()
	{
		var bear = Make("Bear");
		var pivot = Make("RotationPoint", bear.transform, 0, 2, 0);
		var arm = Make("Bear_Arm", bear.transform, 0, 3, 0);
		Make("ThrowPoint", bear.transform, 0, 4, -1);
		var rock = Host.Prefab(Make("Thrown Rock"));
		Add<Rigidbody>(rock);
		Add<BearThrow>(bear, b => b.Rock = rock);
		// The arm has already been reparented under the pivot by the time Add returns, before any
		// frame runs.
		Assert.Same(pivot.transform, arm.transform.parent);
		Host.Step(179);
		// No rock has been thrown after 179 frames; the 180th frame throws one.
		Assert.Null(Find("Thrown Rock(Clone)"));
		Host.Step();
		var thrown = Find("Thrown Rock(Clone)");
		// The rock spawns at ThrowPoint with velocity (0, 5, -10).
		Assert.Equal(new Vector3(0, 4, -1), thrown.transform.position);
		Assert.Equal(new Vector3(0, 5, -10), thrown.rigidbody.velocity);
	}

	[Fact]
	public void SpikeWaitsStabsHoldsAndRetreats()
	{
		var spike = Add<StabScript>(Make("Spike", null, 0, 20, 0));
		Host.Step(49);
		// The spike waits 49 frames at y = 20 before moving.
		Assert.Equal(20, spike.transform.position.y);
		Assert.True(Host.StepUntil(() => spike.transform.position.y <= 8.01f, 600));
		Host.Step(60);
		// It holds at y = 8 for at least 60 frames before retreating.
		Assert.True(spike.transform.position.y <= 8.01f);
		Assert.True(Host.StepUntil(() => spike.transform.position.y > 19.95f, 200));
	}

	[Fact]
	public void FallingObjectFallsThenStartsOverAtItsHeight()
	{
		var prop = Add<FallingObject>(Make("Falling", null, 0, 30, 0));
		Host.Step();
		// On its first frame, the prop moves to a random x within 2.7 of the origin.
		Assert.InRange(prop.transform.position.x, -2.7f, 2.7f);
		Assert.True(Host.StepUntil(() => prop.transform.position.y < 16, 1000));
		// Having fallen below 16, the prop goes back to exactly its starting height of 30.
		Assert.True(Host.StepUntil(() => prop.transform.position.y == 30, 100));
	}

	[Fact]
	public void EndSpinsAndSinks()
	{
		var end = Add<SpinningEnd>(Make("End"));
		Host.Step(10);
		// Ten frames give 30 degrees and -0.1 in height, so the spin is 3 degrees per frame and
		// the sink 0.01 per frame.
		Assert.Equal(30, end.transform.rotation.eulerAngles.y, 1);
		Assert.Equal(-0.1, end.transform.position.y, 3);
	}

	[Fact]
	public void CameraOrbitsTheCubeAtItsHeight()
	{
		Make("CameraCube", null, 0, 7, 0);
		var orbit = Add<RotateCamera>(Make("Orbit", null, 10, 0, 0));
		// The orbiter takes the cube's height of 7 as soon as it is added.
		Assert.Equal(7, orbit.transform.position.y);
		Host.Step(50);
		// Fifty frames move it 5 degrees around the cube, which is 0.1 degree per frame.
		Assert.Equal(5, Vector3.Angle(orbit.transform.position - new Vector3(0, 7, 0), Vector3.right), 1);
	}

	[Fact]
	public void MailboxOpensUpToItsEnd()
	{
		var lid = Make("Lid", null, 0, 110, 0);
		var mailbox = Add<MailboxScript>(Make("Mailbox"), m => { m.target = lid.transform; m.opening = true; });
		Assert.True(Host.StepUntil(() => !mailbox.opening, 100));
		// The lid starts at 110 and stops between 111.5 and 111.56.
		Assert.InRange(lid.transform.position.y, 111.5f, 111.56f);
		// The script also writes "hey" to the captured output.
		Assert.Contains("hey", Output.ToString());
	}

	[Fact]
	public void FollowersTrackTheirTargetAndFaceBob()
	{
		// A bare object named Bob, 10 units along z, is the one both scripts face.
		var bob = Make("Bob", null, 0, 0, 10);
		var target = Make("Target", null, 3, 0, 0);
		var follower = Add<FollowTransform>(Make("Follower"), f => { f.transformToFollow = target.transform; f.withRespectToPlayer = true; });
		var watcher = Add<TurnToFace>(Make("Watcher", null, -3, 0, 0));
		target.transform.position = new Vector3(5, 0, 0);
		Host.Step();
		// The follower jumps to the target's new position within one frame.
		Assert.Equal(target.transform.position, follower.transform.position);
		Assert.Equal(0, Vector3.Angle(follower.transform.forward, bob.transform.position - follower.transform.position), 1);
		Assert.Equal(0, Vector3.Angle(watcher.transform.forward, bob.transform.position - watcher.transform.position), 1);
	}

	[Fact]
	public void InvisibleHidesItsRenderer()
	{
		var wall = Make("Wall");
		var renderer = Add<Renderer>(wall);
		Add<Invisible>(wall);
		// The renderer is disabled as soon as Add returns, without stepping a frame.
		Assert.False(renderer.enabled);
	}

	[Fact]
	public void ReticuleSitsBeforeTheCameraAndSpins()
	{
		var camera = Make("Main Camera", null, 0, 1, 0);
		var reticule = Add<ReticuleMovement>(Make("Reticule"));
		Assert.Same(camera.transform, reticule.transform.parent);
		// The reticule sits 0.05 right, 0.125 down and 1.2 ahead of the camera, which is at (0, 1,
		// 0).
		Assert.Equal(new Vector3(0.05f, 0.875f, 1.2f), reticule.transform.position);
		Assert.Equal(0.25f, reticule.transform.localScale.x);
		Host.Step(5);
		// After 5 frames z reads 350, which is -10 degrees, so the reticule spins 2 degrees per
		// frame.
		Assert.Equal(350, reticule.transform.rotation.eulerAngles.z, 1);
	}

	[Fact]
	public void CardboardScrollsItsTexture()
	{
		var sheet = Make("Cardboard");
		var material = new Material();
		Add<Renderer>(sheet, r => r.material = material);
		Add<CardboardScrolling>(sheet, c => { c.scrollSpeed = 2; c.offsetX = 0.5; });
		Host.Step(9);
		// offsetX stays fixed at 0.5, while the y offset has scrolled to 2 after 9 frames.
		Assert.Equal(0.5f, material.offset.x);
		Assert.Equal(2, material.offset.y);
	}

	[Fact]
	public void NoiseShowsItsFramesInTurn()
	{
		var screen = Make("Noise");
		var frames = new[] { new Texture2D(), new Texture2D(), new Texture2D() };
		Add<Renderer>(screen, r => r.material = new Material());
		Add<NoiseAnimation>(screen, n => n.frames = frames);
		Host.Step(6);
		// After 6 frames the second frame texture is showing, and after 10 more the first is back.
		Assert.Same(frames[1], screen.renderer.material.mainTexture);
		Host.Step(10);
		Assert.Same(frames[0], screen.renderer.material.mainTexture);
	}

	[Fact]
	public void LeavesStopEmittingThenGo()
	{
		var leaves = Make("Leaves");
		var emitter = Add<ParticleEmitter>(leaves);
		Add<LeafGeneratorBehaviour>(leaves);
		Host.Step(49);
		// The leaves are still emitting after 49 frames and have stopped by frame 51.
		Assert.True(emitter.emit);
		Host.Step(2);
		Assert.False(emitter.emit);
		Host.Step(250);
		// The leaves object has destroyed itself by frame 301.
		Assert.Null(Find("Leaves"));
	}
}
