/*
 * Runs a scripted talk scene: while this object's CharPop component reports state "up" or
 * isIncreasing, it freezes Bob's playerScript and the main camera's cameraScript, then shows the
 * prefabs in targets one at a time. Each panel is cloned by displayNextTextPrompt and parented to
 * a pivot object, which movePromptUp swings through targetAngle with damped bounces and
 * movePromptDown swings away after an InteractOne press. The shared flags nextPrompt, hidePrompt
 * and stopRotation decide which swing runs each frame. After the last panel leaves,
 * hasHeldConversation is set, player and camera are released, and Update does nothing more.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Conversation : MonoBehaviour
{
    /// <summary>
    /// Panel prefabs shown in array order; numAdvances indexes the next one to clone.
    /// </summary>
    public Transform[] targets;

    /// <summary>
    /// Panels cloned so far; a value of 0 lets the first panel appear without a button press.
    /// </summary>
    public int numAdvances;

    /// <summary>
    /// True while a panel rests at its raised angle, the only time advanceConversation reacts; it
    /// starts true so the first panel can appear.
    /// </summary>
    public bool nextPrompt = true;

    public bool hasHeldConversation;

    /// <summary>
    /// Pivot that cloned panels are parented to; rotating it about its z axis swings them.
    /// </summary>
    public GameObject speechRotationObject;

    /// <summary>
    /// Degrees of the raising swing; the lowering swing runs to targetAngle + targetAngle2, 135
    /// with these defaults.
    /// </summary>
    public double targetAngle = 100L;

    public double targetAngle2 = 35L;

    public double currentAngle;

    /// <summary>
    /// Degrees per frame, grown by rotationIncrease each Update, so swing speed depends on frame
    /// rate.
    /// </summary>
    public double rotationSpeed = 0.1f;

    public double minRotationSpeed = 0.1f;

    public double rotationIncrease = 0.5;

    /// <summary>
    /// The cap is checked before adding, so speed can pass it by one step: 0.1 rising by 0.5
    /// reaches 5.1.
    /// </summary>
    public double maxRotationSpeed = 5L;

    public bool stopRotation;

    public bool hidePrompt;

    public int toBounce = 3;

    public int numBounces;

    /// <summary>
    /// Subtracted from minRotationSpeed when a panel settles, so the lowering swing starts at 0.1 -
    /// 5 = -4.9 and first turns the other way.
    /// </summary>
    public double downOffset = 5L;

    /// <summary>
    /// Keeps the player and camera freeze to one time per conversation.
    /// </summary>
    public bool frozen;

    public int camHeight = -2;

    public int camDistance = 8;

    public virtual void Awake()
    {
        speechRotationObject = new GameObject("speechRotationObject_bunny");
    }

    public virtual void Update()
    {
        // Runs only while CharPop is rising or up; once the conversation has been held, nothing
        // here runs.
        if (!hasHeldConversation && 
            (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(transform.GetComponent("CharPop"), "state"), "up") || RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(transform.GetComponent("CharPop"), "isIncreasing"))))
        {
            // On the first qualifying frame, stop Bob and the camera and aim the camera at the
            // child CameraTarget with this component's height and distance.
            if (!frozen) {
				Component camScript = Camera.main.GetComponent("cameraScript");
				GameObject bob = GameObject.Find("Bob");
				
				frozen = true;
			    RuntimeServices.SetProperty(bob.GetComponent("playerScript"), "frozen", true);
	            RuntimeServices.SetProperty(camScript, "frozen", true);
	            RuntimeServices.SetProperty(camScript, "target", transform.Find("CameraTarget").transform);
	            RuntimeServices.SetProperty(camScript, "targetHeight", camHeight);
	            RuntimeServices.SetProperty(camScript, "targetDistance", camDistance);
			}
            // Panels move only when state is "up"; while CharPop only reports isIncreasing, the
            // freeze happens but nothing is shown.
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(transform.GetComponent("CharPop"), "state"), "up")) {
                // hidePrompt is read before advanceConversation, so on the frame a press sets it,
                // movePromptUp still runs once; lowering begins the next frame.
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

    public virtual void movePromptUp()
    {
        if (!stopRotation)
        {
            // Turning by -speed while adding speed to currentAngle keeps currentAngle equal to the
            // negated rotation applied since the swing began.
            speechRotationObject.transform.Rotate(0, 0, -1*((float)rotationSpeed));
            currentAngle += rotationSpeed;
            if (!(rotationSpeed >= maxRotationSpeed)) {
                rotationSpeed += rotationIncrease;
            }
            // Reaching targetAngle after toBounce bounces settles the panel: rotating back by the
            // overshoot leaves a net turn of exactly -targetAngle, and nextPrompt lets a press be
            // read.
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
                // Bounce: speed flips sign and is divided by the bounce count (e.g. 5.1 becomes
                // -5.1; the second bounce multiplies by -1/2, the third by -1/3), so each recoil
                // is smaller before rotationIncrease turns it back toward the target.
                numBounces = checked(numBounces + 1);
                rotationSpeed = rotationSpeed * (-1f / numBounces);
                // One step back at the reversed speed, keeping currentAngle in step with the
                // rotation.
                speechRotationObject.transform.Rotate(0, 0, (float)(-rotationSpeed));
                currentAngle += rotationSpeed;
            }
        }
    }

    public virtual void movePromptDown()
    {
        if (!stopRotation)
        {
            // Turns opposite to movePromptUp; frames with a negative speed still turn the pivot
            // but are not added to currentAngle.
            speechRotationObject.transform.Rotate(0, 0, (float)rotationSpeed);
            if (!(rotationSpeed <= 0)) {
                currentAngle += rotationSpeed;
            }
            if (!(rotationSpeed >= maxRotationSpeed)) {
                rotationSpeed += rotationIncrease;
            }
            // Lowering ends once the counted angle reaches targetAngle + targetAngle2; rotating by
            // targetAngle - currentAngle takes back the counted turn beyond targetAngle.
            if (!(currentAngle < targetAngle + targetAngle2))
            {
                speechRotationObject.transform.Rotate(0, 0, (float)(targetAngle - currentAngle));
                rotationSpeed = minRotationSpeed;
                currentAngle=0;
                hidePrompt=false;
				// Removes the cloned panels under the pivot before any next one is shown.
				foreach( Transform child in speechRotationObject.transform )
				{
					UnityEngine.Object.Destroy (child.gameObject);
				}
				
                // With panels left, clone the next one, which movePromptUp raises on following
                // frames; nextPrompt stays false until it settles.
                if (numAdvances < targets.Length)
                {
                    nextPrompt = false;
                    displayNextTextPrompt(targets[numAdvances]);
                    numAdvances = checked(numAdvances + 1);
                    stopRotation=false;
                    hidePrompt=false;
                }
                else {
                    // Last panel gone: end the conversation and hand the camera back to Bob.
                    hasHeldConversation = true;
                    RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "frozen", false);
                    RuntimeServices.SetProperty(Camera.main.GetComponent("cameraScript"), "frozen", false);
                    RuntimeServices.SetProperty(Camera.main.GetComponent("cameraScript"), "target", GameObject.Find("Bob").transform);
                }
            }
        }
    }

    public virtual void advanceConversation()
    {
        // numAdvances == 0 shows the first panel without input; later presses only queue hiding,
        // and movePromptDown shows the next panel.
        if (numAdvances <= targets.Length && nextPrompt) {
            if (Input.GetButtonDown("InteractOne") || numAdvances == 0) {
                if (!(numAdvances == 0)) {
                    hidePrompt = true;
                }
                else if (numAdvances < targets.Length) {
                    displayNextTextPrompt(targets[numAdvances]);
                    numAdvances = checked(numAdvances + 1);
                }
                stopRotation=false;
                nextPrompt=false;
                // With no panels at all, hiding is queued at once, so the scene ends; a single
                // panel still settles and waits for its press.
                if (targets.Length == 0) {
                    hidePrompt = true;
                    stopRotation=false;
                    nextPrompt=false;
                }
            }
        }
    }

    public virtual void displayNextTextPrompt(Transform toDisplay)
    {
        // The local named transform is the clone and this.transform is the speaker; the clone
        // starts at the speaker's pose and is turned by fixed Euler angles.
        Transform transform = (Transform)UnityEngine.Object.Instantiate(toDisplay, this.transform.position, this.transform.rotation);
        transform.transform.Rotate(180, -180, -90);
        // Offsets come from the speaker's world-space BoxCollider bounds: for size (8, 2, 2) the
        // clone moves 1 against right, 1 against forward (8 / -8) and 0.1 up (2 / 20).
        transform.transform.position = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Subtraction", transform.transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", this.transform.right, 
        RuntimeServices.InvokeBinaryOperator("op_Division", ((BoxCollider)this.transform.GetComponent("BoxCollider")).bounds.size.z, 2)));
        transform.transform.position = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Addition", transform.transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", this.transform.forward, 
        RuntimeServices.InvokeBinaryOperator("op_Division", ((BoxCollider)this.transform.GetComponent("BoxCollider")).bounds.size.x, -8)));
        transform.transform.position = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Addition", transform.transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", this.transform.up, 
        RuntimeServices.InvokeBinaryOperator("op_Division", ((BoxCollider)this.transform.GetComponent("BoxCollider")).bounds.size.y, 20)));
        // The pivot takes the clone's pose, then shifts by half the clone's own collider z and y
        // sizes along the speaker's right and up, so swinging the pivot turns the panel about that
        // point, not its centre.
        speechRotationObject.transform.position = transform.transform.position;
        speechRotationObject.transform.rotation = transform.transform.rotation;
        speechRotationObject.transform.position = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Addition", speechRotationObject.transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", this.transform.right, 
        RuntimeServices.InvokeBinaryOperator("op_Division", ((BoxCollider)transform.GetComponent("BoxCollider")).bounds.size.z, 2)));
        speechRotationObject.transform.position = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Addition", speechRotationObject.transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", this.transform.up, 
        RuntimeServices.InvokeBinaryOperator("op_Division", ((BoxCollider)transform.GetComponent("BoxCollider")).bounds.size.y, 2)));
        // Parenting comes last, after the pivot is placed, so the clone keeps its world pose as it
        // joins the pivot.
        transform.transform.parent = speechRotationObject.transform;
    }

    public virtual void Main()
    {
    }
}
