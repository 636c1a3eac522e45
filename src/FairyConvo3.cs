/*
 * Runs a talk with a character. Once the object named Bob is within popDistance while actived is
 * set, Update freezes the player and points the camera script at this object's CameraTarget child.
 * While CharPop reports "up", it drives a chain of speech bubbles hung on the shared pivot
 * speechRotationObject. movePromptUp swings each bubble in with bounces; advanceConversation waits
 * for a press and sets hidePrompt; movePromptDown swings the bubble out, destroys it and has
 * displayNextTextPrompt spawn the next. After the last bubble the player and camera are released
 * and two swords start raising.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class FairyConvo3 : MonoBehaviour
{
    /// <summary>
    /// Bubble prefabs in showing order; numAdvances counts how many have been spawned, so it also
    /// indexes the next one.
    /// </summary>
    public Transform[] targets;
    public int numAdvances;
    /// <summary>
    /// Set when a swing-in has settled; advanceConversation reacts to a press only while it is
    /// true.
    /// </summary>
    public bool nextPrompt = true;
    public bool hasHeldConversation;
    public GameObject speechRotationObject;
    /// <summary>
    /// Degrees of the swing-in; a swing-out counts targetAngle plus targetAngle2 before it ends.
    /// </summary>
    public double targetAngle = 100.0;
    public double targetAngle2 = 35.0;
    public double currentAngle;
    /// <summary>
    /// Degrees turned per Update call, growing by rotationIncrease each call while below
    /// maxRotationSpeed.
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
    /// Taken from minRotationSpeed when a swing-in settles, so the swing-out starts at about 0.1 -
    /// 5 = -4.9.
    /// </summary>
    public double downOffset = 5.0;
    public bool frozen;
    public double popDistance = 30.0;
    public int camHeight = 3;
    public float camDistance = -11.5f;
    /// <summary>
    /// While false nothing starts and neither swing method turns the pivot.
    /// </summary>
    public bool actived;
    public virtual void Awake()
    {
        // Every bubble is parented to this empty object, so turning it swings the bubble.
        speechRotationObject = new GameObject("speechRotationObject_fairy");
    }
    public virtual void Update()
    {
        bool flag = false;
        float num = Vector3.Distance(transform.position, GameObject.Find("Bob").transform.position);
        // Distance is rechecked every frame; once it fails, Update does nothing and any swing
        // pauses.
        if ((double)num < popDistance && actived)
        {
            flag = true;
        }
        if (!hasHeldConversation && flag)
        {
            // frozen makes the freeze and camera setup run only once; the camera keeps these
            // values until movePromptDown hands it back to Bob.
            if (!frozen)
            {
                Component component = GameObject.Find("Main Camera").GetComponent("cameraScript");
                GameObject gameObject = GameObject.Find("Bob");
                frozen = true;
                RuntimeServices.SetProperty(gameObject.GetComponent("playerScript"), "frozen", true);
                RuntimeServices.SetProperty(gameObject.GetComponent("playerScript"), "convoLocked", true);
                RuntimeServices.SetProperty(component, "frozen", true);
                RuntimeServices.SetProperty(component, "target", ((Component)transform.Find("CameraTarget")).transform);
                RuntimeServices.SetProperty(component, "targetHeight", camHeight);
                RuntimeServices.SetProperty(component, "targetDistance", camDistance);
            }
            // advanceConversation runs before movePromptUp, so the first bubble is spawned and
            // starts swinging in the same frame.
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(((Component)transform).GetComponent("CharPop"), "state"), "up"))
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
    public virtual void movePromptUp()
    {
        if (!stopRotation && actived)
        {
            speechRotationObject.transform.Rotate(0, 0, (float)(-rotationSpeed));
            currentAngle += rotationSpeed;
            if (rotationSpeed < maxRotationSpeed)
            {
                rotationSpeed += rotationIncrease;
            }
            // Settled: turning back the overshoot leaves the pivot turned by targetAngle, and a
            // negative speed is primed for the swing-out.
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
                // Speed is reversed and divided by the bounce count, so rebounds weaken: a speed
                // of 5 becomes -5 on the first bounce, and 3 on the second becomes -1.5.
                numBounces = checked(numBounces + 1);
                rotationSpeed *= -1f / numBounces;
                speechRotationObject.transform.Rotate(0, 0, (float)(-rotationSpeed));
                currentAngle += rotationSpeed;
            }
        }
    }
    public virtual void movePromptDown()
    {
        if (!stopRotation && actived)
        {
            // Turns the opposite way; while the primed speed is still negative the pivot keeps
            // turning the old way, and those frames are not counted.
            speechRotationObject.transform.Rotate(0, 0, (float)rotationSpeed);
            if (rotationSpeed > 0)
            {
                currentAngle += rotationSpeed;
            }
            if (rotationSpeed < maxRotationSpeed)
            {
                rotationSpeed += rotationIncrease;
            }
            // With defaults this ends at 100 + 35 = 135 counted degrees, then the excess over
            // targetAngle is turned back.
            if (currentAngle >= targetAngle + targetAngle2)
            {
                speechRotationObject.transform.Rotate(0, 0, (float)(targetAngle - currentAngle));
                rotationSpeed = minRotationSpeed;
                currentAngle = 0.0;
                hidePrompt = false;
                GameObject gameObject = speechRotationObject;
                // Destroys the pivot's children, the bubble just swung out; Unity defers Destroy
                // to the frame's end.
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
                // nextPrompt stays false, so the coming frames swing the new bubble in before
                // another press counts.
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
                    hasHeldConversation = true;
                    RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "frozen", false);
                    RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "convoLocked", false);
                    RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "frozen", false);
                    RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "target", GameObject.Find("Bob").transform);
                    RuntimeServices.SetProperty(GameObject.Find("BigAssSword").GetComponent("RaiseSword"), "raising", true);
                    RuntimeServices.SetProperty(GameObject.Find("sword_item").GetComponent("RaiseSword"), "raising", true);
                }
            }
        }
    }
    public virtual void advanceConversation()
    {
        // numAdvances == 0 lets the first pass run with no button press and shows targets[0];
        // each later press runs one swing-out, which shows the next.
        if (numAdvances <= targets.Length && nextPrompt && actived && (Input.GetButtonDown("InteractOne") || numAdvances == 0))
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
            // With no bubbles at all hidePrompt is set at once, so the swing that ends the talk
            // starts; a single bubble still settles and waits for its press.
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
        // The pivot takes the bubble's pose, then moves by half the bubble's collider size along
        // right and up, making that the swing point.
        speechRotationObject.transform.position = prompt.position;
        speechRotationObject.transform.rotation = prompt.rotation;
        Vector3 promptSize = ((Collider)prompt.GetComponent("BoxCollider")).bounds.size;
        speechRotationObject.transform.position += transform.right * (promptSize.z / 2);
        speechRotationObject.transform.position += transform.up * (promptSize.y / 2);
        // The parent is set last: assigning it keeps the bubble's world pose, so the pivot's
        // offset does not move the bubble.
        prompt.parent = speechRotationObject.transform;
    }
}
