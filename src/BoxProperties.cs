/*
 * Runs one interactive box each frame by measuring the distance to the object named Bob and
 * reading button input. Pickup, entering and the on-screen prompts depend on pickup_distance or
 * enter_distance, and flags add gameboy, sword-in-stone and TV behaviour. Other components are
 * reached through scene object names and string component names, with fields set and methods
 * invoked reflectively, so those names must keep matching the scene and scripts. The is_running
 * cooldown spaces out the gameboy and TV activations.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class BoxProperties : MonoBehaviour
{
	public bool pickupable; //Is this box able to be pickuped
	public float pickup_distance = 4f; //What is the distance for pick up
	public bool disabled; //Is this box disabled ?
	public bool enterable = true; //Is this box enterable 
	public float enter_distance = 2f; //What is the distance for enter
	public bool enable_audio; //If this box enable audio 
	public Transform audio_maker;
	public bool end_of_level; //Has the end of the level been touched ?
	
	public bool is_gameboy;
	public bool is_gameboy_cable;
	
	//tutorialShite//
	public bool noPrompts = false;
	
	public string next_level; //If so what is the next level asset file called
	
	/// <summary>
	/// Cooldown shared by the gameboy and TV paths. running_timer adds frame time only while
	/// is_running is false and Bob is not frozen, and is_running turns true once the timer reaches
	/// running_window (1 second by default). Each activation resets both values.
	/// </summary>
	public bool is_running = false;
	public float running_timer = 0;
	public float running_window = 1;
	
	public bool is_swordinstone;
	public bool sword_active;
	
	public bool is_tv;
	public bool tv_running;
	public bool tv_active;
	/// <summary>
	/// tv_timer starts counting after the TV is entered, and tv_running turns true once it reaches
	/// running_window, so leaving needs a later press. tv_index picks which of three screens (0, 1,
	/// 2) is shown.
	/// </summary>
	public float tv_timer = 0;
	public int tv_index = 0;
	
	public string boxType;
	public AudioClip attic_music;
	public AudioClip gameboy_music;
	public AudioClip stone_music;
	
	// --- TUTORIAL CRAP --- //
	
	public Transform[] targets;
	/// <summary>
	/// Holds the clone of targets[0] made when the gameboy prompt appears; its gameObject is read
	/// back reflectively when the prompt is destroyed.
	/// </summary>
	public System.Object tutorialPrompt;
	/// <summary>
	/// trigger_on allows the prompt on a first approach. Using the gameboy sets it false, so the
	/// prompt comes back only after the cooldown refills, and walking out of range sets it true
	/// again.
	/// </summary>
	public bool trigger_on = true;
	public bool isShown;
	
 /// <summary>
 /// The flags are checked before the 1.5 second wait, so nothing is enabled if audio_maker is unset
 /// or enable_audio is false when the coroutine starts.
 /// </summary>
 public virtual System.Collections.IEnumerator enableAudio()
{
if (audio_maker && enable_audio){
yield return new WaitForSeconds(1.5f); 
Boo.Lang.Runtime.RuntimeServices.SetProperty(audio_maker.GetComponent("AudioSource"), "enabled", true);
}
}

 public virtual System.Collections.IEnumerator enableFog()
{
yield return new WaitForSeconds(1.2f); 
RenderSettings.fog = true;
}

 public virtual System.Collections.IEnumerator enableSwordRenderer()
{
yield return new WaitForSeconds(.3f); 
GameObject.Find("sword 2").renderer.enabled = true;
}

 public virtual System.Collections.IEnumerator enable_lights()
{
yield return new WaitForSeconds(1.4f); 
GameObject.Find("Gameboy Light").light.intensity = 1.2f;
}


 public virtual void Update()
{
var Bob = GameObject.Find("Bob");
if (is_gameboy)
{
	// Within pickup range of the gameboy, Bob may not drop the sword and the tutorial prompt is
	// spawned once per approach. Out of range, dropping is allowed again and any shown prompt is
	// destroyed.
	if (Vector3.Distance(transform.position, Bob.transform.position) <= pickup_distance)
	{
		Boo.Lang.Runtime.RuntimeServices.SetProperty(Bob.GetComponent("playerScript"), "canDropSword", false);
		
		if (!isShown && trigger_on)
		{
			trigger_on = true;
			isShown = true;
			// The prompt copies targets[0] at that target's own position and rotation, so a
			// gameboy box needs at least one entry in targets.
			tutorialPrompt = (Transform) UnityEngine.Object.Instantiate(targets[0], targets[0].position, targets[0].rotation);
		}
		else if (is_running && !isShown && !trigger_on)
		{
			trigger_on = true;
			isShown = true;
			tutorialPrompt = (Transform) UnityEngine.Object.Instantiate(targets[0], targets[0].position, targets[0].rotation);
		}
	}
	else
	{
		Boo.Lang.Runtime.RuntimeServices.SetProperty(Bob.GetComponent("playerScript"), "canDropSword", true);
		
		if (isShown)
		{
			trigger_on = true;
			isShown = false;
			UnityEngine.Object.Destroy((UnityEngine.Object) UnityScript.Lang.UnityRuntimeServices.GetProperty(tutorialPrompt, "gameObject"));
		}
		
	}
}



// GetButton is true on every frame the button is held, so the actions below rely on distance
// checks and on the is_running and tv_running flags to keep from repeating.
if (Input.GetButton("InteractOne"))
	{
		if (pickupable && Vector3.Distance(transform.position, Bob.transform.position) <= pickup_distance)
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(
			Bob.transform.GetComponent("playerScript"), "pickupBox", new object[] { transform }, typeof(MonoBehaviour));
			if (!noPrompts) {UnityScript.Lang.UnityRuntimeServices.Invoke(
			GameObject.Find("Prompt-Enter").transform.GetComponent("DisplayAttatchedPrompt"), "exitFunctionality", new object[] {  }, typeof(MonoBehaviour));}
		}
		// Using the gameboy hands input to GameboyScript, freezes Bob, pins the camera to Gameboy
		// Target at height 0 and distance 3, and lowers BeaverCut audio to 0.04. With Bob frozen
		// the cooldown stops, so is_running stays false during play.
		if (is_gameboy && is_running)
		{
		 	Bob = GameObject.Find("Bob");
			if (Vector3.Distance(transform.position, Bob.transform.position) <= pickup_distance)
			{
				if (isShown)
				{
					// Clearing trigger_on keeps the approach branch above from showing the prompt
					// again until is_running turns true.
					trigger_on = false;
					isShown = false;
					UnityEngine.Object.Destroy((UnityEngine.Object) UnityScript.Lang.UnityRuntimeServices.GetProperty(tutorialPrompt, "gameObject"));
				}
				
				Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Gameboy Character").GetComponent("GameboyScript"), "accept_input", true);
		 		Boo.Lang.Runtime.RuntimeServices.SetProperty(Bob.transform.GetComponent("playerScript"), "frozen", true);	
		 		is_running = false;
		 		running_timer = 0;
		 		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").transform.GetComponent("cameraScript"), "target", GameObject.Find("Gameboy Target").transform);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").transform.GetComponent("cameraScript"), "targetHeight", 0);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").transform.GetComponent("cameraScript"), "targetDistance", 3);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").transform.GetComponent("cameraScript"), "frozen", true);
		 		GameObject.Find("BeaverCut").transform.audio.volume = .04f;
		 	}
		 	
		}
		if (is_swordinstone)
		{//Current fix
			Bob = GameObject.Find("Bob");
			// Taking the sword needs sword_active. sword_item goes to playerScript.pickupItem, its
			// RockBehaviour is enabled, its BoxCollider is made solid, and sword 1 is hidden while
			// sword 2 appears 0.3 seconds later.
			if (Vector3.Distance(transform.position, Bob.transform.position) <= pickup_distance && sword_active)
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(
				GameObject.Find("Bob").GetComponent("playerScript"), "pickupItem", new object[] { GameObject.Find("sword_item").transform }, typeof(MonoBehaviour));
				Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("sword_item").GetComponent("RockBehaviour"), "enabled", true);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("sword_item").GetComponent("BoxCollider"), "isTrigger", false);
				GameObject.Find("sword 1").renderer.enabled = false;
				StartCoroutine(enableSwordRenderer());
			}
		}
		if (is_tv)
		{
			Bob = GameObject.Find("Bob");
			if (Vector3.Distance(transform.position, Bob.transform.position) <= pickup_distance)
			{
				// Entering needs the cooldown ready and freezes Bob and the camera on TV Target.
				// Leaving needs tv_running, which turns true only running_window seconds after
				// entry, while the frozen Bob keeps is_running false.
				if (!tv_running  && is_running)
				{
					tv_active = true;
					is_running = false;
					running_timer = 0;
					Boo.Lang.Runtime.RuntimeServices.SetProperty(Bob.transform.GetComponent("playerScript"), "frozen", true);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").transform.GetComponent("cameraScript"), "target", GameObject.Find("TV Target").transform);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").transform.GetComponent("cameraScript"), "targetHeight", 0);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").transform.GetComponent("cameraScript"), "targetDistance", .7316055f);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").transform.GetComponent("cameraScript"), "frozen", true);
		 		}
				else if(tv_running && !is_running)
				{
					// Exiting gives the camera back to Bob. Unfreezing Bob restarts the cooldown,
					// so entering again waits another running_window.
					tv_active = false;
					tv_running = false;
					tv_timer = 0;
					Boo.Lang.Runtime.RuntimeServices.SetProperty(Bob.transform.GetComponent("playerScript"), "frozen", false);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").transform.GetComponent("cameraScript"), "target", GameObject.Find("Bob").transform);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").transform.GetComponent("cameraScript"), "frozen", false);
				
				}
		 	}
		}
	}
	Bob = GameObject.Find("Bob");
			
	// Example with running_window 1: at 60 frames per second, about 60 unfrozen frames pass before
	// is_running turns true. A frozen Bob pauses the count without resetting it.
	if (!is_running && !Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(Bob.transform.GetComponent("playerScript"), "frozen")))
	{
		running_timer += Time.deltaTime;
		if (running_timer >= running_window)
		{
			is_running = true;
		}
			
	}
	
	if (is_tv && !tv_running && tv_active)
	{
		tv_timer += Time.deltaTime;
		if (tv_timer >= running_window)
		{
			tv_running = true;
		}
	}
	
	if (tv_running && Input.GetButtonDown("Jump"))
	{
		// Jump moves tv_index from 0 to 1 to 2 and back to 0. Each step hides the previous screen
		// and shows the next; for example, going from 2 to 0 hides the five beast parts and shows
		// TV_Bunny.
		tv_index += 1;
		if (tv_index > 2)
		{
			tv_index = 0;
		}
		if (tv_index == 0)
		{
			GameObject.Find("beast_backboard").renderer.enabled = false;
			GameObject.Find("beast_head").renderer.enabled = false;
			GameObject.Find("mouth_plane").renderer.enabled = false;
			GameObject.Find("teeth_plane").renderer.enabled = false;
			GameObject.Find("teeth_plane1").renderer.enabled = false;
			
			GameObject.Find("TV_Bunny").renderer.enabled = true;
		}
		else if (tv_index == 1)
		{
			GameObject.Find("TV_Bunny").renderer.enabled = false;
			GameObject.Find("TV_Bear").renderer.enabled = true;
		}
		else if (tv_index == 2)
		{
			GameObject.Find("TV_Bear").renderer.enabled = false;
			GameObject.Find("beast_backboard").renderer.enabled = true;
			GameObject.Find("beast_head").renderer.enabled = true;
			GameObject.Find("mouth_plane").renderer.enabled = true;
			GameObject.Find("teeth_plane").renderer.enabled = true;
			GameObject.Find("teeth_plane1").renderer.enabled = true;
		}
	
	}
	
	// Both the Interact and Enter prompts show while Bob is in pickup range with heldBox reading
	// false, and hide otherwise.
	if (pickupable && !noPrompts)
	{
		Bob = GameObject.Find("Bob");
		if (Vector3.Distance(transform.position, Bob.transform.position) <= pickup_distance && !Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("Bob").transform.GetComponent("playerScript"), "heldBox")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(
			GameObject.Find("Prompt-Interact").transform.GetComponent("DisplayAttatchedPrompt"), "enterFunctionality", new object[] {  }, typeof(MonoBehaviour));
		
			UnityScript.Lang.UnityRuntimeServices.Invoke(
			GameObject.Find("Prompt-Enter").transform.GetComponent("DisplayAttatchedPrompt"), "enterFunctionality", new object[] {  }, typeof(MonoBehaviour));
		}
		else 
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(
			GameObject.Find("Prompt-Interact").transform.GetComponent("DisplayAttatchedPrompt"), "exitFunctionality", new object[] {  }, typeof(MonoBehaviour));
		
			UnityScript.Lang.UnityRuntimeServices.Invoke(
			GameObject.Find("Prompt-Enter").transform.GetComponent("DisplayAttatchedPrompt"), "exitFunctionality", new object[] {  }, typeof(MonoBehaviour));
		}
	}
	
	//On Enter 
	if (Input.GetButton("EnterBoxOne"))
	{
		Bob = GameObject.Find("Bob");
		// enter_distance (2 by default) is shorter than pickup_distance (4). Disabled or
		// non-enterable boxes are refused, and after playerScript.enterBox the delayed effects
		// chosen by the flags are started.
		if (Vector3.Distance(transform.position, Bob.transform.position) <= enter_distance)
		{
			if (enterable && !disabled)
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(
					Bob.transform.GetComponent("playerScript"), "enterBox", new object[] { transform }, typeof(MonoBehaviour));
				if (enable_audio)
					{StartCoroutine(enableAudio());}
				if (is_swordinstone)
					{StartCoroutine(enableFog());}
				if (is_gameboy_cable)
					{StartCoroutine(enable_lights());}
			}
		}
		
	}
}

}
