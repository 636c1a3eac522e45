/*
 * Runs a one-time beaver conversation. When the object named Bob comes within popDistance, Update
 * freezes the player and camera, then runs a per-frame state machine over the targets prompts.
 * displayNextTextPrompt clones each prompt under a shared pivot, and movePromptUp swings it up
 * with bounces. advanceConversation waits for InteractOne before movePromptDown swings it away and
 * destroys it. Then the next prompt is shown or, after the last, the player and camera return to
 * Bob. The flags nextPrompt, stopRotation and hidePrompt pass control between these steps.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BeaverConvo1 : MonoBehaviour
{
    /// <summary>
    /// Templates cloned one per step, in array order; numAdvances is the index of the next one to
    /// clone.
    /// </summary>
    public Transform[] targets;
    public int numAdvances;
    /// <summary>
    /// Lets advanceConversation act; it starts true so the first prompt appears without a press,
    /// and movePromptUp sets it again when a prompt settles.
    /// </summary>
    public bool nextPrompt = true;
    public bool hasHeldConversation;
    /// <summary>
    /// Pivot created in Awake that each live prompt is parented to; turning it about its local z
    /// swings the prompts.
    /// </summary>
    public GameObject speechRotationObject;
    /// <summary>
    /// movePromptUp raises the pivot by targetAngle; movePromptDown runs until targetAngle plus
    /// targetAngle2 degrees are counted.
    /// </summary>
    public double targetAngle = 100f;
    public double targetAngle2 = 35f;
    public double currentAngle;
    /// <summary>
    /// Degrees per frame, raised by rotationIncrease until it reaches maxRotationSpeed; it is
    /// negative while bouncing and right after settling.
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
    /// Subtracted from minRotationSpeed when a prompt settles, so the swing-down starts at 0.1 - 5
    /// = -4.9 by default.
    /// </summary>
    public double downOffset = 5f;
    /// <summary>
    /// Guards the one-time freeze in Update and is never cleared; hasHeldConversation is what ends
    /// the sequence.
    /// </summary>
    public bool frozen;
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
        // Only a distance strictly below popDistance starts or continues the conversation.
        if (!(distance >= popDistance))
        {
            posCondition = true;
        }
        if (!hasHeldConversation && posCondition)
        {
            if (!frozen)
            {
                // Sets the player's and camera's members by name at run time and aims the camera
                // at the CameraTarget child.
                object cam = GameObject.Find("Main Camera").GetComponent("cameraScript");
                GameObject player = GameObject.Find("Bob");
                frozen = true;
                RuntimeServices.SetProperty(player.GetComponent("playerScript"), "frozen", true);
                RuntimeServices.SetProperty(cam, "frozen", true);
                RuntimeServices.SetProperty(cam, "target", transform.Find("CameraTarget").transform);
                RuntimeServices.SetProperty(cam, "targetHeight", camHeight);
                RuntimeServices.SetProperty(cam, "targetDistance", camDistance);
            }
            // advanceConversation may clone a prompt or request hiding before movePromptUp
            // animates in the same frame; once hidePrompt is set only the swing-down runs.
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
            // Negative z turns raise the prompt, while currentAngle counts them as positive
            // degrees.
            speechRotationObject.transform.Rotate(0f, 0f, (float)(-rotationSpeed));
            currentAngle += rotationSpeed;
            if (!(rotationSpeed >= maxRotationSpeed))
            {
                rotationSpeed = rotationSpeed + rotationIncrease;
            }
            // After toBounce bounces, reaching targetAngle settles the prompt: the overshoot is
            // turned back and nextPrompt lets the next press hide it.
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
                // Each earlier arrival reverses the speed and divides it by the bounce count, e.g.
                // 4 becomes -4 on the first bounce and -2 on the second. The count is checked
                // before this increment, so toBounce = 3 gives three bounces.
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
            // Positive turns lower the prompt; the speed starts negative, so the first frames turn
            // the raise way and are not counted.
            speechRotationObject.transform.Rotate(0f, 0f, (float)rotationSpeed);
            if (!(rotationSpeed <= 0))
            {
                currentAngle = currentAngle + rotationSpeed;
            }
            if (!(rotationSpeed >= maxRotationSpeed))
            {
                rotationSpeed = rotationSpeed + rotationIncrease;
            }
            // At targetAngle + targetAngle2 (135 by default) the pivot turns back by the amount
            // past targetAngle, e.g. 137 counted gives -37.
            if (!(currentAngle < targetAngle + targetAngle2))
            {
                speechRotationObject.transform.Rotate(0f, 0f, (float)(targetAngle - currentAngle));
                rotationSpeed = minRotationSpeed;
                currentAngle = 0;
                hidePrompt = false;
                GameObject rotationObject = speechRotationObject;
                {
                    // Destroys every prompt under the pivot before the next clone is added.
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
                // The next prompt is cloned and raised over the following frames; nextPrompt stays
                // false, so no press counts until it settles.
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
                    // hasHeldConversation stops all further Update work; the player and camera are
                    // unfrozen and the camera aims back at Bob.
                    hasHeldConversation = true;
                    RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "frozen", false);
                    RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "frozen", false);
                    RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "target", GameObject.Find("Bob").transform);
                }
            }
        }
    }

    public virtual void advanceConversation()
    {
        // The first call, with numAdvances 0, clones the first prompt without input; later calls
        // need a settled prompt and an InteractOne press, and set hidePrompt.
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
            // With no prompts at all, goes straight to hiding so the swing-down completes the
            // talk; a single prompt still settles and waits for its press.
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
        // Clones at this object's pose and turns by fixed Euler angles. It then shifts by this
        // BoxCollider's bounds: left by half of z, forward by x/8, up by y/5, e.g. 2 x 5 x 4 gives
        // 2, 0.25 and 1.
        Transform prompt = (Transform)UnityEngine.Object.Instantiate(toDisplay, transform.position, transform.rotation);
        prompt.transform.Rotate(180f, -90f, -90f);
        prompt.transform.position = prompt.transform.position - transform.right * (((BoxCollider)transform.GetComponent("BoxCollider")).bounds.size.z / 2);
        prompt.transform.position = prompt.transform.position - transform.forward * (((BoxCollider)transform.GetComponent("BoxCollider")).bounds.size.x / -8);
        prompt.transform.position = prompt.transform.position + transform.up * (((BoxCollider)transform.GetComponent("BoxCollider")).bounds.size.y / 5);
        // Setting the pose here also clears any turn left from the last swing; the shifts by half
        // the prompt's z and y sizes make the prompt swing about that point.
        speechRotationObject.transform.position = prompt.transform.position;
        speechRotationObject.transform.rotation = prompt.transform.rotation;
        speechRotationObject.transform.position = speechRotationObject.transform.position + transform.right * (((BoxCollider)prompt.GetComponent("BoxCollider")).bounds.size.z / 2);
        speechRotationObject.transform.position = speechRotationObject.transform.position + transform.up * (((BoxCollider)prompt.GetComponent("BoxCollider")).bounds.size.y / 2);
        // Parented last, so the prompt keeps its world pose while the pivot is moved.
        prompt.transform.parent = speechRotationObject.transform;
    }
}
