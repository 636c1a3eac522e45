/*
 * Loads small scenes through Host.Load and drives the title, menu, cutscene, end, quit and final
 * scripts by stepping frames, pressing keys and clicking. Each test then checks what was spawned,
 * which level Host records as loaded, and whether the application quit. Screens and Shown build
 * numbered screen prefabs and count their clones, which tells screens shown one at a time apart
 * from screens that stack. Cutscene wires a CutsceneManager to its dialog script, character, prop
 * and texts, and NextLine advances it one line at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Part A: screens and flow.
public class ScreenTests : SceneTest
{
	/// <summary>
	/// Screen i sits at x = i for each i from 1 to count, and the scripts spawn clones of these
	/// prefabs.
	/// </summary>
	static Transform[] Screens(int count)
	{
		return Enumerable.Range(1, count).Select(i => Host.Prefab(Make("Screen " + i, null, i, 0, 0)).transform).ToArray();
	}

	/// <summary>
	/// Counts live clones by name, so 0 means the screen is gone and 1 means it is shown once.
	/// </summary>
	static int Shown(string name) { return Host.Objects.Count(g => g.name == name + "(Clone)"); }

	[Fact]
	public void TitleBlinksUntilJumpThenFadesAndLoadsTheIntro()
	{
		GUITexture title = null, blink = null;
		AudioSource music = null;
		Host.Load(() => {
			music = Add<AudioSource>(Make("Main Camera"));
			title = Add<GUITexture>(Make("Title"));
			var press = Make("Press Start");
			blink = Add<GUITexture>(press);
			Add<StartFlash>(press);
		});
		// 40 frames a phase, give or take the float sum.
		Host.Step(41);
		Assert.False(blink.enabled);
		Host.Step(41);
		Assert.True(blink.enabled);
		// After Jump the blink stops and the title fades to alpha 0 within 200 frames. The intro
		// loads only after the music has also faded, within 150 more frames.
		Host.Press("Jump");
		Host.Step(200);
		Assert.False(blink.enabled);
		Assert.Equal(0, title.color.a, 3);
		Assert.Null(Host.LoadedLevel);
		Host.Step(150);
		Assert.Equal(0, music.volume, 3);
		Assert.Equal("CutsceneIntro", Host.LoadedLevel);
	}

	[Fact]
	public void TitleScreensShowOneAtATimeThenLoadTheNextLevel()
	{
		TitleScript title = null;
		Host.Load(() => {
			// With two screens, the first shows on load, a click swaps it for the second, and a
			// click on the last screen loads next_level.
			title = Add<TitleScript>(Make("Title"), t => { t.targets = Screens(2); t.next_level = "Sandbox"; });
			Add<ClickToAdvance>(Make("Click"), c => c.targets = new[] { Host.Prefab(Make("Hint")).transform });
		});
		Assert.Equal(1, Shown("Screen 1"));
		Assert.Equal(1, Shown("Hint"));
		Host.Press("mouse 0");
		Assert.Equal(0, Shown("Screen 1"));
		Assert.Equal(1, Shown("Screen 2"));
		Assert.Null(Host.LoadedLevel);
		Host.Press("mouse 0");
		Assert.Equal("Sandbox", Host.LoadedLevel);
	}

	[Fact]
	public void EndScreensStackThenAClickQuits()
	{
		Host.Load(() => Add<EndScript>(Make("End"), e => e.targets = Screens(2)));
		// Unlike the title screens, these stay: after one click both are shown, and the next click
		// quits.
		Host.Press("mouse 0");
		Assert.Equal(1, Shown("Screen 1"));
		Assert.Equal(1, Shown("Screen 2"));
		Assert.False(Host.Quit);
		Host.Press("mouse 0");
		Assert.True(Host.Quit);
	}

	[Fact]
	public void MenuStartsANewGameAndSurvivesTheLoad()
	{
		MainMenuScript menu = null;
		Host.Load(() => {
			Make("Bob");
			menu = Add<MainMenuScript>(Make("Menu"));
		});
		// The Menu button does nothing before a game has started.
		Host.Press("Menu");
		Assert.True(menu.display_menu);
		// The menu outlives the level load that removes Bob. Once game_started is set, Menu brings
		// the menu back.
		Host.Click("Start New Game");
		Host.Step(3);
		Assert.Null(Find("Bob"));
		Assert.Equal("Sandbox", Host.LoadedLevel);
		Assert.True(menu);
		Assert.False(menu.display_menu);
		Assert.True(menu.game_started);
		Host.Press("Menu");
		Assert.True(menu.display_menu);
	}

	CutsceneManager Cutscene<T>(string scene) where T : Component
	{
		CutsceneManager manager = null;
		Host.Load(() => {
			Add<AudioSource>(Make("Music"));
			var character = Make("Character");
			Add<CharacterAnimate>(character);
			var prop = Make("Prop");
			Add<CharacterAnimate>(prop);
			var continueText = Make("Continue");
			Add<GUIText>(continueText);
			var text = Make("Dialog");
			Add<GUIText>(text);
			var dialog = Add<T>(Make("Dialog Script"));
			manager = Add<CutsceneManager>(text, m => {
				m.dialogScript = dialog;
				m.character = character;
				m.prop = prop;
				m.continueText = continueText;
				m.typeSpeed = 0.04;
				m.sceneToLoad = scene;
			});
		});
		return manager;
	}

	// Steps until ">" shows, then presses a key; returns the line that was shown.
	static string NextLine(CutsceneManager manager)
	{
		Assert.True(Host.StepUntil(() => Find("Continue").guiText.text == ">"));
		string line = manager.guiText.text;
		Host.Press("space");
		return line;
	}

	[Fact]
	public void CutsceneTypesEachLineWithItsMarksThenLoadsTheScene()
	{
		var manager = Cutscene<DialogIntroCutscene>("Attic");
		var character = Find("Character");
		Assert.Null(character);
		// The character is absent at load and appears within 20 frames, still above y = 5.
		Host.Step(20);
		character = Host.Objects.First(g => g.name == "Character");
		Assert.True(character.transform.position.y > 5);
		// The line is out, but the character is still dropping in: no advance.
		Assert.Equal("Oh, hey?", manager.guiText.text);
		Assert.Equal("", Find("Continue").guiText.text);
		Host.Press("space");
		Assert.Equal("Oh, hey?", manager.guiText.text);
		Assert.Equal("Oh, hey?", NextLine(manager));
		Assert.Equal(0, character.transform.position.y, 3);
		Assert.Equal("Yeah we're falling.", NextLine(manager));
		Assert.Equal("You're new here?", NextLine(manager));
		// Fourteen more lines pass before the last line, Seeya.
		for (int i = 0; i < 14; i++) NextLine(manager);
		Assert.Equal("Seeya", NextLine(manager));
		// The last line drops the character and the prop out.
		Host.Step(5);
		Assert.True(character.transform.position.y < 0);
		Assert.True(Find("Prop").transform.position.y < 0);
		NextLine(manager);
		Assert.True(Host.StepUntil(() => Host.LoadedLevel == "Attic", 200));
	}

	[Fact]
	public void CutsceneWithNoSceneToLoadStaysOnTheFade()
	{
		// With an empty sceneToLoad, nothing loads after all 11 lines, and the manager prints its
		// request for a scene.
		var manager = Cutscene<DialogISwordboxCutscene>("");
		for (int i = 0; i < 11; i++) NextLine(manager);
		Host.Step(200);
		Assert.Null(Host.LoadedLevel);
		Assert.Contains("Please specify a scene", Output.ToString());
	}

	[Fact]
	public void EscapeQuitsAndAClickRelocksTheCursor()
	{
		Host.Load(() => Add<EscScript>(Make("Esc")));
		// EscScript locks the cursor on load and locks it again on a click, and escape quits.
		Assert.True(Screen.lockCursor);
		Screen.lockCursor = false;
		Host.Press("mouse 0");
		Assert.True(Screen.lockCursor);
		Assert.False(Host.Quit);
		Host.Press("escape");
		Assert.True(Host.Quit);
	}

	[Fact]
	public void HomeReloadsTheLevelAndDeleteGoesToTheTitle()
	{
		Example.BuildScene();
		Host.Press("delete");
		Assert.Equal("RealTitleScreen", Host.LoadedLevel);
		Assert.Null(Find("Bob"));
		// "home" loads the level it is in, loaded by name, again.
		Example.BuildScene();
		// The level index is read before home so the test can check that the reload keeps the same
		// index.
		int title = Application.loadedLevel;
		Host.Press("home");
		Assert.Null(Find("Bob"));
		Assert.Equal(title, Application.loadedLevel);
		Assert.Equal("RealTitleScreen", Host.LoadedLevel);
	}

	[Fact]
	public void FinalSequenceClosesTheDoorShowsCreditsAndJumpGoesToTheTitle()
	{
		GUITexture credits = null;
		Host.Load(() => {
			Add<FinalCameraScript>(Make("Final Camera"));
			Make("DoorPivot", null, 0, 0, 10);
			Add<SetParent>(Make("Door", null, 0, 0, 12));
			credits = Add<GUITexture>(Make("Credits"), c => c.enabled = false);
		});
		var door = Find("Door").transform;
		Assert.Same(Find("DoorPivot").transform, door.parent);
		// The sequence gets up to 2000 frames. By the time the credits show, the camera is at y =
		// 126 and the door sits 2 above its pivot.
		Assert.True(Host.StepUntil(() => credits.enabled, 2000));
		Assert.Equal(126, Find("Final Camera").transform.position.y, 3);
		Assert.Equal(2, door.position.y - door.parent.position.y, 1);
		Host.Press("Jump");
		Assert.Equal("RealTitleScreen", Host.LoadedLevel);
	}

	[Fact]
	public void LevelEndSaysGameOverWhileInteractIsHeldInRange()
	{
		Host.Load(() => {
			Make("Bob", null, 0, 0, 5);
			Add<LevelEndScript>(Make("End"));
		});
		// With Bob at z = 5 the press prints nothing. At z = 1 the same press prints game over.
		Host.Press("InteractOne");
		Assert.DoesNotContain("game over", Output.ToString());
		Find("Bob").transform.position = new Vector3(0, 0, 1);
		Host.Press("InteractOne");
		Assert.Contains("game over", Output.ToString());
	}
}
