/*
 * Drives the puzzle scripts frame by frame through Host, in the scene Example.BuildScene builds,
 * and checks what each script leaves on the player, the camera and the objects it touches. The
 * constructor builds that scene and caches Bob, his player script and the main camera's script.
 * Most tests read those to see whether control is frozen and which transform the camera follows.
 * Helpers such as DiceScene, Bomb, Button and Console create the named objects the scripts look up
 * by name, so they must run before the frames that start those scripts. Each test then steps
 * frames, presses inputs or sends collision messages, and asserts on the result.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Part D: puzzles and the console game, in the example's scene with Bob at the origin.
public class PuzzleTests : SceneTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so these always refer to the scene that test's
	/// constructor built.
	/// </summary>
	readonly GameObject bob;
	readonly playerScript player;
	readonly cameraScript camera;

	// The rotations the dice scripts force, by face.
	static readonly Quaternion Three = new Quaternion(0, 0, -1, -1), Four = new Quaternion(1, -1, 0, 0), Five = Quaternion.identity;

	/// <summary>
	/// This runs after SceneTest's constructor has cleared Host, so BuildScene fills an empty
	/// scene.
	/// </summary>
	public PuzzleTests()
	{
		Example.BuildScene();
		bob = Find("Bob");
		player = bob.GetComponent<playerScript>();
		camera = Find("Main Camera").GetComponent<cameraScript>();
		// Puts the scene's Box 20 units behind Bob, which leaves the space around the origin to
		// the boxes each test places there.
		Find("Box").transform.position = new Vector3(0, 0.5f, -20);
	}

	/// <summary>
	/// Builds a die at (x, 0.5, 0) with the given rotation, a rigidbody, a box collider and
	/// NumberOn, and gives it a child named by face that carries a MeshRenderer. With the default x
	/// = 1 the die sits one unit beside Bob.
	/// </summary>
	static GameObject Die(string name, string face, Quaternion rotation, float x = 1)
	{
		var die = Make(name, null, x, 0.5f, 0);
		die.transform.rotation = rotation;
		Add<Rigidbody>(die);
		Add<BoxCollider>(die);
		Add<NumberOn>(die);
		Add<MeshRenderer>(Make(face, die.transform));
		return die;
	}

	// The player's die and the loaded die, with what their scripts look up.
	GameObject DiceScene(Quaternion yours, Quaternion loaded)
	{
		Make("YourDiceBoxTarget", null, 1, 3, -3);
		Add<ParticleEmitter>(Make("Explosion2"));
		var rabbit = Make("TalkingRabbit");
		// The fairy test later resets hasHeldConversation to false on this same FairyConvo2.
		Add<FairyConvo2>(rabbit, c => c.hasHeldConversation = true);
		// The loaded die goes at x = -1 and the player's die at the default x = 1, one unit either
		// side of Bob.
		var rock = Die("RockDice", "box_dice", loaded, -1);
		Add<BoxProperties>(rock, b => { b.enterable = false; b.noPrompts = true; });
		Add<FlipABoxLoaded>(rock);
		var die = Die("YourDiceBox", "box_dice2", yours);
		Add<BoxProperties>(die, b => { b.enterable = false; b.noPrompts = true; });
		Add<FlipABox>(die);
		// The die's face shows once the first fairy's talk is over.
		var face = die.transform.Find("box_dice2").renderer;
		face.enabled = false;
		// This one frame lets every script added above start before the face is switched back on
		// and the die is returned.
		Host.Step();
		face.enabled = true;
		return die;
	}

	/// <summary>
	/// Picks the box up, lets one frame pass while it is held, drops it and steps once more, so the
	/// scripts see the throw on the frame after the drop.
	/// </summary>
	void Throw(GameObject box)
	{
		player.pickupBox(box.transform);
		Host.Step();
		player.dropBox();
		Host.Step();
	}

	[Fact]
	public void ThrownDieIsForcedOntoTheLoadedDiesFaceAndBobIsReleased()
	{
		// The player's die starts on five and the loaded die on three, so the throw has to turn
		// the player's die to three.
		var die = DiceScene(Five, Three);
		Throw(die);
		Assert.True(player.frozen);
		Assert.True(camera.frozen);
		Assert.Same(Find("YourDiceBoxTarget").transform, camera.target);
		// While the flip runs, Bob and the camera stay frozen and the camera stays on the throw's
		// target.
		Host.Step();
		// Flipped while held: the kinematic die takes no push.
		Assert.Equal(Vector3.zero, die.rigidbody.velocity);
		Assert.True(Find("Explosion2").particleEmitter.emit);
		// Sixty frames let the flip finish: the die then reads three, Bob is free, and the camera
		// is back on him.
		Host.Step(60);
		Assert.Equal(3, die.GetComponent<NumberOn>().face);
		Assert.False(player.frozen);
		Assert.Same(bob.transform, camera.target);
	}

	[Fact]
	public void DieAlreadyOnTheWantedFaceGetsNoPush()
	{
		// With both dice already on three, the player's die is asleep after 30 frames, which shows
		// that no push was applied.
		var die = DiceScene(Three, Three);
		Host.Step(30);
		Assert.Equal(3, die.GetComponent<NumberOn>().face);
		Assert.True(die.rigidbody.IsSleeping());
		// Turning the die back to five brings the push back: two frames later its velocity points
		// straight up at 100 times Time.deltaTime.
		die.transform.rotation = Five;
		Host.Step(2);
		Assert.Equal(new Vector3(0, 100 * Time.deltaTime, 0), die.rigidbody.velocity);
	}

	[Fact]
	public void ThrownLoadedDieQueuesTheFlipAndHandsTheCameraBack()
	{
		var die = DiceScene(Five, Three);
		// Throwing the loaded die rather than the player's die queues a flip on the player's die,
		// which shows through FlipABox.insideQueue.
		Throw(Find("RockDice"));
		Host.Step(2);
		Assert.True(die.GetComponent<FlipABox>().insideQueue);
		Assert.Equal(3, die.GetComponent<NumberOn>().face);
		// This stops the die so it can settle. After 100 more frames the queue is clear and Bob
		// has the camera and his controls again.
		die.rigidbody.velocity = die.rigidbody.angularVelocity = Vector3.zero;
		Host.Step(100);
		Assert.Same(bob.transform, camera.target);
		Assert.False(camera.frozen);
		Assert.False(player.frozen);
		Assert.False(die.GetComponent<FlipABox>().insideQueue);
	}

	[Fact]
	public void FairyDieRestsOnFourAndTheBoardShowsTheThreeFaces()
	{
		// The fairy die needs only its Explosion3 emitter. It starts on five and is expected to
		// end on four.
		Add<ParticleEmitter>(Make("Explosion3"));
		var fairy = Die("FairyDiceBox", "box_dice_one", Five);
		Add<FlipABoxFairy>(fairy);
		Host.Step();
		// Stopping the die after its first frame leaves the forced rotation for NumberOn to read
		// two frames later.
		fairy.rigidbody.velocity = fairy.rigidbody.angularVelocity = Vector3.zero;
		Host.Step(2);
		Assert.Equal(4, fairy.GetComponent<NumberOn>().face);
		// Three dice are named the way SetDiceText expects and set on five, three and four in
		// order, so the board reads 5-3-4.
		Die("box_dice", "a", Five);
		Die("box_dice2", "b", Three);
		Die("box_dice3", "c", Four);
		var board = Add<TextMesh>(Make("Board"));
		Add<SetDiceText>(board.gameObject);
		Host.Step(2);
		Assert.Equal("5-3-4", board.text);
	}

	[Fact]
	public void FairMoniterUnlocksTheSecondTalkThenTheThird()
	{
		// Both dice are on five, so nothing needs a throw, and the rabbit is moved 50 units away
		// from Bob.
		var die = DiceScene(Five, Five);
		var rabbit = Find("TalkingRabbit");
		rabbit.transform.position = new Vector3(0, 0, 50);
		Add<FairyConvo1>(rabbit, c => c.hasHeldConversation = true);
		var third = Add<FairyConvo3>(rabbit);
		var second = rabbit.GetComponent<FairyConvo2>();
		// The first talk is already held and the second is not, so FairMoniter has to activate the
		// second talk itself.
		second.hasHeldConversation = false;
		Add<CharPop>(rabbit);
		Add<FairMoniter>(Make("Moniter"));
		// Forty frames are not enough to activate the second talk, 60 are, and 150 frames after
		// that the third talk is active too.
		Host.Step(40);
		Assert.False(second.actived);
		Host.Step(20);
		Assert.True(second.actived);
		Host.Step(150);
		Assert.True(third.actived);
	}

	// The bomb in its box, the clock, and the camera target the cut goes to.
	BombScript Bomb(Transform wake)
	{
		// The bomb's box sits ten units ahead of Bob with gravity off. Its Sparks child starts
		// with emission and light off, and CameraTarget sits two units above the box. The
		// explosion clip is named boom so that tests can count it in Host.Played.
		var box = Make("Bomb Box", null, 0, 0.5f, 10);
		Add<Rigidbody>(box, r => r.useGravity = false);
		var sparks = Make("Sparks", box.transform);
		Add<ParticleEmitter>(sparks, e => e.emit = false);
		Add<Light>(sparks, l => l.enabled = false);
		Make("CameraTarget", box.transform, 0, 2, 0);
		return Add<BombScript>(Make("Bomb", box.transform), b => { b.bomb_wake = wake; b.explosion = new AudioClip("boom"); b.explode_time = 2; });
	}

	RotateClockHand Clock()
	{
		// Alarm starts unlit. The button test expects it lit once the clock activates, and the
		// hand sits one unit along x from Clock_Center.
		var alarm = Add<Light>(Make("Alarm"), l => l.enabled = false);
		return Add<RotateClockHand>(Make("Clock_Hand", null, 1, 0, 0), c => { c.alarm = alarm.transform; c.rotation_pivot = Make("Clock_Center").transform; });
	}

	ButtonScript Button(params Transform[] targets)
	{
		// The room holds Spawn_Point and Next_Position at (5, 0, 5). A press that shows the cut
		// moves Spawn_Point onto Next_Position, and the button itself sits one unit ahead of Bob.
		var room = Make("Button Room");
		Make("Spawn_Point", room.transform);
		Make("Next_Position", room.transform, 5, 0, 5);
		return Add<ButtonScript>(Make("Button", room.transform, 0, 0, 1), b => {
			b.no_prompts = true;
			b.targets = targets;
			b.clickSound = new AudioClip("click");
			b.wicker = new AudioClip("wicker");
		});
	}

	[Fact]
	public void ButtonCutsToTheBombWhichBurnsAndExplodesIntoOneWake()
	{
		// Clones of these prefabs are found by their names with (Clone) appended.
		var wake = Host.Prefab(Make("BombWake"));
		var piece = Host.Prefab(Make("Wake Piece"));
		Add<BombWakeBehaviour>(piece);
		Add<BombWake>(wake, w => w.wake = piece.transform);
		var bomb = Bomb(wake.transform);
		var clock = Clock();
		var button = Button(bomb.transform);
		button.clock_hand = clock.transform;
		button.affects_bomb = button.show_transition = true;
		// A single press runs the whole cut: the camera goes to the bomb's CameraTarget, the spawn
		// point moves, the bomb and clock activate, and the alarm and sparks come on.
		Host.Press("InteractOne");
		Assert.Same(bomb.transform.parent.Find("CameraTarget"), camera.target);
		Assert.Equal(new Vector3(5, 0, 5), Find("Spawn_Point").transform.position);
		Assert.True(bomb.bomb_active);
		Assert.True(clock.activated);
		Assert.True(Find("Alarm").light.enabled);
		Assert.True(Find("Sparks").particleEmitter.emit);
		// After 50 frames the cut is over: the camera is back on Bob and show_transition is
		// cleared.
		Host.Step(50);
		Assert.Same(bob.transform, camera.target);
		Assert.False(button.show_transition);
		// Within 100 more frames the bomb goes off: one wake is spawned, its box falls under
		// gravity, the sparks stop and boom plays.
		Assert.True(Host.StepUntil(() => Find("BombWake(Clone)"), 100));
		Assert.True(bomb.transform.parent.rigidbody.useGravity);
		Assert.False(Find("Sparks").particleEmitter.emit);
		Assert.Contains(Host.Played, c => c.name == "boom");
		// Three hundred frames later boom has still played only once, and the wake clone is gone.
		Host.Step(300);
		Assert.Equal(1, Host.Played.Count(c => c.name == "boom"));
		Assert.Null(Find("BombWake(Clone)"));
	}

	[Fact]
	public void ButtonWithoutTheCutLightsTheBombAndSwitchesItsOtherTargets()
	{
		// Without a wake or the cut, the press lights the bomb but leaves the camera on Bob and
		// plays the wicker clip once.
		var bomb = Bomb(null);
		var button = Button(bomb.transform);
		button.affects_bomb = true;
		button.clock_hand = Clock().transform;
		Host.Press("InteractOne");
		Assert.True(bomb.bomb_active);
		Assert.Same(bob.transform, camera.target);
		Assert.Single(Host.Played, c => c.name == "wicker");
		var key = Add<KeyScript>(Make("Key"));
		var salt = Add<SaltScript>(Make("Salt"), s => s.enabled = false);
		// The same button is reused with each affects flag in turn and its targets swapped, so
		// each flag is shown acting on its own targets.
		button.affects_bomb = false;
		button.affects_key = true;
		button.targets = new[] { key.transform };
		Host.Press("InteractOne");
		Assert.True(key.key_activated);
		button.affects_key = false;
		button.affects_salt = true;
		button.targets = new[] { salt.transform };
		Host.Press("InteractOne");
		Assert.True(salt.enabled);
		// The salt press prints this line, which the base class captures in Output.
		Assert.Contains("push it real good", Output.ToString());
	}

	[Fact]
	public void WakePiecesBreakTheBoulderBlowUpTheWallAndSlideTheBeastsArm()
	{
		// Pixel and Pixel Explosion are prefabs, so the pixels the handler spawns can be counted
		// as Pixel(Clone).
		var pixel = Host.Prefab(Make("Pixel"));
		Add<PixelBehaviour>(pixel);
		var handler = Host.Prefab(Make("Pixel Explosion"));
		Add<PixelExplosionBehaviour>(handler, h => h.pixel = pixel.transform);
		var pieceOfBoulder = Host.Prefab(Make("Boulder Piece"));
		var wake = Make("Wake");
		var behaviour = Add<BombWakeBehaviour>(wake, w => { w.piece = pieceOfBoulder.transform; w.pixel_explosion_handler = handler.transform; });
		// The teeth planes sit at heights 16 and 9 and the right hand at 5. The wall blast should
		// bring the arm to 0.1 or below, the upper teeth to 14 or below, and the lower teeth to 11
		// or above.
		var beast = Make("beast");
		var head = Make("beast_head", beast.transform);
		var teeth = Make("teeth_plane", head.transform, 0, 16, 0);
		var teeth1 = Make("teeth_plane1", head.transform, 0, 9, 0);
		var arm = Add<SlugArmBehaviour>(Make("right_hand", beast.transform, 0, 5, 0));
		// Invisible12 is removed together with the wall when the wall is hit.
		Make("Invisible12");
		// Calls the wake's collision handler directly with a Boulder at (3, 0, 3). One frame later
		// the boulder is gone and 14 pieces have been spawned.
		wake.SendMessage("OnCollisionEnter", new Collision(Make("Boulder", null, 3, 0, 3), Vector3.zero));
		Host.Step();
		Assert.Null(Find("Boulder"));
		Assert.Equal(14, Host.Objects.Count(g => g.name == "Boulder Piece(Clone)"));
		// A hit on Blow_Up_Wall removes the wall and Invisible12, and spawns 48 pixels.
		wake.SendMessage("OnCollisionEnter", new Collision(Make("Blow_Up_Wall"), new Vector3(2, 2, 2)));
		Host.Step();
		Assert.Null(Find("Blow_Up_Wall"));
		Assert.Null(Find("Invisible12"));
		Assert.Equal(48, Host.Objects.Count(g => g.name == "Pixel(Clone)"));
		Assert.True(Host.StepUntil(() => !arm.slide_down && !arm.slide_teeth_down && !arm.slide_teeth_up, 100));
		Assert.True(arm.transform.position.y <= 0.1f);
		Assert.True(teeth.transform.position.y <= 14);
		Assert.True(teeth1.transform.position.y >= 11);
		// After 100 frames the wake removes itself, and after 100 more frames every pixel is gone.
		Host.Step(100);
		Assert.Null(Find("Wake"));
		Host.Step(100);
		Assert.Equal(0, Host.Objects.Count(g => g.name == "Pixel(Clone)"));
	}

	[Fact]
	public void BombsNearTheBeastHoverWhenLitAndArePushedBackWhenNot()
	{
		// The unlit bomb, one unit in front of the backboard, is pushed at minus ten times Bob's
		// forward. Once lit it stops, loses gravity and is marked as floated.
		var bomb = Bomb(null);
		var beast = Make("beast");
		Make("beast_backboard", beast.transform, 0, 0.5f, 11);
		Host.Step();
		Assert.Equal(-10 * bob.transform.forward, bomb.transform.parent.rigidbody.velocity);
		bomb.bomb_active = true;
		Host.Step();
		Assert.Equal(Vector3.zero, bomb.transform.parent.rigidbody.velocity);
		Assert.False(bomb.transform.parent.rigidbody.useGravity);
		Assert.True(bomb.has_floated);
	}

	[Fact]
	public void SwordsRiseThenTheSwordBoxHandsBobTheSword()
	{
		// RaiseSword sits on BigAssSword beside its renderer, and the test starts it later by
		// setting raising.
		Add<MeshRenderer>(Make("BigAssSword"));
		var raise = Add<RaiseSword>(Find("BigAssSword"), r => r._actual = true);
		var swordBox = Make("Sword Box", null, 0, 0.5f, 2);
		// The sword box sits two units ahead of Bob, and the sword item next to it is a trigger
		// with its RockBehaviour off.
		var props = Add<BoxProperties>(swordBox, b => { b.is_swordinstone = true; b.enterable = false; });
		var sword = Make("sword_item", null, 0, 1, 2);
		Add<Rigidbody>(sword);
		Add<BoxCollider>(sword, c => c.isTrigger = true);
		Add<RockBehaviour>(sword, r => r.enabled = false);
		var shown = Add<MeshRenderer>(Make("sword 1"));
		var hidden = Add<MeshRenderer>(Make("sword 2"), r => r.enabled = false);
		// A press before the sword has risen hands Bob nothing.
		Host.Press("InteractOne");
		Assert.Null(player.heldItem);
		raise.raising = true;
		// After 101 frames of raising, BigAssSword stands at y = 0.2 and sword_active is set, so
		// the next press hands over the sword.
		Host.Step(101);
		Assert.Equal(0.2, Find("BigAssSword").transform.position.y, 2);
		Assert.True(props.sword_active);
		Host.Press("InteractOne");
		Assert.Same(sword.transform, player.heldItem);
		Assert.False(sword.collider.isTrigger);
		// sword 1 is hidden at once, and sword 2 is shown within 20 frames.
		Assert.False(shown.enabled);
		Host.Step(20);
		Assert.True(hidden.enabled);
	}

	[Fact]
	public void TvTurnsOnCyclesThreeChannelsAndTurnsOff()
	{
		// The beast parts and the bear start hidden and the bunny starts shown. Three Jump presses
		// then cycle through bear, beast and bunny.
		var tv = Add<BoxProperties>(Make("TV Box", null, 0, 0.5f, 2), b => { b.is_tv = true; b.enterable = false; });
		Make("TV Target");
		string[] beast = { "beast_backboard", "beast_head", "mouth_plane", "teeth_plane", "teeth_plane1" };
		foreach (var name in beast.Concat(new[] { "TV_Bunny", "TV_Bear" })) Add<MeshRenderer>(Make(name), r => r.enabled = name == "TV_Bunny");
		Host.Step(60);
		Host.Press("InteractOne");
		Assert.True(tv.tv_active);
		Assert.True(player.frozen);
		Assert.Same(Find("TV Target").transform, camera.target);
		Host.Step(50);
		Host.Press("Jump");
		Assert.True(Find("TV_Bear").renderer.enabled);
		Assert.False(Find("TV_Bunny").renderer.enabled);
		Host.Press("Jump");
		Assert.All(beast, name => Assert.True(Find(name).renderer.enabled));
		Assert.False(Find("TV_Bear").renderer.enabled);
		Host.Press("Jump");
		Assert.True(Find("TV_Bunny").renderer.enabled);
		Assert.All(beast, name => Assert.False(Find(name).renderer.enabled));
		Host.Press("InteractOne");
		Assert.False(tv.tv_active);
		Assert.False(player.frozen);
		Assert.Same(bob.transform, camera.target);
	}

	[Fact]
	public void RoomTurnsNinetyDegreesWithGravityOffWhileItTurns()
	{
		var room = Make("Room");
		var inside = Make("Inside Room");
		Add<TeleportToTarget>(room, t => t.targets = new[] { inside.transform, inside.transform });
		var rotation = Add<RoomRotation>(room);
		// Bob is added to syncArray before the turn starts, and his gravity is what the test reads
		// during and after it.
		rotation.syncArray.push(bob);
		var boxPosition = Make("Box Position").transform;
		rotation.rotateRoom("right", boxPosition);
		// At 45 frames, partway through the turn, Bob's gravity is 0. After 91 frames in all, the
		// box position and the inside room are turned 90 degrees about z and gravity is back to
		// 20.
		Host.Step(45);
		Assert.Equal(0, player.gravity);
		Host.Step(46);
		Assert.Equal(90, boxPosition.rotation.eulerAngles.z, 1);
		Assert.Equal(90, inside.transform.rotation.eulerAngles.z, 1);
		Assert.Equal(20, player.gravity);
		// A sync hands the room's own turn since the last frame on to the inside.
		room.transform.Rotate(0, 0, 10);
		rotation.syncRotation();
		Assert.Equal(100, inside.transform.rotation.eulerAngles.z, 1);
	}

	// The console box beside Bob and the game inside it, with what GameboyScript looks up.
	GameboyScript Console()
	{
		// The gameboy box sits two units ahead of Bob. Its target is a Console Prompt prefab,
		// which shows as Console Prompt(Clone) and is removed when the game takes control.
		Add<BoxProperties>(Make("Gameboy Box", null, 0, 0.5f, 2), b => { b.is_gameboy = true; b.enterable = false; b.targets = new[] { Host.Prefab(Make("Console Prompt")).transform }; });
		Make("Gameboy Target");
		Add<GameboyCamera>(Make("Gameboy Camera", null, 0, 0, 0));
		Add<Renderer>(Make("hud"), r => r.enabled = false);
		Add<AudioSource>(Make("mainBody"));
		var cut = Make("BeaverCut", null, 0, 0, 80);
		Add<AudioSource>(cut);
		Add<BeaverConvo3>(cut);
		Make("Room3_Hint2");
		// The character starts at (10, 0, 10) with its respawn point at (10, 0, 12), and has a
		// hidden sword child that is shown during swings.
		var character = Make("Gameboy Character", null, 10, 0, 10);
		Add<Rigidbody>(character);
		Add<Renderer>(Make("sword", character.transform), r => r.enabled = false);
		return Add<GameboyScript>(character, g => {
			g.respawn_point = Make("Respawn", null, 10, 0, 12).transform;
			g.swordtrail = Host.Prefab(Make("Trail")).transform;
			g.explosion_handler = Host.Prefab(Make("Burst")).transform;
			// Boo's runtime property setter assigns the five clips by name, and each clip is named
			// after its property so it can be found in Host.Played.
			foreach (var clip in new[] { "attack", "room_change", "death", "win", "fall" }) Boo.Lang.Runtime.RuntimeServices.SetProperty(g, clip, new AudioClip(clip));
		});
	}

	[Fact]
	public void ConsoleTakesControlStartsMovesAndHandsBackOnInteract()
	{
		var game = Console();
		// Sixty frames bring up the prompt before InteractOne hands control to the game.
		Host.Step(60);
		Assert.True(Find("Console Prompt(Clone)"));
		Host.Press("InteractOne");
		Assert.True(game.accept_input);
		Assert.True(player.frozen);
		Assert.Same(Find("Gameboy Target").transform, camera.target);
		Assert.Null(Find("Console Prompt(Clone)"));
		// Jump leaves the start screen: the hud is shown, the camera moves to z = 32 and the
		// character is placed at its start.
		Host.Press("Jump");
		Assert.False(game.on_start);
		Assert.True(Find("hud").renderer.enabled);
		Assert.Equal(32, Find("Gameboy Camera").transform.position.z);
		Assert.Equal(new Vector3(1.572333f, 0, 21.28577f), game.transform.position);
		// Holding left for 12 frames moves the character one unit left, from 1.572333 to 0.572333.
		// It also sets facing to 1 and makes the x scale negative.
		Host.Axis("Horizontal", -1);
		Host.Step(12);
		Host.Axis("Horizontal", 0);
		Assert.Equal(0.572333f, game.transform.position.x, 2);
		Assert.Equal(1, game.facing);
		Assert.Equal(-0.6276827f, game.transform.localScale.x, 4);
		Host.Step(50);
		// Leaving the game returns control and the camera to Bob and sets BeaverCut's volume to
		// 0.6.
		Host.Press("InteractOne");
		Assert.False(game.accept_input);
		Assert.False(player.frozen);
		Assert.Same(bob.transform, camera.target);
		Assert.Equal(0.6f, Find("BeaverCut").audio.volume);
	}

	[Fact]
	public void SwordIsHandedOverAndEnemiesMarkedDuringASwingDieWhenItEnds()
	{
		var game = Console();
		var sword = Make("sword_item", null, 0, 1, 1);
		Add<Rigidbody>(sword);
		Add<BoxCollider>(sword, c => c.isTrigger = true);
		// Bob picks the sword up through the coroutine, and stepping until he is unfrozen waits
		// out the pickup.
		player.StartCoroutine(player.pickupItem(sword.transform));
		Assert.True(Host.StepUntil(() => !player.frozen, 60));
		// With the character moved to (1, 0, 0), two frames hand it the sword. Bob's hands are
		// then empty, Room3_Hint2 rises to y = 3, and a swing starts with the sword shown.
		game.transform.position = new Vector3(1, 0, 0);
		Host.Step(2);
		Assert.True(game.has_sword);
		Assert.Null(player.heldItem);
		Assert.Equal(3, Find("Room3_Hint2").transform.position.y);
		Assert.True(game.is_swinging);
		Assert.True(game.transform.Find("sword").renderer.enabled);
		// The first swing ends within 200 frames and leaves no trail clone behind.
		Assert.True(Host.StepUntil(() => !game.is_swinging, 200));
		Assert.Null(Find("Trail(Clone)"));
		// Setting accept_input and clearing on_start puts the game straight into play without the
		// start screen.
		game.accept_input = true;
		game.on_start = false;
		var enemy = Make("Gameboy Enemy", null, 3, 0, 0);
		Add<GameboyEnemyBehaviour>(enemy, e => e.explosion_handler = Host.Prefab(Make("Enemy Burst")).transform);
		var attack = Make("Attack Check", game.transform);
		Add<AttackCheck>(attack);
		Host.Step(60);
		// Holding Jump for a single frame starts a swing and plays the attack clip.
		Host.Hold("Jump");
		Host.Step();
		Host.Hold("Jump", false);
		Assert.True(game.is_swinging);
		Assert.Contains(Host.Played, c => c.name == "attack");
		var hitBox = Add<BoxCollider>(Make("hit_box"));
		// The enemy is told it touches a hit_box, and then the attack check hits it. The test
		// expects hey to be printed, the enemy to be alive after 10 frames, and the enemy gone
		// within 200 frames with four bursts.
		enemy.SendMessage("OnTriggerStay", hitBox);
		attack.SendMessage("OnCollisionEnter", new Collision(enemy, Vector3.zero));
		Assert.Contains("hey", Output.ToString());
		Host.Step(10);
		Assert.True(enemy);
		Assert.True(Host.StepUntil(() => !enemy, 200));
		Assert.Equal(4, Host.Objects.Count(g => g.name == "Enemy Burst(Clone)"));
		// A moving enemy walks on at its own speed, facing the same way.
		var walker = Add<GameboyEnemyBehaviour>(Make("Gameboy Enemy", null, 6, 0, 0), e => e.can_move = true);
		Host.Step(10);
		// Ten frames move the walker from x = 6 to 6.1.
		Assert.Equal(6.1f, walker.transform.position.x, 3);
		Assert.Equal(0, walker.facing);
		// Touching an enemy sends the character back to its respawn point.
		game.SendMessage("OnCollisionEnter", new Collision(Make("Gameboy Enemy"), Vector3.zero));
		Assert.Equal(game.respawn_point.position, game.transform.position);
		Assert.Contains(Host.Played, c => c.name == "death");
	}

	[Fact]
	public void RoomSwitchesPlanesAndThePrincessEnding()
	{
		var game = Console();
		// Puts the game straight into play with Bob frozen, as he is while the console holds
		// control.
		game.accept_input = true;
		game.on_start = false;
		player.frozen = true;
		var spawner = Make("Spawner", null, 5, 0, 60).transform;
		var room = Make("Room2");
		var main = Add<Renderer>(Make("main", room.transform), r => r.enabled = false);
		var doorway = Make("Switch");
		Add<SwitchBehaviour>(doorway, w => { w.next_room_z = 64; w.next_room = room.transform; w.spawner = spawner; });
		// Entering the Switch trigger moves the character onto the spawner at (5, 0, 60) and makes
		// the spawner its respawn point.
		game.SendMessage("OnTriggerEnter", Add<BoxCollider>(doorway));
		Assert.Equal(spawner.position, game.transform.position);
		Assert.Same(spawner, game.respawn_point);
		// The camera pans to the next room and shows it there.
		var pan = Find("Gameboy Camera").GetComponent<GameboyCamera>();
		// After 100 frames the camera is between the rooms. It stops at z = 64, the switch's
		// next_room_z, and turns on the room's main renderer.
		Host.Step(100);
		Assert.InRange(pan.transform.position.z, 1, 63);
		Assert.True(Host.StepUntil(() => !pan.moving, 200));
		Assert.Equal(64, pan.transform.position.z);
		Assert.True(main.enabled);
		// The rescale plane takes input away and shrinks the y scale by 0.1 over 10 frames.
		game.SendMessage("OnTriggerEnter", Add<BoxCollider>(Make("RescalePlane")));
		Host.Step(10);
		Assert.False(game.accept_input);
		Assert.Equal(0.6276827f - 0.1f, game.transform.localScale.y, 3);
		// Falling to y = -10 and touching the respawn plane sends the character back to the
		// spawner and restores its input and scale.
		game.transform.position = new Vector3(5, -10, 60);
		game.SendMessage("OnTriggerEnter", Add<BoxCollider>(Make("RespawnPlane")));
		Host.Step();
		Assert.Equal(spawner.position, game.transform.position);
		Assert.True(game.accept_input);
		Assert.Equal(0.6276827f, game.transform.localScale.y, 4);
		// The princess hit starts BeaverConvo3's ending, moves the camera to z = 224 and hides the
		// hud. Jump then runs the ending, with the camera reaching z = 288 after 50 frames and z =
		// 320 within 55 more.
		game.SendMessage("OnCollisionEnter", new Collision(Make("Gameboy Princess"), Vector3.zero));
		Assert.True(Find("BeaverCut").GetComponent<BeaverConvo3>().ending);
		Assert.Equal(224, Find("Gameboy Camera").transform.position.z);
		Assert.False(Find("hud").renderer.enabled);
		Host.Press("Jump");
		Assert.True(game.on_animation_ending);
		Host.Step(50);
		Assert.Equal(288, Find("Gameboy Camera").transform.position.z);
		Assert.True(Host.StepUntil(() => Find("Gameboy Camera").transform.position.z == 320, 55));
		// InteractOne after the ending hands control back to Bob.
		Host.Press("InteractOne");
		Assert.False(game.accept_input);
		Assert.False(player.frozen);
	}
}
