/*
 * Runs a scripted dialogue once the bunny's CharStayPopped component reports that it is up or
 * rising. It first freezes the player object named Bob and the main camera. It then shows each
 * prefab in targets in turn as a speech prompt hung on a separate pivot object. Each prompt swings
 * up with a damped bounce, waits for an InteractOne press, then swings down and is destroyed
 * before the next appears. Update drives advanceConversation, movePromptUp and movePromptDown,
 * which hand control to each other through the shared flags nextPrompt, stopRotation and
 * hidePrompt. After the last prompt the player and camera are released, BearPop is destroyed and
 * BearRabbit's renderer and audio are enabled.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BunnyConvo2 : MonoBehaviour
{
    /// <summary>
    /// Prompt prefabs shown in array order; numAdvances counts how many have been spawned and so
    /// indexes the next one.
    /// </summary>
    public Transform[] targets;

    public int numAdvances;

    /// <summary>
    /// True once a prompt has settled and may be dismissed by a press; it starts true so the first
    /// prompt appears without input.
    /// </summary>
    public bool nextPrompt;

    public bool hasHeldConversation;

    public GameObject speechRotationObject;

    /// <summary>
    /// Degrees an upward swing covers; a downward swing covers targetAngle + targetAngle2, which is
    /// 135 by default.
    /// </summary>
    public double targetAngle;

    public double targetAngle2;

    public double currentAngle;

    /// <summary>
    /// Signed degrees per frame, grown by rotationIncrease each frame until it reaches
    /// maxRotationSpeed; a negative value turns the pivot the other way.
    /// </summary>
    public double rotationSpeed;

    public double minRotationSpeed;

    public double rotationIncrease;

    public double maxRotationSpeed;

    public bool stopRotation;

    public bool hidePrompt;

    public int toBounce;

    public int numBounces;

    /// <summary>
    /// When an upward swing settles, the speed becomes 0.1 - 5 = -4.9, so the downward swing first
    /// turns a little the upward way and only goes positive after ten frames of +0.5.
    /// </summary>
    public double downOffset;

    public bool frozen;

    public int camHeight;

    public int camDistance;

    public BunnyConvo2()
    {
        nextPrompt = true;
        targetAngle = 100;
        targetAngle2 = 35;
        rotationSpeed = 0.1f;
        minRotationSpeed = 0.1f;
        rotationIncrease = 0.5f;
        maxRotationSpeed = 5;
        toBounce = 3;
        downOffset = 5d;
        camHeight = -2;
        camDistance = 8;
    }

    public virtual void Awake()
    {
        // Each prompt is parented to this pivot; turning the pivot about its z axis swings the
        // prompt.
        speechRotationObject = new GameObject("speechRotationObject_bunny");
    }

    public virtual void Update()
    {
        // The freeze starts as soon as the bunny begins rising, but prompts wait until its state
        // reads "up".
        if (!(hasHeldConversation))
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(transform.GetComponent("CharStayPopped"), "state"), "up" as object) as bool? == true || RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(transform.GetComponent("CharStayPopped"), "isIncreasing")))
            {
                if (!(frozen))
                {
                    var cameraScript = Camera.main.GetComponent("cameraScript");
                    var bob = GameObject.Find("Bob");
                    frozen = true;
                    RuntimeServices.SetProperty(bob.GetComponent("playerScript"), "frozen", true);
                    RuntimeServices.SetProperty(cameraScript, "frozen", true);
                    RuntimeServices.SetProperty(cameraScript, "target", transform.Find("CameraTarget").transform);
                    RuntimeServices.SetProperty(cameraScript, "targetHeight", camHeight);
                    RuntimeServices.SetProperty(cameraScript, "targetDistance", camDistance);
                }
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(transform.GetComponent("CharStayPopped"), "state"), "up" as object) as bool? == true)
                {
                    // hidePrompt is set by a press in advanceConversation; until then movePromptUp
                    // swings the prompt up and then does nothing once stopRotation is set.
                    if (!(hidePrompt))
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
        if (!(stopRotation))
        {
            // The upward swing turns by -rotationSpeed and movePromptDown by +rotationSpeed, so
            // the two swings run in opposite directions.
            speechRotationObject.transform.Rotate(0f, 0f, ((float) -rotationSpeed));
            currentAngle += rotationSpeed;
            if (!(rotationSpeed >= maxRotationSpeed))
                rotationSpeed += rotationIncrease;
            // Settling turns back by the overshoot (currentAngle - targetAngle) and sets
            // nextPrompt so advanceConversation accepts the next press.
            if (!(currentAngle < targetAngle) && numBounces >= toBounce)
            {
                speechRotationObject.transform.Rotate(0f, 0f, ((float) (currentAngle - targetAngle)));
                stopRotation = true;
                nextPrompt = true;
                rotationSpeed = minRotationSpeed - downOffset;
                currentAngle = 0;
                numBounces = 0;
            }
            else if (!(currentAngle < targetAngle) && numBounces < toBounce)
            {
                numBounces = checked(numBounces + 1);
                rotationSpeed *= -1f / numBounces;
                speechRotationObject.transform.Rotate(0f, 0f, ((float) -rotationSpeed));
                currentAngle += rotationSpeed;
            }
        }
    }

    public virtual void movePromptDown()
    {
        if (!(stopRotation))
        {
            speechRotationObject.transform.Rotate(0f, 0f, ((float) rotationSpeed));
            // Frames with negative speed turn the pivot but are not counted, so only forward
            // travel counts toward the end of the swing.
            if (!(rotationSpeed <= 0))
                currentAngle += rotationSpeed;
            if (!(rotationSpeed >= maxRotationSpeed))
                rotationSpeed += rotationIncrease;
            if (!(currentAngle < targetAngle + targetAngle2))
            {
                speechRotationObject.transform.Rotate(0f, 0f, ((float) (targetAngle - currentAngle)));
                rotationSpeed = minRotationSpeed;
                currentAngle = 0;
                hidePrompt = false;
                // Destroys every child of the pivot, which holds the prompt spawned by
                // displayNextTextPrompt.
                var enumerator = UnityRuntimeServices.GetEnumerator(speechRotationObject.transform);
                while (enumerator.MoveNext())
                {
                    Transform target = ((Transform) enumerator.Current);
                    UnityEngine.Object.Destroy(target.gameObject);
                    UnityRuntimeServices.Update(enumerator, target);
                }
                // The next prompt spawns at once, and stopRotation stays false so the next Update
                // swings it up from angle 0 at minRotationSpeed.
                if (numAdvances < Extensions.get_length((System.Array) targets))
                {
                    nextPrompt = false;
                    displayNextTextPrompt(targets[numAdvances]);
                    numAdvances = checked(numAdvances + 1);
                    stopRotation = false;
                    hidePrompt = false;
                }
                else
                {
                    // Setting this stops Update from doing any more work.
                    hasHeldConversation = true;
                    RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "frozen", false);
                    RuntimeServices.SetProperty(Camera.main.GetComponent("cameraScript"), "frozen", false);
                    RuntimeServices.SetProperty(Camera.main.GetComponent("cameraScript"), "target", GameObject.Find("Bob").transform);
                    UnityEngine.Object.Destroy(GameObject.Find("BearPop"));
                    RuntimeServices.SetProperty(GameObject.Find("BearRabbit").GetComponent("MeshRenderer"), "enabled", true);
                    RuntimeServices.SetProperty(GameObject.Find("BearRabbit").GetComponent("AudioSource"), "enabled", true);
                }
            }
        }
    }

    public virtual void advanceConversation()
    {
        // numAdvances may equal targets.length here, so the press that hides the last prompt still
        // gets through. Only the first prompt is spawned here; movePromptDown spawns the later
        // ones.
        if (numAdvances <= Extensions.get_length((System.Array) targets) && nextPrompt)
            if (Input.GetButtonDown("InteractOne") || numAdvances == 0)
            {
                // A press only flags the shown prompt to hide. Clearing stopRotation lets
                // movePromptDown run, and clearing nextPrompt ignores further presses until the
                // next prompt settles.
                if (numAdvances != 0)
                    hidePrompt = true;
                else if (numAdvances < Extensions.get_length((System.Array) targets))
                {
                    displayNextTextPrompt(targets[numAdvances]);
                    numAdvances = checked(numAdvances + 1);
                }
                stopRotation = false;
                nextPrompt = false;
                // With no prompts at all, flag the empty pivot to hide at once, since nextPrompt
                // stays false; a single prompt still settles and waits for its press.
                if (Extensions.get_length((System.Array) targets) == 0)
                {
                    hidePrompt = true;
                    stopRotation = false;
                    nextPrompt = false;
                }
            }
    }

    public virtual void displayNextTextPrompt(Transform toDisplay)
    {
        // Facing Bob first means the right, forward and up axes used for the offsets below are
        // taken relative to the player.
        transform.LookAt(GameObject.Find("Bob").transform);
        var text = (Transform) UnityEngine.Object.Instantiate(toDisplay, transform.position, transform.rotation);
        text.transform.Rotate(180f, -180f, -90f);
        // Shifts the prompt by fractions of the bunny's collider bounds: half the z size against
        // right, an eighth of the x size backward and a twentieth of the y size up.
        text.transform.position = (Vector3) RuntimeServices.InvokeBinaryOperator("op_Subtraction", text.transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", transform.right, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(transform.GetComponent("BoxCollider"), "bounds"), "size"), "z"), 2)));
        text.transform.position = (Vector3) RuntimeServices.InvokeBinaryOperator("op_Addition", text.transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", transform.forward, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(transform.GetComponent("BoxCollider"), "bounds"), "size"), "x"), -8)));
        text.transform.position = (Vector3) RuntimeServices.InvokeBinaryOperator("op_Addition", text.transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", transform.up, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(transform.GetComponent("BoxCollider"), "bounds"), "size"), "y"), 20)));
        // The pivot takes the prompt's pose, then moves half the prompt collider's z size along
        // right and half its y size up, so the prompt swings about that point rather than its
        // centre.
        speechRotationObject.transform.position = text.transform.position;
        speechRotationObject.transform.rotation = text.transform.rotation;
        speechRotationObject.transform.position = (Vector3) RuntimeServices.InvokeBinaryOperator("op_Addition", speechRotationObject.transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", transform.right, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(text.GetComponent("BoxCollider"), "bounds"), "size"), "z"), 2)));
        speechRotationObject.transform.position = (Vector3) RuntimeServices.InvokeBinaryOperator("op_Addition", speechRotationObject.transform.position, RuntimeServices.InvokeBinaryOperator("op_Multiply", transform.up, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(text.GetComponent("BoxCollider"), "bounds"), "size"), "y"), 2)));
        // Parenting comes last so the prompt keeps its world pose while the pivot is placed.
        text.transform.parent = speechRotationObject.transform;
    }

    public virtual void Main()
    {
    }
}
