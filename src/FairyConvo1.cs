/*
 * Runs a button-driven speech sequence for a character once its CharPop component is up or rising.
 * It freezes the player and camera, then shows each prefab in targets in turn as a prompt hanging
 * from a pivot object. Update drives a per-frame state machine: advanceConversation decides when
 * to show or hide, movePromptUp swings the pivot in with accelerating, damped bounces, and
 * movePromptDown swings it out, destroys the prompt and spawns the next. Before the last prompt a
 * timed dice-box sequence plays, and after it the player gets a box and control back. The shared
 * flags stopRotation, nextPrompt, hidePrompt and paused keep these steps in order.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;
using UnityEngine;

[Serializable]
public class FairyConvo1 : MonoBehaviour
{
	/// <summary>
	/// Prompt prefabs, shown in array order; each one is cloned by displayNextTextPrompt.
	/// </summary>
	public Transform[] targets;

	/// <summary>
	/// Count of prompts shown so far, which is also the index of the next one; movePromptDown
	/// compares it with targets.Length - 1 to choose between the next prompt, the dice sequence and
	/// the ending.
	/// </summary>
	public int numAdvances;

	/// <summary>
	/// Set when a swing-in settles; advanceConversation acts only while it is true, so a press
	/// during an animation is ignored.
	/// </summary>
	public bool nextPrompt;

	public bool hasHeldConversation;

	/// <summary>
	/// Pivot created in Awake; each prompt is parented to it, and rotating it about its local z
	/// axis swings the prompt.
	/// </summary>
	public GameObject speechRotationObject;

	/// <summary>
	/// The swing-in must reach this many degrees; the swing-out runs until targetAngle plus
	/// targetAngle2, which is 100 + 35 = 135 by default.
	/// </summary>
	public double targetAngle;

	public double targetAngle2;

	/// <summary>
	/// Degrees accumulated during the current swing, reset to 0 when a swing ends.
	/// </summary>
	public double currentAngle;

	/// <summary>
	/// Degrees per frame; it grows by rotationIncrease each frame while it is below
	/// maxRotationSpeed, so 0.1 climbs through 0.6, 1.1 and so on to 5.1 after ten frames.
	/// </summary>
	public double rotationSpeed;

	public double minRotationSpeed;

	public double rotationIncrease;

	public double maxRotationSpeed;

	/// <summary>
	/// True while no swing should run; set when a swing-in settles, and cleared by
	/// advanceConversation and when a new prompt is spawned.
	/// </summary>
	public bool stopRotation;

	public bool hidePrompt;

	public int toBounce;

	public int numBounces;

	/// <summary>
	/// Subtracted from minRotationSpeed when a swing-in ends, so the swing-out starts at 0.1 - 5 =
	/// -4.9 and first moves slightly further in before reversing.
	/// </summary>
	public double downOffset;

	public bool frozen;

	/// <summary>
	/// Set during the dice sequence so that advanceConversation ignores presses while the coroutine
	/// waits.
	/// </summary>
	public bool paused;

	/// <summary>
	/// Camera height and distance used while this character talks, restored after the dice shot.
	/// </summary>
	public int camHeight;

	public float camDistance;

	public FairyConvo1()
	{
		nextPrompt = true;
		targetAngle = 100;
		targetAngle2 = 35;
		rotationSpeed = 0.1f;
		minRotationSpeed = 0.1f;
		rotationIncrease = 0.5f;
		maxRotationSpeed = 5;
		toBounce = 3;
		downOffset = 5;
		camHeight = 3;
		camDistance = -11.5f;
	}

	public virtual void Awake()
	{
		// Each instance makes its own pivot; only the pivot's children are destroyed later, never
		// the pivot itself.
		speechRotationObject = new GameObject("speechRotationObject_bunny");
	}

	public virtual void Update()
	{
		if (hasHeldConversation)
			return;
		// CharPop values are read by name through late binding; nothing happens until its state is
		// "up" or isIncreasing is true.
		if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(((Component)transform).GetComponent("CharPop"), "state"), "up") && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(((Component)transform).GetComponent("CharPop"), "isIncreasing")))
			return;
		// Runs once: freezes the player, locks the camera and aims it at this character's
		// CameraTarget child using camHeight and camDistance.
		if (!frozen)
		{
			GameObject bob = GameObject.Find("Bob");
			frozen = true;
			RuntimeServices.SetProperty(bob.GetComponent("playerScript"), "frozen", true);
			Component cam = GameObject.Find("Main Camera").GetComponent("cameraScript");
			RuntimeServices.SetProperty(cam, "cameraButtonDown", false);
			RuntimeServices.SetProperty(cam, "frozen", true);
			RuntimeServices.SetProperty(cam, "target", ((Component)((Component)transform.Find("CameraTarget"))).transform);
			RuntimeServices.SetProperty(cam, "targetHeight", camHeight);
			RuntimeServices.SetProperty(cam, "targetDistance", camDistance);
		}
		// While the character is only rising, just the freeze above happens; prompts move only
		// once state is "up".
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(((Component)transform).GetComponent("CharPop"), "state"), "up"))
		{
			// advanceConversation runs first so that a press can set hidePrompt and clear
			// stopRotation before this frame's swing.
			if (!hidePrompt)
			{
				advanceConversation();
				movePromptUp();
			}
			else
			{
				// A new coroutine starts every frame while hidePrompt is set; each one runs until
				// its first yield, so the swing-out advances one step per frame and only the dice
				// branch actually waits.
				StartCoroutine_Auto(movePromptDown());
			}
		}
	}

	public new virtual void movePromptUp()
	{
		if (stopRotation)
			return;
		// Negative z turns the prompt in; movePromptDown turns it the other way.
		speechRotationObject.transform.Rotate(0, 0, (float)(-rotationSpeed));
		currentAngle += rotationSpeed;
		if (!(rotationSpeed >= maxRotationSpeed))
			rotationSpeed += rotationIncrease;
		// Settle: every step so far was also added to currentAngle, so rotating back by the
		// overshoot leaves the pivot at exactly targetAngle; for example, 103.2 is rotated back by
		// 3.2.
		if (!(currentAngle < targetAngle) && numBounces >= toBounce)
		{
			speechRotationObject.transform.Rotate(0, 0, (float)(currentAngle - targetAngle));
			stopRotation = true;
			nextPrompt = true;
			// nextPrompt now lets advanceConversation accept the next press.
			rotationSpeed = minRotationSpeed - downOffset;
			currentAngle = 0;
			numBounces = 0;
		}
		else if (!(currentAngle < targetAngle) && numBounces < toBounce)
		{
			// Bounce: the current speed is multiplied by -1, then -1/2, then -1/3 on successive
			// bounces, and the extra step back pulls currentAngle below targetAngle so the swing
			// climbs again.
			numBounces = checked(numBounces + 1);
			rotationSpeed *= -1f / numBounces;
			speechRotationObject.transform.Rotate(0, 0, (float)(-rotationSpeed));
			currentAngle += rotationSpeed;
		}
	}

	/// <summary>
	/// Declared as a coroutine so the dice branch can wait; every other path ends before its first
	/// yield.
	/// </summary>
	public new virtual global::System.Collections.IEnumerator movePromptDown()
	{
		if (stopRotation)
			yield break;
		// Negative speeds left over from the swing-in move the prompt further in and are not added
		// to currentAngle.
		speechRotationObject.transform.Rotate(0, 0, (float)rotationSpeed);
		if (!(rotationSpeed <= 0))
			currentAngle += rotationSpeed;
		if (!(rotationSpeed >= maxRotationSpeed))
			rotationSpeed += rotationIncrease;
		// Until 135 degrees have accumulated, this step ends here and Update starts another one
		// next frame.
		if (currentAngle < targetAngle + targetAngle2)
			yield break;
		speechRotationObject.transform.Rotate(0, 0, (float)(targetAngle - currentAngle));
		rotationSpeed = minRotationSpeed;
		currentAngle = 0;
		hidePrompt = false;
		// Destroy takes effect at the end of the frame; the enumerator is refreshed through
		// UnityRuntimeServices after each child.
		GameObject toDestroy = speechRotationObject;
		IEnumerator children = UnityRuntimeServices.GetEnumerator(toDestroy.transform);
		while (children.MoveNext())
		{
			Transform child = (Transform)children.Current;
			// Each shown prompt is a child of the pivot.
			UnityEngine.Object.Destroy(child.gameObject);
			UnityRuntimeServices.Update(children, child);
		}
		// With three targets: advanceConversation shows targets[0] (numAdvances 1); the first hide
		// shows targets[1] here because 1 < 2; the second hide has numAdvances == 2 and plays the
		// dice sequence before targets[2]; the third hide ends the conversation.
		if (numAdvances < checked(targets.Length - 1))
		{
			nextPrompt = false;
			displayNextTextPrompt(targets[numAdvances]);
			numAdvances = checked(numAdvances + 1);
			stopRotation = false;
			hidePrompt = false;
		}
		else if (numAdvances == checked(targets.Length - 1))
		{
			// paused makes advanceConversation ignore presses while this sequence waits.
			paused = true;
			// Shows the fairy's dice box, lifts FairyDiceBox by one unit and pushes it along this
			// character's forward axis with a force of 200.
			GameObject.Find("box_dice_one").GetComponent("MeshRenderer").renderer.enabled = true;
			float raisedY = GameObject.Find("FairyDiceBox").transform.position.y + 1;
			Vector3 newPos = GameObject.Find("FairyDiceBox").transform.position;
			newPos.y = raisedY;
			GameObject.Find("FairyDiceBox").transform.position = newPos;
			GameObject.Find("FairyDiceBox").rigidbody.AddForce(((Component)this).transform.forward * 200);
			// The explosion emits for 0.5 seconds while the camera frames FairyDiceBoxTarget at
			// height 3 and distance 4; after 4 more seconds the camera returns to this character
			// and the last prompt appears.
			RuntimeServices.SetProperty(GameObject.Find("Explosion").GetComponent("ParticleEmitter"), "emit", true);
			Component cam = GameObject.Find("Main Camera").GetComponent("cameraScript");
			RuntimeServices.SetProperty(cam, "targetHeight", 3);
			RuntimeServices.SetProperty(cam, "targetDistance", 4);
			RuntimeServices.SetProperty(cam, "target", GameObject.Find("FairyDiceBoxTarget").transform);
			yield return new WaitForSeconds(0.5f);
			RuntimeServices.SetProperty(GameObject.Find("Explosion").GetComponent("ParticleEmitter"), "emit", false);
			yield return new WaitForSeconds(4);
			RuntimeServices.SetProperty(cam, "targetHeight", camHeight);
			RuntimeServices.SetProperty(cam, "targetDistance", camDistance);
			RuntimeServices.SetProperty(cam, "target", ((Component)((Component)transform.Find("CameraTarget"))).transform);
			nextPrompt = false;
			displayNextTextPrompt(targets[numAdvances]);
			numAdvances = checked(numAdvances + 1);
			stopRotation = false;
			hidePrompt = false;
			paused = false;
		}
		else
		{
			// Past the last prompt: Update stops for good, the player and camera are released with
			// the camera back on Bob, the second dice box is shown and handed to Bob through
			// pickupBox, and CharPop is disabled.
			hasHeldConversation = true;
			RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "frozen", false);
			RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "frozen", false);
			RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "target", GameObject.Find("Bob").transform);
			RuntimeServices.SetProperty(GameObject.Find("box_dice2").GetComponent("MeshRenderer"), "enabled", true);
			UnityRuntimeServices.Invoke(GameObject.Find("Bob").GetComponent("playerScript"), "pickupBox", new object[] { GameObject.Find("YourDiceBox").transform }, typeof(MonoBehaviour));
			RuntimeServices.SetProperty(((Component)((Component)transform)).GetComponent("CharPop"), "disabled", true);
		}
	}

	/// <summary>
	/// The first prompt appears without a press; later steps need an InteractOne press after a
	/// swing-in has settled, outside the dice sequence.
	/// </summary>
	public new virtual void advanceConversation()
	{
		if (!(numAdvances <= targets.Length))
			return;
		if (!nextPrompt)
			return;
		if (!Input.GetButtonDown("InteractOne") && numAdvances != 0)
			return;
		if (paused)
			return;
		// A later press only starts the swing-out; movePromptDown spawns the next prompt once the
		// old one is gone.
		if (numAdvances != 0)
		{
			hidePrompt = true;
		}
		else if (numAdvances < targets.Length)
		{
			displayNextTextPrompt(targets[numAdvances]);
			numAdvances = checked(numAdvances + 1);
		}
		// Clearing nextPrompt means no further press is accepted until movePromptUp settles again.
		stopRotation = false;
		nextPrompt = false;
		// With no targets at all, the next swing is forced to be a hide so the conversation can
		// end.
		if (targets.Length == 0)
		{
			hidePrompt = true;
			stopRotation = false;
			nextPrompt = false;
		}
	}

	public new virtual void displayNextTextPrompt(Transform toDisplay)
	{
		// Clones the prefab at this character's pose, turns it by (180, -180, -90) and moves it
		// against transform.right by half the character collider's z size, backward by an eighth
		// of its x size and up by a twentieth of its y size. The pivot then takes the prompt's
		// pose and moves right and up by half the prompt collider's z and y sizes, so the prompt
		// swings about that offset point once it is parented. Both objects need a BoxCollider.
		Transform instantiated = (Transform)UnityEngine.Object.Instantiate(toDisplay, ((Component)transform).transform.position, ((Component)transform).transform.rotation);
		((Component)instantiated).transform.Rotate(180, -180, -90);
		((Component)instantiated).transform.position = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Subtraction", ((Component)instantiated).transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", ((Component)transform).transform.right, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(((Component)transform).GetComponent("BoxCollider"), "bounds"), "size"), "z"), 2)));
		((Component)instantiated).transform.position = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Addition", ((Component)instantiated).transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", ((Component)transform).transform.forward, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(((Component)transform).GetComponent("BoxCollider"), "bounds"), "size"), "x"), -8)));
		((Component)instantiated).transform.position = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Addition", ((Component)instantiated).transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", ((Component)transform).transform.up, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(((Component)transform).GetComponent("BoxCollider"), "bounds"), "size"), "y"), 20)));
		speechRotationObject.transform.position = ((Component)instantiated).transform.position;
		speechRotationObject.transform.rotation = ((Component)instantiated).transform.rotation;
		speechRotationObject.transform.position = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Addition", speechRotationObject.transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", ((Component)transform).transform.right, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(((Component)instantiated).GetComponent("BoxCollider"), "bounds"), "size"), "z"), 2)));
		speechRotationObject.transform.position = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Addition", speechRotationObject.transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", ((Component)transform).transform.up, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(((Component)instantiated).GetComponent("BoxCollider"), "bounds"), "size"), "y"), 2)));
		((Component)instantiated).transform.parent = speechRotationObject.transform;
	}

	public new static void Main()
	{
	}
}
