/*
 * Runs a one-time beaver conversation that starts only when ending is true and Bob is within
 * popDistance. Update then freezes the player and camera and drives the prompts in targets one at
 * a time. Each prompt is cloned under a shared pivot, swung up with bounces, held until
 * InteractOne is pressed, and swung down and destroyed. After the last prompt, it calls
 * triggerSlash on BeaverTrigger and starts the trapdoor raising instead of returning control to
 * the player. nextPrompt, stopRotation and hidePrompt hand control between advanceConversation,
 * movePromptUp and movePromptDown.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BeaverConvo3 : MonoBehaviour
{
    /// <summary>
    /// Cloned in array order; numAdvances is the index of the next template to clone.
    /// </summary>
    public Transform[] targets;
    public int numAdvances;
    /// <summary>
    /// Starts true so the first call of advanceConversation clones a prompt with no button press.
    /// </summary>
    public bool nextPrompt = true;
    public bool hasHeldConversation;
    public GameObject speechRotationObject;
    /// <summary>
    /// movePromptUp raises the pivot by targetAngle; movePromptDown counts up to targetAngle +
    /// targetAngle2.
    /// </summary>
    public double targetAngle = 100f;
    public double targetAngle2 = 35f;
    public double currentAngle;
    /// <summary>
    /// Signed degrees per frame; grows by rotationIncrease until maxRotationSpeed and goes negative
    /// while bouncing.
    /// </summary>
    public double rotationSpeed = 0.1f;
    public double minRotationSpeed = 0.1f;
    public double rotationIncrease = 0.5f;
    public double maxRotationSpeed = 5f;
    public bool stopRotation;
    public bool hidePrompt;
    public int toBounce = 3;
    public int numBounces;
    /// <summary>
    /// A settled prompt's swing-down starts at minRotationSpeed - downOffset, -4.9 by default.
    /// </summary>
    public double downOffset = 5f;
    /// <summary>
    /// Limits the freeze and camera setup to one run; hasHeldConversation ends the sequence.
    /// </summary>
    public bool frozen;
    /// <summary>
    /// Only read by this class; the conversation cannot start while it is false.
    /// </summary>
    public bool ending;
    public double popDistance = 5f;
    public int camHeight = -2;
    public int camDistance = 8;

    public virtual void Awake()
    {
        speechRotationObject = new GameObject("speechRotationObject_beaver");
    }

    public virtual void Update()
    {
        bool posCondition = false;
        float distance = Vector3.Distance(transform.position, GameObject.Find("Bob").transform.position);
        if (!(distance >= popDistance) && ending)
        {
            posCondition = true;
        }
        if (!hasHeldConversation && posCondition)
        {
            // On the first qualifying frame, sets the player and camera members by name and aims
            // the camera at CameraTarget.
            if (!frozen)
            {
                object cam = GameObject.Find("Main Camera").GetComponent("cameraScript");
                GameObject player = GameObject.Find("Bob");
                frozen = true;
                RuntimeServices.SetProperty(player.GetComponent("playerScript"), "frozen", true);
                RuntimeServices.SetProperty(cam, "frozen", true);
                RuntimeServices.SetProperty(cam, "target", transform.Find("CameraTarget").transform);
                RuntimeServices.SetProperty(cam, "targetHeight", camHeight);
                RuntimeServices.SetProperty(cam, "targetDistance", camDistance);
            }
            // While hidePrompt is false, input handling runs before the raise animation in the
            // same frame.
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

    public virtual void movePromptUp()
    {
        if (!stopRotation)
        {
            speechRotationObject.transform.Rotate(0f, 0f, (float)(-rotationSpeed));
            currentAngle += rotationSpeed;
            if (!(rotationSpeed >= maxRotationSpeed))
            {
                rotationSpeed = rotationSpeed + rotationIncrease;
            }
            // Settling turns back the overshoot past targetAngle, stops rotation and reopens
            // nextPrompt for the next press.
            if (!(currentAngle < targetAngle) && numBounces >= toBounce)
            {
                speechRotationObject.transform.Rotate(0f, 0f, (float)(currentAngle - targetAngle));
                stopRotation = true;
                nextPrompt = true;
                rotationSpeed = minRotationSpeed - downOffset;
                currentAngle = 0;
                numBounces = 0;
            }
            else if (!(currentAngle < targetAngle) && numBounces < toBounce)
            {
                // The bounce count is checked before it increments, so toBounce = 3 gives three
                // bounces. Speeds shrink each time: 4 becomes -4, then -2, then about -1.33.
                numBounces = numBounces + 1;
                rotationSpeed = rotationSpeed * (-1f / numBounces);
                speechRotationObject.transform.Rotate(0f, 0f, (float)(-rotationSpeed));
                currentAngle += rotationSpeed;
            }
        }
    }

    public virtual void movePromptDown()
    {
        if (!stopRotation)
        {
            // Frames with a negative speed still turn the prompt but add nothing to currentAngle.
            speechRotationObject.transform.Rotate(0f, 0f, (float)rotationSpeed);
            if (!(rotationSpeed <= 0))
            {
                currentAngle = currentAngle + rotationSpeed;
            }
            if (!(rotationSpeed >= maxRotationSpeed))
            {
                rotationSpeed = rotationSpeed + rotationIncrease;
            }
            // With defaults the swing ends at 135 counted degrees; the pivot then turns back by
            // currentAngle - targetAngle.
            if (!(currentAngle < targetAngle + targetAngle2))
            {
                speechRotationObject.transform.Rotate(0f, 0f, (float)(targetAngle - currentAngle));
                rotationSpeed = minRotationSpeed;
                currentAngle = 0;
                hidePrompt = false;
                GameObject rotationObject = speechRotationObject;
                {
                    // Destroys each prompt still parented to the pivot.
                    var enumerator = UnityRuntimeServices.GetEnumerator(rotationObject.transform);
                    while (enumerator.MoveNext())
                    {
                        object child = enumerator.Current;
                        if (!(enumerator.Current is Transform))
                        {
                            child = (Transform)RuntimeServices.Coerce(child, typeof(Transform));
                        }
                        UnityEngine.Object.Destroy(((Transform)(child)).gameObject);
                        UnityRuntimeServices.Update(enumerator, ((Transform)(child)));
                    }
                }
                // More templates remain: the next is cloned and raised, and input is ignored until
                // it settles.
                if (numAdvances < targets.Length)
                {
                    nextPrompt = false;
                    displayNextTextPrompt(targets[numAdvances]);
                    numAdvances = numAdvances + 1;
                    stopRotation = false;
                    hidePrompt = false;
                }
                else
                {
                    // After the last prompt, triggerSlash is called by name with no arguments and
                    // the trapdoor hinge's raising is set; this class does not unfreeze the player
                    // or camera.
                    hasHeldConversation = true;
                    UnityRuntimeServices.Invoke(transform.GetComponent("BeaverTrigger"), "triggerSlash", new object[0], typeof(MonoBehaviour));
                    RuntimeServices.SetProperty(GameObject.Find("trapdoorhinge").GetComponent("RaiseTrapDoor"), "raising", true);
                }
            }
        }
    }

    public virtual void advanceConversation()
    {
        // numAdvances 0 clones the first prompt without input; later presses only hide the settled
        // prompt.
        if (numAdvances <= targets.Length && nextPrompt && (Input.GetButtonDown("InteractOne") || numAdvances == 0))
        {
            if (!(numAdvances == 0))
            {
                hidePrompt = true;
            }
            else if (numAdvances < targets.Length)
            {
                displayNextTextPrompt(targets[numAdvances]);
                numAdvances = numAdvances + 1;
            }
            stopRotation = false;
            nextPrompt = false;
            // With no prompts at all the swing-down starts right away, and its end triggers the
            // follow-up event.
            if (targets.Length == 0)
            {
                hidePrompt = true;
                stopRotation = false;
                nextPrompt = false;
            }
        }
    }

    public virtual void displayNextTextPrompt(Transform toDisplay)
    {
        // Places the clone from this object's BoxCollider bounds: left by half of z, forward by
        // x/8, up by y/5, e.g. 2 x 5 x 4 gives 2, 0.25 and 1.
        Transform prompt = (Transform)UnityEngine.Object.Instantiate(toDisplay, transform.position, transform.rotation);
        prompt.transform.Rotate(180f, -90f, -90f);
        prompt.transform.position = prompt.transform.position - transform.right * (((BoxCollider)transform.GetComponent("BoxCollider")).bounds.size.z / 2);
        prompt.transform.position = prompt.transform.position - transform.forward * (((BoxCollider)transform.GetComponent("BoxCollider")).bounds.size.x / -8);
        prompt.transform.position = prompt.transform.position + transform.up * (((BoxCollider)transform.GetComponent("BoxCollider")).bounds.size.y / 5);
        // Resetting the pivot's pose clears leftover rotation; the half-size shifts set the point
        // the prompt swings around.
        speechRotationObject.transform.position = prompt.transform.position;
        speechRotationObject.transform.rotation = prompt.transform.rotation;
        speechRotationObject.transform.position = speechRotationObject.transform.position + transform.right * (((BoxCollider)prompt.GetComponent("BoxCollider")).bounds.size.z / 2);
        speechRotationObject.transform.position = speechRotationObject.transform.position + transform.up * (((BoxCollider)prompt.GetComponent("BoxCollider")).bounds.size.y / 2);
        // Parenting comes after both poses are final, so the prompt keeps its world placement.
        prompt.transform.parent = speechRotationObject.transform;
    }
}
