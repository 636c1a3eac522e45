/*
 * Picks footstep and landing sounds for the player and plays them through the "Main Camera" audio
 * source. The current clip set comes from the tag of any trigger the object stays in, and falls
 * back to defaultSteps and land_Default. Each frame, soundsLol reads jump flags from the "Bob"
 * object's playerScript and plays a landing clip. It also plays one random step clip per half
 * cycle of the walk animations. changeDefault swaps the default set and saves the old one on two
 * stacks in soundsLul, and leave restores it, so Awake must run before either.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class aq : MonoBehaviour
{
	public AudioClip[] steps;

	/// <summary>
	/// Each Right/Left pair tracks one animation pair, such as run/boxRun, so a step window plays
	/// only once per cycle.
	/// </summary>
	private bool steppedRight;

	private bool steppedLeft;

	private bool steppedRight2;

	private bool steppedLeft2;

	private bool steppedRight3;

	private bool steppedLeft3;

	private bool steppedRight4;

	private bool steppedLeft4;

	/// <summary>
	/// Landing clip for the current surface, kept in step with steps.
	/// </summary>
	private AudioClip land;

	/// <summary>
	/// Index of the last clip played by step; it starts at 0, so with two or more clips the first
	/// step never uses index 0.
	/// </summary>
	private int lastRando;

	private int rando;

	public AudioClip[] creakySteps;

	public AudioClip land_Creaky;

	public AudioClip[] gameSteps;

	public AudioClip land_Game;

	public AudioClip[] dirtSteps;

	public AudioClip land_Dirt;

	public AudioClip[] grassSteps;

	public AudioClip land_Grass;

	public AudioClip[] metalSteps;

	public AudioClip land_Metal;

	public AudioClip[] woodSteps;

	public AudioClip land_Wood;

	public AudioClip[] defaultSteps;

	public AudioClip land_Default;

	public AudioClip enteringBox;

	public AudioClip jump;

	private bool enteredBox;

	/// <summary>
	/// Holds two UnityScript arrays after Awake: index 0 stacks saved step sets and index 1 stacks
	/// the matching landing clips.
	/// </summary>
	public Array soundsLul;

	public aq()
	{
		soundsLul = new Array();
	}

	/// <summary>
	/// Creates the two empty stacks that changeDefault pushes onto and leave pops from.
	/// </summary>
	public virtual void Awake()
	{
		steps = defaultSteps;
		land = land_Default;
		soundsLul.push(new Array());
		soundsLul.push(new Array());
	}

	public virtual void Update()
	{
		soundsLol();
	}

	/// <summary>
	/// Any trigger leaving resets to the default set; a trigger still overlapping sets its surface
	/// again on its next OnTriggerStay.
	/// </summary>
	public virtual void OnTriggerExit(Collider hit)
	{
		steps = defaultSteps;
		land = land_Default;
	}

	/// <summary>
	/// Tags other than these three leave the current set as it is.
	/// </summary>
	public virtual void OnTriggerStay(Collider hit)
	{
		if (hit.collider.tag == "Wood")
		{
			steps = woodSteps;
			land = land_Wood;
		}
		if (hit.collider.tag == "Dirt")
		{
			steps = dirtSteps;
			land = land_Dirt;
		}
		if (hit.collider.tag == "Metal")
		{
			steps = metalSteps;
			land = land_Metal;
		}
	}

	public virtual void soundsLol()
	{
		// The flag is cleared even when no clip plays, so a queued jump sound is dropped rather
		// than kept for later.
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "queueJumpSound")))
		{
			RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "queueJumpSound", false);
			// This flag plays a landing clip only while the default landing clip is not land_Game;
			// the gameBoyJump flag below covers the case where it is.
			if ((UnityEngine.Object)land_Default != (UnityEngine.Object)land_Game)
			{
				GameObject.Find("Main Camera").audio.PlayOneShot(land, 0.5f);
			}
		}
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "gameBoyJump")))
		{
			RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "gameBoyJump", false);
			if ((UnityEngine.Object)land_Default == (UnityEngine.Object)land_Game)
			{
				GameObject.Find("Main Camera").audio.PlayOneShot(land, 0.5f);
			}
		}
		// Vertical input takes priority: while it is nonzero, the strafe animations are not
		// checked.
		if (!Input.GetAxis("Vertical").Equals(0))
		{
			// The windows are in seconds of time modulo clip length. Example: run time 1.1 with
			// length 1.0 gives 0.1, which lies in 0.09–0.185 and plays a step once. A later value
			// of 0.5 lies in 0.4–0.835 and plays the other step. The two windows do not overlap,
			// so when the first window is already used, the else branch finds nothing to play.
			if (((animation["run"].time % animation["run"].length > 0.09f && animation["run"].time % animation["run"].length < 0.185f) || (animation["boxRun"].time % animation["boxRun"].length > 0.09f && animation["boxRun"].time % animation["boxRun"].length < 0.185f)) && !steppedLeft)
			{
				step();
				steppedRight = false;
				steppedLeft = true;
			}
			else if ((animation["run"].time % animation["run"].length > 0.4f && animation["run"].time % animation["run"].length < 0.835f) || (animation["boxRun"].time % animation["boxRun"].length > 0.4f && animation["boxRun"].time % animation["boxRun"].length < 0.835f))
			{
				if (!steppedRight)
				{
					step();
					steppedRight = true;
					steppedLeft = false;
				}
			}
			// Same two-window scheme for the backpedal animations, with its own flag pair, checked
			// alongside run.
			if (((animation["backPedal"].time % animation["backPedal"].length > 0.09f && animation["backPedal"].time % animation["backPedal"].length < 0.185f) || (animation["boxBackPedal"].time % animation["boxBackPedal"].length > 0.09f && animation["boxBackPedal"].time % animation["boxBackPedal"].length < 0.185f)) && !steppedLeft2)
			{
				step();
				steppedRight2 = false;
				steppedLeft2 = true;
			}
			else if ((animation["backPedal"].time % animation["backPedal"].length > 0.4f && animation["backPedal"].time % animation["backPedal"].length < 0.835f) || (animation["boxBackPedal"].time % animation["boxBackPedal"].length > 0.4f && animation["boxBackPedal"].time % animation["boxBackPedal"].length < 0.835f))
			{
				if (!steppedRight2)
				{
					step();
					steppedRight2 = true;
					steppedLeft2 = false;
				}
			}
		}
		else if (!Input.GetAxis("Horizontal").Equals(0))
		{
			// Same scheme for the left and right strafe animations, used only when vertical input
			// is zero.
			if (((animation["stepL"].time % animation["stepL"].length > 0.09f && animation["stepL"].time % animation["stepL"].length < 0.185f) || (animation["boxStepL"].time % animation["boxStepL"].length > 0.09f && animation["boxStepL"].time % animation["boxStepL"].length < 0.185f)) && !steppedLeft3)
			{
				step();
				steppedRight3 = false;
				steppedLeft3 = true;
			}
			else if ((animation["stepL"].time % animation["stepL"].length > 0.4f && animation["stepL"].time % animation["stepL"].length < 0.835f) || (animation["boxStepL"].time % animation["boxStepL"].length > 0.4f && animation["boxStepL"].time % animation["boxStepL"].length < 0.835f))
			{
				if (!steppedRight3)
				{
					step();
					steppedRight3 = true;
					steppedLeft3 = false;
				}
			}
			if (((animation["stepR"].time % animation["stepR"].length > 0.09f && animation["stepR"].time % animation["stepR"].length < 0.185f) || (animation["boxStepR"].time % animation["boxStepR"].length > 0.09f && animation["boxStepR"].time % animation["boxStepR"].length < 0.185f)) && !steppedLeft4)
			{
				step();
				steppedRight4 = false;
				steppedLeft4 = true;
			}
			else if ((animation["stepR"].time % animation["stepR"].length > 0.4f && animation["stepR"].time % animation["stepR"].length < 0.835f) || (animation["boxStepR"].time % animation["boxStepR"].length > 0.4f && animation["boxStepR"].time % animation["boxStepR"].length < 0.835f))
			{
				if (!steppedRight4)
				{
					step();
					steppedRight4 = true;
					steppedLeft4 = false;
				}
			}
		}
		// Plays enteringBox once when the cannon animation passes 0.9; the sound re-arms only
		// after the time drops to 0.1 or below, and values in between change nothing.
		if (animation["cannon"].time >= 0.9f && !enteredBox)
		{
			GameObject.Find("Main Camera").audio.PlayOneShot(enteringBox, 2f);
			enteredBox = true;
		}
		else if (animation["cannon"].time <= 0.1f)
		{
			enteredBox = false;
		}
	}

	public virtual void step()
	{
		// The int overload of Random.Range excludes the max, so this gives 0 to length-1. steps
		// needs at least one clip, because index 0 is read even when the range is empty.
		rando = (int)Mathf.Floor((float)UnityEngine.Random.Range(0, steps.get_length()));
		// Redraws until the index differs from the last one. Example: with 4 clips and lastRando
		// 2, a draw of 2 is retried until it gives 0, 1 or 3. With a single clip, the repeat is
		// allowed.
		if (rando == lastRando && steps.get_length() > 1)
		{
			while (rando == lastRando)
			{
				rando = (int)Mathf.Floor((float)UnityEngine.Random.Range(0, steps.get_length()));
			}
		}
		lastRando = rando;
		AudioClip audioClip = steps[rando];
		GameObject.Find("Main Camera").audio.PlayOneShot(audioClip, 0.3f);
	}

	/// <summary>
	/// Saves a copy of the current default step set and its landing clip, then switches the
	/// defaults by box type. An unknown boxType still pushes onto the stacks but changes no clips.
	/// </summary>
	public virtual void changeDefault(string boxType)
	{
		Array array = new Array();
		for (int i = 0; i < defaultSteps.get_length(); i++)
		{
			array.push(defaultSteps[i]);
		}
		object obj = land_Default;
		// Identifies the saved set by its first clip, so defaultSteps and each compared set need
		// at least one clip. Later checks override earlier ones when several match.
		if (RuntimeServices.EqualityOperator(array[0], grassSteps[0]))
		{
			obj = land_Grass;
		}
		if (RuntimeServices.EqualityOperator(array[0], metalSteps[0]))
		{
			obj = land_Metal;
		}
		if (RuntimeServices.EqualityOperator(array[0], woodSteps[0]))
		{
			obj = land_Wood;
		}
		if (RuntimeServices.EqualityOperator(array[0], gameSteps[0]))
		{
			obj = land_Game;
		}
		if (RuntimeServices.EqualityOperator(array[0], creakySteps[0]))
		{
			obj = land_Creaky;
		}
		// soundsLul[0] and soundsLul[1] are parallel stacks: each call pushes one step set and one
		// landing clip, and leave pops one of each. The landing clip pushed is the current
		// land_Default when the first default clip matches none of the listed sets.
		UnityRuntimeServices.Invoke(soundsLul[0], "push", new object[1] { array }, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(soundsLul[1], "push", new object[1] { obj }, typeof(MonoBehaviour));
		// Each box type also updates steps and land right away, so the change is heard before any
		// trigger event.
		if (boxType == "bomb")
		{
			defaultSteps = metalSteps;
			steps = defaultSteps;
			land_Default = land_Metal;
			land = land_Default;
		}
		if (boxType == "dice")
		{
			defaultSteps = dirtSteps;
			steps = defaultSteps;
			land_Default = land_Dirt;
			land = land_Default;
		}
		if (boxType == "sword")
		{
			defaultSteps = grassSteps;
			steps = defaultSteps;
			land_Default = land_Grass;
			land = land_Default;
		}
		if (boxType == "gameboy")
		{
			defaultSteps = gameSteps;
			steps = defaultSteps;
			land_Default = land_Game;
			land = land_Default;
		}
	}

	public virtual void leave()
	{
		// Restores the clip set and landing clip saved by the most recent changeDefault, then pops
		// both stacks so they stay the same depth. It is called only on leaving a box, so a
		// changeDefault always came before it.
		object slice = RuntimeServices.GetSlice(soundsLul[0], string.Empty, new object[1] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(soundsLul[0], "length"), 1) });
		if (!(slice is AudioClip[]))
		{
			slice = RuntimeServices.Coerce(slice, typeof(AudioClip[]));
		}
		defaultSteps = (AudioClip[])slice;
		object slice2 = RuntimeServices.GetSlice(soundsLul[1], string.Empty, new object[1] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(soundsLul[1], "length"), 1) });
		if (!(slice2 is AudioClip))
		{
			slice2 = RuntimeServices.Coerce(slice2, typeof(AudioClip));
		}
		land_Default = (AudioClip)slice2;
		steps = defaultSteps;
		land = land_Default;
		// The top entries are read above before these pops remove them; doing the pops first would
		// restore the entry below.
		UnityRuntimeServices.Invoke(soundsLul[0], "pop", new object[0], typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(soundsLul[1], "pop", new object[0], typeof(MonoBehaviour));
	}
}
