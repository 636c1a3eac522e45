/*
 * Runs a talk with a character once its CharPop component is rising or reports "up". Update then
 * freezes the player named Bob and aims the main camera's script at the CameraTarget child,
 * driving the bubbles only while the state is "up". displayNextTextPrompt spawns each bubble from
 * targets under the pivot speechRotationObject. movePromptUp swings it in with bounces;
 * advanceConversation waits for a press and sets hidePrompt; movePromptDown swings it out,
 * destroys it and spawns the next. After the last bubble the player and camera are released and
 * the SpotlightControl on Spotlight2 is started.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class OctoConvo1 : MonoBehaviour
{
    /// <summary>
    /// Bubble prefabs in order; numAdvances is both the count spawned so far and the index of the
    /// next.
    /// </summary>
    public Transform[] targets;
    public int numAdvances;
    /// <summary>
    /// Becomes true when a swing-in settles; only then does a press advance the talk.
    /// </summary>
    public bool nextPrompt = true;
    public bool hasHeldConversation;
    public GameObject speechRotationObject;
    /// <summary>
    /// Degrees the pivot turns to bring a bubble in; the swing-out needs this plus targetAngle2.
    /// </summary>
    public double targetAngle = 100.0;
    public double targetAngle2 = 35.0;
    public double currentAngle;
    /// <summary>
    /// Degrees per Update call, growing by rotationIncrease each call while under maxRotationSpeed.
    /// </summary>
    public double rotationSpeed = 0.10000000149011612;
    public double minRotationSpeed = 0.10000000149011612;
    public double rotationIncrease = 0.5;
    public double maxRotationSpeed = 5.0;
    public bool stopRotation;
    public bool hidePrompt;
    public int toBounce = 3;
    public int numBounces;
    /// <summary>
    /// Makes the speed primed for the swing-out negative: about 0.1 - 5 = -4.9 with defaults.
    /// </summary>
    public double downOffset = 5.0;
    public bool frozen;
    /// <summary>
    /// Handed to the camera script as targetHeight and targetDistance while the talk runs.
    /// </summary>
    public int camHeight;
    public int camDistance = 8;
    public virtual void Awake()
    {
        speechRotationObject = new GameObject("speechRotationObject_bunny");
    }
    public virtual void Update()
    {
        if (!hasHeldConversation)
        {
            // Freezing already begins while CharPop is rising, so the camera moves in during the
            // pop-up.
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(((Component)((Component)this).transform).GetComponent("CharPop"), "state"), "up") || RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(((Component)((Component)this).transform).GetComponent("CharPop"), "isIncreasing")))
            {
                // frozen keeps this setup to a single run.
                if (!frozen)
                {
                    Component component = ((Component)Camera.main).GetComponent("cameraScript");
                    GameObject gameObject = GameObject.Find("Bob");
                    frozen = true;
                    RuntimeServices.SetProperty(gameObject.GetComponent("playerScript"), "frozen", true);
                    RuntimeServices.SetProperty(component, "frozen", true);
                    RuntimeServices.SetProperty(component, "target", ((Component)((Component)this).transform.Find("CameraTarget")).transform);
                    RuntimeServices.SetProperty(component, "targetHeight", camHeight);
                    RuntimeServices.SetProperty(component, "targetDistance", camDistance);
                }
                // advanceConversation goes first so the first bubble exists before movePromptUp
                // turns it.
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(((Component)((Component)this).transform).GetComponent("CharPop"), "state"), "up"))
                {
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
    }
    public virtual void movePromptUp()
    {
        if (!stopRotation)
        {
            // Pivot turns in negative z while currentAngle counts upward by the same amount.
            speechRotationObject.transform.Rotate(0, 0, (float)(-rotationSpeed));
            currentAngle += rotationSpeed;
            if (rotationSpeed < maxRotationSpeed)
            {
                rotationSpeed += rotationIncrease;
            }
            // Bounces used up: the overshoot is turned back so the pivot rests at targetAngle.
            if (currentAngle >= targetAngle && numBounces >= toBounce)
            {
                speechRotationObject.transform.Rotate(0, 0, (float)(currentAngle - targetAngle));
                stopRotation = true;
                nextPrompt = true;
                rotationSpeed = minRotationSpeed - downOffset;
                currentAngle = 0.0;
                numBounces = 0;
            }
            else if (currentAngle >= targetAngle && numBounces < toBounce)
            {
                numBounces = checked(numBounces + 1);
                // Reverses and divides the speed by the bounce count: 5 becomes -5, then 3 at the
                // next bounce becomes -1.5.
                rotationSpeed *= -1f / numBounces;
                speechRotationObject.transform.Rotate(0, 0, (float)(-rotationSpeed));
                currentAngle += rotationSpeed;
            }
        }
    }
    public virtual void movePromptDown()
    {
        if (!stopRotation)
        {
            // Frames run while the primed speed is still negative turn the pivot but add nothing
            // to currentAngle.
            speechRotationObject.transform.Rotate(0, 0, (float)rotationSpeed);
            if (rotationSpeed > 0)
            {
                currentAngle += rotationSpeed;
            }
            if (rotationSpeed < maxRotationSpeed)
            {
                rotationSpeed += rotationIncrease;
            }
            // Default end is 100 + 35 = 135 counted degrees; the excess over targetAngle is turned
            // back.
            if (currentAngle >= targetAngle + targetAngle2)
            {
                speechRotationObject.transform.Rotate(0, 0, (float)(targetAngle - currentAngle));
                rotationSpeed = minRotationSpeed;
                currentAngle = 0.0;
                hidePrompt = false;
                GameObject gameObject = speechRotationObject;
                // Removes the pivot's children, which is the bubble just swung out.
                IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(gameObject.transform);
                while (enumerator.MoveNext())
                {
                    object current = enumerator.Current;
                    if (!(current is Transform))
                    {
                        current = RuntimeServices.Coerce(current, typeof(Transform));
                    }
                    Transform transform = (Transform)current;
                    UnityEngine.Object.Destroy(transform.gameObject);
                    UnityRuntimeServices.Update(enumerator, transform);
                }
                // The new bubble swings in on the following frames; nextPrompt stays false until
                // it settles.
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
                    // hasHeldConversation stops Update from doing anything further.
                    hasHeldConversation = true;
                    RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "frozen", false);
                    RuntimeServices.SetProperty(((Component)Camera.main).GetComponent("cameraScript"), "frozen", false);
                    RuntimeServices.SetProperty(((Component)Camera.main).GetComponent("cameraScript"), "target", GameObject.Find("Bob").transform);
                    RuntimeServices.SetProperty(GameObject.Find("Spotlight2").GetComponent("SpotlightControl"), "start", true);
                }
            }
        }
    }
    public virtual void advanceConversation()
    {
        // The first pass needs no button press and brings up targets[0]; each later press starts
        // a swing-out that brings up the next.
        if (numAdvances <= targets.Length && nextPrompt && (Input.GetButtonDown("InteractOne") || numAdvances == 0))
        {
            if (numAdvances != 0)
            {
                hidePrompt = true;
            }
            else if (numAdvances < targets.Length)
            {
                displayNextTextPrompt(targets[numAdvances]);
                numAdvances = checked(numAdvances + 1);
            }
            stopRotation = false;
            nextPrompt = false;
            // With no bubbles at all hidePrompt is set at once, so the ending follows
            // immediately.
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
        Transform prompt = (Transform)UnityEngine.Object.Instantiate(toDisplay, transform.position, transform.rotation);
        prompt.Rotate(180, -180, -90);
        Vector3 ownSize = ((Collider)GetComponent("BoxCollider")).bounds.size;
        prompt.position -= transform.right * (ownSize.z / 2);
        prompt.position += transform.forward * (ownSize.x / -8);
        prompt.position += transform.up * (ownSize.y / 20);
        // The pivot copies the bubble's pose, then shifts by half the bubble's collider size along
        // right and up to become the swing point.
        speechRotationObject.transform.position = prompt.position;
        speechRotationObject.transform.rotation = prompt.rotation;
        Vector3 promptSize = ((Collider)prompt.GetComponent("BoxCollider")).bounds.size;
        speechRotationObject.transform.position += transform.right * (promptSize.z / 2);
        speechRotationObject.transform.position += transform.up * (promptSize.y / 2);
        // Parenting last keeps the bubble's world pose while the pivot's offset is applied.
        prompt.parent = speechRotationObject.transform;
    }
}
