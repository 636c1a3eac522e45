/*
 * Tests pop-up characters and their talk scripts in the scene that Example.BuildScene builds, with
 * the box moved out of the way. Each test makes a character with Character and gives it a talk
 * script through Talker, which creates that script's panel prefabs. The test then drives frames
 * through Host. Talk is the shared loop: it advances the script by pressing InteractOne, uses
 * Watch to check that panels show one at a time, and finally compares what was seen against the
 * script's targets. Released confirms that Bob and the camera have been handed back. Script fields
 * that are not reached statically are read by name through the UnityScript runtime helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Xunit;

// Part C: pop-up characters and their talks, in the example's scene with Bob at the origin.
public class ConversationTests : SceneTest
{
	readonly playerScript player;
	readonly cameraScript camera;

	public ConversationTests()
	{
		// xUnit builds a new instance for each test, so every test starts from a fresh scene.
		Example.BuildScene();
		player = Find("Bob").GetComponent<playerScript>();
		camera = Find("Main Camera").GetComponent<cameraScript>();
		// The box goes 20 units behind Bob, well away from characters placed ahead of him at z = 4
		// or z = 10.
		Find("Box").transform.position = new Vector3(0, 0.5f, -20);
	}

	/// <summary>
	/// With the default z = 4, the character stands 4 units ahead of Bob, close enough for the
	/// pop-up scripts to react without moving him. The trigger collider is 1 wide, 2 high and 1
	/// deep. The CameraTarget child, 1 unit up, is the transform the camera switches to during a
	/// talk.
	/// </summary>
	static GameObject Character(string name, float z = 4)
	{
		var character = Make(name, null, 0, 0, z);
		Add<BoxCollider>(character, b => { b.isTrigger = true; b.size = new Vector3(1, 2, 1); });
		Make("CameraTarget", character.transform, 0, 1, 0);
		return character;
	}

	/// <summary>
	/// Creates one panel prefab per count, named after the script type.
	/// Talker&lt;Conversation&gt;(c, 2) gives "Conversation panel 1" and "Conversation panel 2".
	/// Each panel gets a thin 2 x 1 x 0.1 collider, and the resulting array is assigned to the
	/// script's targets property in the setup callback of Add.
	/// </summary>
	static T Talker<T>(GameObject character, int panels = 2) where T : MonoBehaviour
	{
		var targets = Enumerable.Range(1, panels).Select(i => {
			var panel = Host.Prefab(Make(typeof(T).Name + " panel " + i));
			Add<BoxCollider>(panel, b => b.size = new Vector3(2, 1, 0.1f));
			return panel.transform;
		}).ToArray();
		return Add<T>(character, t => RuntimeServices.SetProperty(t, "targets", targets));
	}

	/// <summary>
	/// Reads a property by name and converts it with the UnityScript truth rules, so the call works
	/// whatever static type the field has.
	/// </summary>
	static bool Is(object script, string flag) { return RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(script, flag)); }

	// Never two panels up at once; each new one is added to shown.
	static void Watch(List<GameObject> shown)
	{
		// Matches on " panel " in the name, which also catches the spawned clones.
		var up = Host.Objects.Where(g => g.name.Contains(" panel ")).ToList();
		Assert.True(up.Count <= 1, string.Join(", ", up));
		// Except adds only objects not yet recorded. A panel that stays up for many frames is
		// therefore listed once, in the order it first appeared.
		shown.AddRange(up.Except(shown));
	}

	static string[] Panels(MonoBehaviour talk)
	{
		// Gives the names the spawned panels should have, in target order: each prefab name with
		// "(Clone)" appended.
		return ((Transform[])UnityRuntimeServices.GetProperty(talk, "targets")).Select(t => t.name + "(Clone)").ToArray();
	}

	// Steps the talk, pressing InteractOne whenever its panel has settled, until it is over. A whole
	// talk shows each of its panels alone, in order, and each waits for its press.
	void Talk(MonoBehaviour talk, Func<bool> over = null, bool whole = true)
	{
		var shown = new List<GameObject>();
		int presses = 0;
		// By default the talk is over once the script reports hasHeldConversation.
		over = over ?? (() => Is(talk, "hasHeldConversation"));
		// The 3000-frame cap turns a stuck talk into a failed assertion instead of an endless
		// loop.
		for (int i = 0; i < 3000 && !over(); i++)
		{
			// Presses only when the prompt is up and the panel has stopped turning. Any other
			// frame is a plain step, so early presses are never counted.
			if (Is(talk, "nextPrompt") && Is(talk, "stopRotation")) { Host.Press("InteractOne"); presses++; }
			else Host.Step();
			// Whenever the script reports itself frozen mid-talk, the camera has to be frozen as
			// well.
			if (Is(talk, "frozen") && !over()) Assert.True(camera.frozen);
			Watch(shown);
		}
		Assert.True(over());
		Assert.DoesNotContain(Host.Objects, g => g.name.Contains(" panel "));
		// A partial talk stops partway, so its panels and presses cannot be matched against the
		// full target list.
		if (!whole) return;
		Assert.Equal(Panels(talk), shown.Select(g => g.name));
		// There must be exactly one press per panel seen. For example, 2 panels need 2 presses;
		// any more would mean a press was taken while no new panel followed.
		Assert.Equal(shown.Count, presses);
	}

	void Released()
	{
		Assert.False(player.frozen);
		Assert.False(camera.frozen);
		// Handing control back means the camera must follow Bob's own transform again.
		Assert.Same(Find("Bob").transform, camera.target);
	}

	/// <summary>
	/// Returns null when no panel is up. StepUntil can use it directly as a condition through the
	/// implicit bool conversion of Unity objects.
	/// </summary>
	static Transform PanelShown() { return Host.Objects.FirstOrDefault(g => g.name.Contains(" panel "))?.transform; }

	[Fact]
	public void CharPopRisesWhenBobComesNearAndFoldsWhenHeLeaves()
	{
		// At z = 10 the bear starts out of Bob's reach, so it has to stay down until he walks up.
		var pop = Add<CharPop>(Character("Bear", 10));
		Host.Step(30);
		Assert.Equal("down", pop.state);
		var bob = Find("Bob").transform;
		// Putting Bob at z = 5 leaves him 5 units from the bear.
		bob.position = new Vector3(0, 0, 5);
		Assert.True(Host.StepUntil(() => pop.state == "up", 200));
		Host.Step(30);
		Assert.Equal("up", pop.state);
		bob.position = Vector3.zero;
		// One frame after Bob leaves, the bear is still up: folding does not happen in the same
		// frame.
		Host.Step();
		Assert.Equal("up", pop.state);
		Assert.True(Host.StepUntil(() => pop.state == "down", 200));
	}

	[Fact]
	public void CharStayPoppedStaysUpAndTurnsTheBoulderRabbit()
	{
		// TurnToFace starts disabled. Its being enabled later shows that the rising rabbit
		// switched it on.
		var turn = Add<TurnToFace>(Make("BoulderRabbit", null, 5, 0, 5), t => t.enabled = false);
		var pop = Add<CharStayPopped>(Character("Rabbit"));
		Assert.True(Host.StepUntil(() => pop.state == "up", 200));
		Assert.True(turn.enabled);
		// Even with Bob 15 units behind the origin, a stay-popped character does not fold.
		Find("Bob").transform.position = new Vector3(0, 0, -15);
		Host.Step(100);
		Assert.Equal("up", pop.state);
		var bob = Find("Bob").transform;
		// The boulder rabbit has to face Bob to within 1 degree.
		Assert.Equal(0, Vector3.Angle(turn.transform.forward, bob.position - turn.transform.position), 1);
	}

	[Fact]
	public void CharStayPopped2WaitsForBobToEnterTheTutorialTrigger()
	{
		var controller = Add<TutorialBunnyController>(Make("BunnyController"));
		var bunny = Character("Bunny");
		// Both components start disabled, so the asserts after the pop show that popping enabled
		// them.
		Add<AudioSource>(bunny, a => a.enabled = false);
		var turn = Add<TurnToFace>(bunny, t => t.enabled = false);
		var pop = Add<CharStayPopped2>(bunny);
		Host.Step(50);
		Assert.Equal("down", pop.state);
		// Calls the controller's trigger handler directly with Bob's collider, standing in for Bob
		// walking into it.
		controller.SendMessage("OnTriggerEnter", Find("Bob").collider);
		Assert.True(Host.StepUntil(() => pop.state == "up", 200));
		Assert.True(bunny.audio.enabled);
		Assert.True(turn.enabled);
	}

	[Theory, InlineData(1), InlineData(2)]
	public void ConversationFreezesBobSwapsPanelsOnInteractAndReleasesHimAfterTheLast(int panels)
	{
		var character = Character("Bunny");
		Add<CharPop>(character);
		var talk = Talker<Conversation>(character, panels);
		// A character at the default distance pops by itself, and its first panel shows up within
		// 200 frames.
		Assert.True(Host.StepUntil(() => PanelShown(), 200));
		Assert.True(player.frozen);
		Assert.Same(character.transform.Find("CameraTarget"), camera.target);
		// An advance is refused until the panel has settled.
		Host.Press("InteractOne");
		Assert.False(talk.hidePrompt);
		Assert.Equal("Conversation panel 1(Clone)", PanelShown().name);
		// The panel, turned upright, hinges on its top edge: half its turned height above its centre.
		Assert.Equal(1.1, PanelShown().parent.position.y, 1);
		Talk(talk);
		Released();
		// The script counts one advance for each panel it showed.
		Assert.Equal(panels, talk.numAdvances);
		// A finished conversation never starts again.
		Host.Step(100);
		Assert.False(player.frozen);
		Assert.Null(PanelShown());
	}

	[Theory, InlineData(1), InlineData(3)]
	public void BearTalksWhenBobIsNear(int panels)
	{
		// No pop script is added here, so the bear talk has to start from Bob's nearness alone.
		var talk = Talker<BearConvo>(Character("Bear"), panels);
		Talk(talk);
		Released();
		Assert.Equal(panels, talk.numAdvances);
	}

	[Theory, InlineData(1), InlineData(2)]
	public void BeastTalksOnlyOnceStarted(int panels)
	{
		var character = Character("Beast");
		var talk = Talker<BeastConvo>(character, panels);
		Host.Step(50);
		Assert.False(player.frozen);
		// The beast has ignored Bob for 50 frames; only this message starts its talk.
		character.SendMessage("startConversation", null);
		// For this script, the end of the talk is taken to be the moment canStart clears.
		Talk(talk, () => !talk.canStart);
		Released();
	}

	[Theory, InlineData(1), InlineData(2)]
	public void BeaverTalks(int panels)
	{
		var talk = Talker<BeaverConvo1>(Character("Beaver"), panels);
		Talk(talk);
		Released();
	}

	[Theory, InlineData(1), InlineData(2)]
	public void BunnyTalkEndsByShowingTheBearRabbit(int panels)
	{
		// An object named BearPop is made only so the test can check that the talk removes it.
		Make("BearPop");
		var rabbit = Make("BearRabbit");
		Add<MeshRenderer>(rabbit, r => r.enabled = false);
		Add<AudioSource>(rabbit, a => a.enabled = false);
		Add<TurnToFace>(Make("BoulderRabbit"));
		var character = Character("Bunny");
		Add<CharStayPopped>(character);
		var talk = Talker<BunnyConvo2>(character, panels);
		Talk(talk);
		Released();
		// One more frame is given for removing BearPop before the checks.
		Host.Step();
		Assert.Null(Find("BearPop"));
		Assert.True(rabbit.renderer.enabled);
		Assert.True(rabbit.audio.enabled);
	}

	[Theory, InlineData(1), InlineData(3)]
	public void FairyTalkRevealsTheDiceBoxAndHandsBobHisOwn(int panels)
	{
		// The fairy box and Bob's own box are both set up hidden. The checks below show that the
		// talk reveals each one.
		var fairyBox = Make("FairyDiceBox", null, 2, 0.5f, 4);
		Add<Rigidbody>(fairyBox);
		Add<MeshRenderer>(Make("box_dice_one", fairyBox.transform), r => r.enabled = false);
		Make("FairyDiceBoxTarget");
		Add<ParticleEmitter>(Make("Explosion"), e => e.emit = false);
		var yourBox = Make("YourDiceBox", null, 0, 0.5f, 1);
		Add<Rigidbody>(yourBox);
		Add<BoxCollider>(yourBox);
		// With enterable off and prompts off, the box can only come to Bob by being handed to him.
		Add<BoxProperties>(yourBox, b => { b.enterable = false; b.noPrompts = true; });
		Add<MeshRenderer>(Make("box_dice2", yourBox.transform), r => r.enabled = false);
		var character = Character("Fairy");
		Add<CharPop>(character);
		var talk = Talker<FairyConvo1>(character, panels);
		// A longer talk pauses on the dice box sequence before its last panel.
		if (panels > 1)
		{
			// Runs only up to the pause. It passes whole = false because the last panel has not
			// been shown yet.
			Talk(talk, () => talk.paused, false);
			Assert.True(Find("box_dice_one").renderer.enabled);
			// The fairy box is launched along the fairy's facing direction, with speed 200 times
			// the frame time.
			Assert.Equal(200 * Time.deltaTime * character.transform.forward, fairyBox.rigidbody.velocity);
			Assert.Same(Find("FairyDiceBoxTarget").transform, camera.target);
		}
		// The order and press checks run only for a single panel. In a longer talk, the panels
		// seen before the pause belong to the earlier call.
		Talk(talk, () => talk.hasHeldConversation, panels == 1);
		Released();
		Assert.True(Find("box_dice2").renderer.enabled);
		Assert.Same(yourBox.transform, player.heldBox);
		// After handing over the box, the fairy's pop script is switched off.
		Assert.True(character.GetComponent<CharPop>().disabled);
	}

	[Theory, InlineData(1), InlineData(2)]
	public void SecondFairyTalkWaitsUntilActived(int panels)
	{
		var character = Character("Fairy");
		Add<CharPop>(character);
		var talk = Talker<FairyConvo2>(character, panels);
		// For 200 frames the fairy stays quiet and Bob stays free, because the talk has not been
		// activated.
		Host.Step(200);
		Assert.False(player.frozen);
		talk.actived = true;
		Talk(talk);
		Released();
		Assert.True(character.GetComponent<CharPop>().disabled);
	}

	[Theory, InlineData(1), InlineData(2)]
	public void ThirdFairyTalkRaisesTheSwords(int panels)
	{
		// The sword object needs a MeshRenderer before its RaiseSword script is added.
		Add<MeshRenderer>(Make("BigAssSword"));
		var raise = Add<RaiseSword>(Find("BigAssSword"));
		var item = Add<RaiseSword>(Make("sword_item"));
		var character = Character("Fairy");
		Add<CharPop>(character);
		var talk = Talker<FairyConvo3>(character, panels);
		Host.Step(100);
		Assert.False(player.frozen);
		talk.actived = true;
		Talk(talk);
		Released();
		// The talk has to clear convoLocked as well as freezing and unfreezing Bob.
		Assert.False(player.convoLocked);
		Assert.True(raise.raising);
		Assert.True(item.raising);
	}

	[Theory, InlineData(1), InlineData(2)]
	public void OctopusTalkStartsTheSpotlight(int panels)
	{
		var spot = Add<SpotlightControl>(Make("Spotlight2"));
		var character = Character("Octo");
		Add<CharPop>(character);
		Talk(Talker<OctoConvo1>(character, panels));
		Released();
		Assert.True(spot.start);
	}

	[Theory, InlineData(1), InlineData(2)]
	public void SecondOctopusTalkNeedsTheFishAndLoadsTheNextLevel(int panels)
	{
		var character = Character("Octo");
		Add<CharPop>(character);
		var talk = Talker<OctoConvo2>(character, panels);
		// A level name is set so the test can watch for it in Host.LoadedLevel.
		talk.next_level = "Boss";
		Host.Step(100);
		Assert.False(player.frozen);
		// The fish is placed 1 unit to Bob's side and picked up through his own coroutine. The
		// talk only goes ahead once he is holding it.
		var fish = Make("Fish", null, 1, 0, 0);
		Add<Rigidbody>(fish);
		Add<BoxCollider>(fish, c => c.isTrigger = true);
		player.StartCoroutine(player.pickupItem(fish.transform));
		Talk(talk);
		Assert.True(Host.StepUntil(() => Host.LoadedLevel == "Boss", 200));
	}

	[Fact]
	public void RandomTalkRunsOnATimerOnceItsCharacterIsUp()
	{
		var controller = Add<TutorialBunnyController>(Make("BunnyController"));
		var character = Character("Bunny");
		Add<AudioSource>(character);
		Add<TurnToFace>(character);
		Add<CharStayPopped2>(character);
		// This talk advances on its own timer, so the loop below only steps and never presses.
		var talk = Talker<RandomConvo>(character, 3);
		Host.Step(100);
		Assert.Equal(0, talk.numAdvances);
		// The controller is told directly that the bunny should pop, instead of Bob walking into
		// its trigger.
		controller.shouldPop = true;
		var shown = new List<GameObject>();
		// There is no press count here. Only the panel order is compared, because panels change on
		// a timer rather than on presses.
		for (int i = 0; i < 2000 && !talk.hasHeldConvo; i++)
		{
			Host.Step();
			Watch(shown);
		}
		Assert.Equal(Panels(talk), shown.Select(g => g.name));
		// A timed talk never freezes Bob.
		Assert.False(player.frozen);
		// Held: no bubble shows again.
		Host.Step(200);
		Assert.Null(PanelShown());
	}

	[Theory, InlineData(1), InlineData(2)]
	public void BeaverFightEndsInTheSlashTheSplitHalvesAndTheRaisedTrapdoor(int panels)
	{
		var beaver = Character("Beaver");
		Add<BeaverTrigger>(beaver);
		// Both halves start kinematic, so the slash is what hands them over to physics.
		var top = Add<Rigidbody>(Make("beaver_top_half", beaver.transform, 0, 1, 0), r => r.isKinematic = true);
		var bottom = Add<Rigidbody>(Make("beaver_bottom_half", beaver.transform), r => r.isKinematic = true);
		var slide = Add<BeaverSlashSlide>(bottom.gameObject, s => s.enabled = false);
		// The sword is placed behind and above, turned around 180 degrees on y.
		Make("BeaverSword", null, -10, 4, -7).transform.rotation = Quaternion.Euler(0, 180, 0);
		Make("trapDoor");
		var hinge = Make("trapdoorhinge");
		var raise = Add<RaiseTrapDoor>(hinge);
		var handle = Add<Renderer>(Make("trapDoorHandle"));
		var indicator = Add<ParticleEmitter>(Make("Indicator_End"), e => e.emit = false);
		var talk = Talker<BeaverConvo3>(beaver, panels);
		Host.Step(50);
		Assert.False(player.frozen);
		// Setting ending is what lets this talk begin; before that Bob stays free.
		talk.ending = true;
		Talk(talk);
		// The talk's end leaves Bob to the slash.
		Assert.True(player.frozen);
		// The slash can take up to 1000 frames before Bob is freed.
		Assert.True(Host.StepUntil(() => !player.frozen, 1000));
		Released();
		Assert.False(top.isKinematic);
		Assert.False(bottom.isKinematic);
		Assert.True(slide.enabled);
		Assert.True(Host.StepUntil(() => !raise.raising, 1000));
		// The check is on the quaternion's x component, not an Euler angle. For a turn about x
		// alone, -0.5 means at least 60 degrees the negative way.
		Assert.True(hinge.transform.rotation.x <= -0.5f);
		// Once the trapdoor is raised, it is reparented under the hinge.
		Assert.Same(hinge.transform, Find("trapDoor").transform.parent);
		Assert.False(handle.enabled);
		Assert.True(indicator.emit);
		Assert.NotEqual(Vector3.zero, bottom.angularVelocity);
	}
}
