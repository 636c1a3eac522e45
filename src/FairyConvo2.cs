/*
 * Runs a button-driven conversation for a character once its CharPop component is up and actived
 * is true. It freezes the player and camera, then shows each prefab in targets in turn as a prompt
 * hanging from a pivot. Update calls advanceConversation to decide when to show or hide,
 * movePromptUp to swing a prompt in with damped bounces, and movePromptDown to swing it out,
 * destroy it and spawn the next. After the last prompt the player and camera are released and
 * CharPop is disabled. The shared flags stopRotation, nextPrompt and hidePrompt keep the steps in
 * order, and this class only reads actived.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;
using UnityEngine;

[Serializable]
public class FairyConvo2 : MonoBehaviour
{
	/// <summary>
	/// Prompt prefabs, shown in array order.
	/// </summary>
	public Transform[] targets;

	/// <summary>
	/// Prompts shown so far and the index of the next one.
	/// </summary>
	public int numAdvances;

	/// <summary>
	/// Set when a swing-in settles; advanceConversation acts only while it is true.
	/// </summary>
	public bool nextPrompt;

	public bool hasHeldConversation;

	/// <summary>
	/// Pivot made in Awake; prompts are parented to it and swing as it rotates about z.
	/// </summary>
	public GameObject speechRotationObject;

	/// <summary>
	/// The swing-in stops at 100 degrees; the swing-out runs until 100 + 35 = 135.
	/// </summary>
	public double targetAngle;

	public double targetAngle2;

	public double currentAngle;

	/// <summary>
	/// Grows by 0.5 per frame while below 5, so from 0.1 it reaches 5.1 after ten frames.
	/// </summary>
	public double rotationSpeed;

	public double minRotationSpeed;

	public double rotationIncrease;

	public double maxRotationSpeed;

	public bool stopRotation;

	/// <summary>
	/// When true, Update swings the prompt out instead of advancing.
	/// </summary>
	public bool hidePrompt;

	/// <summary>
	/// The swing-in reverses this many times at targetAngle before settling.
	/// </summary>
	public int toBounce;

	public int numBounces;

	/// <summary>
	/// Makes the swing-out start at 0.1 - 5 = -4.9, so the prompt first moves a little further in.
	/// </summary>
	public double downOffset;

	public bool frozen;

	public int camHeight;

	public float camDistance;

	/// <summary>
	/// Gates Update and all three step methods; no conversation starts while it is false.
	/// </summary>
	public bool actived;

	public FairyConvo2()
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
		speechRotationObject = new GameObject("speechRotationObject_bunny1");
	}

	public virtual void Update()
	{
		if (hasHeldConversation)
			return;
		if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(((Component)transform).GetComponent("CharPop"), "state"), "up") && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(((Component)transform).GetComponent("CharPop"), "isIncreasing")))
			return;
		// Nothing below runs, not even the freeze, until actived is true.
		if (actived)
		{
			// Runs once: freezes the player and the camera and aims the camera at CameraTarget.
			if (!frozen)
			{
				Component cam = GameObject.Find("Main Camera").GetComponent("cameraScript");
				GameObject bob = GameObject.Find("Bob");
				frozen = true;
				RuntimeServices.SetProperty(bob.GetComponent("playerScript"), "frozen", true);
				RuntimeServices.SetProperty(cam, "frozen", true);
				RuntimeServices.SetProperty(cam, "target", ((Component)((Component)transform.Find("CameraTarget"))).transform);
				RuntimeServices.SetProperty(cam, "targetHeight", camHeight);
				RuntimeServices.SetProperty(cam, "targetDistance", camDistance);
			}
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(((Component)transform).GetComponent("CharPop"), "state"), "up"))
			{
				// advanceConversation first, so a press can switch this frame to the hide path.
				if (!hidePrompt)
				{
					advanceConversation();
					movePromptUp();
				}
				else
				{
					movePromptDown();
				}
			}
		}
	}

	public new virtual void movePromptUp()
	{
		if (stopRotation)
			return;
		if (!actived)
			return;
		// Negative z swings the prompt in.
		speechRotationObject.transform.Rotate(0, 0, (float)(-rotationSpeed));
		currentAngle += rotationSpeed;
		if (!(rotationSpeed >= maxRotationSpeed))
			rotationSpeed += rotationIncrease;
		// Every step was also added to currentAngle, so rotating back by the overshoot leaves the
		// pivot exactly at targetAngle.
		if (!(currentAngle < targetAngle) && numBounces >= toBounce)
		{
			speechRotationObject.transform.Rotate(0, 0, (float)(currentAngle - targetAngle));
			stopRotation = true;
			nextPrompt = true;
			rotationSpeed = minRotationSpeed - downOffset;
			currentAngle = 0;
			numBounces = 0;
		}
		else if (!(currentAngle < targetAngle) && numBounces < toBounce)
		{
			// The speed is multiplied by -1, then -1/2, then -1/3, giving damped reversals.
			numBounces = checked(numBounces + 1);
			rotationSpeed *= -1f / numBounces;
			speechRotationObject.transform.Rotate(0, 0, (float)(-rotationSpeed));
			currentAngle += rotationSpeed;
		}
	}

	/// <summary>
	/// A plain method called once per frame while hidePrompt is set; each call turns the pivot one
	/// step outward.
	/// </summary>
	public new virtual void movePromptDown()
	{
		if (stopRotation)
			return;
		if (!actived)
			return;
		speechRotationObject.transform.Rotate(0, 0, (float)rotationSpeed);
		// Negative leftover speed moves the prompt inward and is not counted toward the 135
		// degrees.
		if (!(rotationSpeed <= 0))
			currentAngle += rotationSpeed;
		if (!(rotationSpeed >= maxRotationSpeed))
			rotationSpeed += rotationIncrease;
		if (!(currentAngle < targetAngle + targetAngle2))
		{
			speechRotationObject.transform.Rotate(0, 0, (float)(targetAngle - currentAngle));
			rotationSpeed = minRotationSpeed;
			currentAngle = 0;
			hidePrompt = false;
			GameObject targetToDestroy = speechRotationObject;
			IEnumerator enumerator0 = UnityRuntimeServices.GetEnumerator(targetToDestroy.transform);
			while (enumerator0.MoveNext())
			{
				Transform child = (Transform)enumerator0.Current;
				// Prompts are destroyed before the next one is spawned under the pivot.
				UnityEngine.Object.Destroy(child.gameObject);
				UnityRuntimeServices.Update(enumerator0, child);
			}
			// With two targets: advanceConversation shows targets[0] (numAdvances 1); the first
			// hide shows targets[1] because 1 < 2; the second hide reaches the ending branch.
			if (numAdvances < targets.Length)
			{
				nextPrompt = false;
				displayNextTextPrompt(targets[numAdvances]);
				numAdvances = checked(numAdvances + 1);
				stopRotation = false;
				hidePrompt = false;
			}
			else
			{
				// Ends the conversation: Update stops, the player and camera are released with the
				// camera back on Bob, and CharPop is disabled.
				hasHeldConversation = true;
				RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "frozen", false);
				RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "frozen", false);
				RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "target", GameObject.Find("Bob").transform);
				RuntimeServices.SetProperty(((Component)transform).GetComponent("CharPop"), "disabled", true);
			}
		}
	}

	public new virtual void advanceConversation()
	{
		// Presses count only after a settle, when actived is true; the very first prompt needs no
		// press.
		if (!(numAdvances <= targets.Length))
			return;
		if (!nextPrompt)
			return;
		if (!actived)
			return;
		if (!Input.GetButtonDown("InteractOne") && numAdvances != 0)
			return;
		// Later presses only start the swing-out; movePromptDown spawns the next prompt.
		if (numAdvances != 0)
		{
			hidePrompt = true;
		}
		else if (numAdvances < targets.Length)
		{
			displayNextTextPrompt(targets[numAdvances]);
			numAdvances = checked(numAdvances + 1);
		}
		// No press is accepted again until movePromptUp settles.
		stopRotation = false;
		nextPrompt = false;
		// With no targets at all, the next step always hides, ending the conversation.
		if (targets.Length == 0)
		{
			hidePrompt = true;
			stopRotation = false;
			nextPrompt = false;
		}
	}

	public new virtual void displayNextTextPrompt(Transform toDisplay)
	{
		// Places the prompt beside this character using its BoxCollider size, then moves the pivot
		// to the prompt's pose offset by half the prompt collider's z and y sizes, and parents the
		// prompt so it swings about that point.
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
