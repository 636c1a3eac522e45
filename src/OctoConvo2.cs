/*
 * Runs a one-time speech-bubble conversation while the object named Bob holds an item named Fish
 * and this character's CharPop component is up or rising. On the first such frame it freezes Bob
 * and the camera and points the camera at the CameraTarget child. Each bubble prefab is parented
 * to a pivot object and swung up with damped bounces; an InteractOne press swings it down, and the
 * end of that swing destroys it and spawns the next. hidePrompt picks the phase, stopRotation
 * halts motion once a swing up settles, and nextPrompt lets advanceConversation act only then.
 * After the last bubble the screen fades through iTween.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System.Collections;

[System.Serializable]
public class OctoConvo2 : MonoBehaviour
{
    /// <summary>
    /// Bubble prefabs, shown in order. numAdvances counts those spawned; both increments are
    /// guarded by a less-than-Length check, so it never passes targets.Length.
    /// </summary>
    public Transform[] targets;
    public int numAdvances;
    /// <summary>
    /// Starts true so that the first qualifying Update spawns bubble 0 without waiting for input.
    /// </summary>
    public bool nextPrompt = true;
    public bool hasHeldConversation;
    /// <summary>
    /// Empty pivot made in Awake. Each bubble is parented to it and swung by rotating it about its
    /// z axis.
    /// </summary>
    public GameObject speechRotationObject;
    /// <summary>
    /// The swing up settles at targetAngle degrees. The swing down ends after targetAngle +
    /// targetAngle2 degrees have been counted (135 with the defaults).
    /// </summary>
    public double targetAngle = 100;
    public double targetAngle2 = 35;
    public double currentAngle;
    /// <summary>
    /// Degrees per frame, not scaled by frame time. It grows by rotationIncrease while under
    /// maxRotationSpeed, so it can end a bit above it: 0.1 + 10 × 0.5 = 5.1.
    /// </summary>
    public double rotationSpeed = 0.1f;
    public double minRotationSpeed = 0.1f;
    public double rotationIncrease = 0.5f;
    public double maxRotationSpeed = 5;
    /// <summary>
    /// True once a swing up has settled; while it is true, movePromptUp and movePromptDown do
    /// nothing.
    /// </summary>
    public bool stopRotation;
    public bool hidePrompt;
    /// <summary>
    /// How many times the swing up overshoots targetAngle and springs back before it settles.
    /// </summary>
    public int toBounce = 3;
    public int numBounces;
    /// <summary>
    /// Taken from minRotationSpeed when the swing up settles, so the swing down starts at 0.1 - 5 =
    /// -4.9.
    /// </summary>
    public double downOffset = 5;
    /// <summary>
    /// Makes sure the player and camera setup happens only on the first qualifying frame.
    /// </summary>
    public bool frozen;
    /// <summary>
    /// Passed to the camera script as targetHeight and targetDistance.
    /// </summary>
    public int camHeight;
    public int camDistance = 8;
    public string next_level;
    
    public virtual void Awake()
    {
        speechRotationObject = new GameObject("speechRotationObject_bunny2");
    }
    
    public virtual void Update()
    {
        if (!(((bool) this.hasHeldConversation)))
        {
            // These checks read properties by name through the UnityScript runtime, so a renamed
            // property on playerScript or CharPop only shows up as an error at run time.
            if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "holdingItem")))
            {
                // The camera and player setup may start while CharPop is still rising
                // (isIncreasing), but bubbles move only once its state is "up".
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.transform.GetComponent("CharPop"), "state"), "up") || RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.transform.GetComponent("CharPop"), "isIncreasing")))
                {
                    if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "heldItem"), "name"), "Fish"))
                    {
                        if (!(this.frozen))
                        {
                            Component Camera_script = Camera.main.GetComponent("cameraScript");
                            GameObject Player_bob = GameObject.Find("Bob");
                            this.frozen = true;
                            RuntimeServices.SetProperty(Player_bob.GetComponent("playerScript"), "frozen", true);
                            RuntimeServices.SetProperty(Camera_script, "frozen", true);
                            RuntimeServices.SetProperty(Camera_script, "target", this.transform.Find("CameraTarget").transform);
                            RuntimeServices.SetProperty(Camera_script, "targetHeight", this.camHeight);
                            RuntimeServices.SetProperty(Camera_script, "targetDistance", this.camDistance);
                        }
                        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.transform.GetComponent("CharPop"), "state"), "up"))
                        {
                            // With hidePrompt false, advanceConversation first reacts to input and
                            // then the swing up runs. With hidePrompt true, the swing down runs.
                            if (!(((bool) this.hidePrompt)))
                            {
                                this.advanceConversation();
                                this.movePromptUp();
                            }
                            else
                            {
                                this.movePromptDown();
                            }
                        }
                    }
                }
            }
        }
    }
    
    public virtual void movePromptUp()
    {
        if (!(((bool) this.stopRotation)))
        {
            // The swing up turns the pivot the negative z way, while currentAngle counts the
            // degrees turned as positive.
            this.speechRotationObject.transform.Rotate(0, 0, (float) (this.rotationSpeed * -1));
            this.currentAngle = (this.currentAngle + this.rotationSpeed);
            if (!((bool) (this.rotationSpeed >= this.maxRotationSpeed)))
            {
                this.rotationSpeed = (this.rotationSpeed + this.rotationIncrease);
            }
            // Settles only after toBounce bounces. The Rotate takes back the overshoot:
            // currentAngle 102.6 against 100 turns back 2.6 degrees.
            if (((bool) (this.currentAngle >= this.targetAngle)) && ((bool) (this.numBounces >= this.toBounce)))
            {
                this.speechRotationObject.transform.Rotate(0, 0, (float) (this.currentAngle - this.targetAngle));
                this.stopRotation = true;
                this.nextPrompt = true;
                // Sets the speed for the swing down now, while stopRotation holds everything
                // still.
                this.rotationSpeed = (this.minRotationSpeed - this.downOffset);
                this.currentAngle = 0;
                this.numBounces = 0;
            }
            else
            {
                if (((bool) (this.currentAngle >= this.targetAngle)) && ((bool) (this.numBounces < this.toBounce)))
                {
                    this.numBounces++;
                    // Reverses the speed and divides it by the bounce number: 5.1 becomes -5.1 at
                    // bounce 1, and a speed of 4 at bounce 2 becomes -2. The per-frame increase
                    // then pushes it positive again, so the bubble drops back before rising to
                    // targetAngle once more.
                    this.rotationSpeed = this.rotationSpeed * (float)(-1f / this.numBounces);
                    this.speechRotationObject.transform.Rotate(0, 0, (float) (this.rotationSpeed * -1));
                    this.currentAngle = (this.currentAngle + this.rotationSpeed);
                }
            }
        }
    }
    
    public virtual void movePromptDown()
    {
        if (!(((bool) this.stopRotation)))
        {
            // While the speed is still negative from downOffset, the pivot first turns further the
            // up way. currentAngle does not count those steps.
            this.speechRotationObject.transform.Rotate(0, 0, (float) this.rotationSpeed);
            if (!((bool) (this.rotationSpeed <= 0)))
            {
                this.currentAngle = (this.currentAngle + this.rotationSpeed);
            }
            if (!((bool) (this.rotationSpeed >= this.maxRotationSpeed)))
            {
                this.rotationSpeed = (this.rotationSpeed + this.rotationIncrease);
            }
            if (((bool) (this.currentAngle >= (this.targetAngle + this.targetAngle2))))
            {
                // Turns back by the amount currentAngle passed targetAngle, so 137 turns -37
                // degrees.
                this.speechRotationObject.transform.Rotate(0, 0, (float) (this.targetAngle - this.currentAngle));
                this.rotationSpeed = this.minRotationSpeed;
                this.currentAngle = 0;
                this.hidePrompt = false;
                GameObject rotationObject = this.speechRotationObject;
                // Removes the bubble that just swung down; the pivot is kept for the next one.
                foreach (Transform child in rotationObject.transform)
                {
                    Destroy(child.gameObject);
                }
                // More bubbles remain: the next one is spawned and swings up at once. nextPrompt
                // stays false until that swing settles.
                if ((this.numAdvances < this.targets.Length))
                {
                    this.nextPrompt = false;
                    this.displayNextTextPrompt(this.targets[this.numAdvances]);
                    this.numAdvances++;
                    this.stopRotation = false;
                    this.hidePrompt = false;
                }
                else
                {
                    // Last bubble gone. Update stops running the conversation, and a 2 second
                    // camera fade names fadeComplete on this object as its callback.
                    this.hasHeldConversation = true;
                    iTween.CameraFadeDepth(-100);
                    iTween.CameraFadeTo(iTween.Hash("amount", 2, "time", 2, "oncompletetarget", this.gameObject, "oncomplete", "fadeComplete"));
                }
            }
        }
    }
    
    public virtual IEnumerator fadeComplete()
    {
        Application.LoadLevel(this.next_level);
        yield return null;
        yield return null;
    }
    
    public virtual void advanceConversation()
    {
        if (((bool) (this.numAdvances <= this.targets.Length)) && (((bool) this.nextPrompt)))
        {
            // Bubble 0 comes up without input. After that, each swing down waits for an
            // InteractOne press.
            if ((Input.GetButtonDown("InteractOne") || (this.numAdvances == 0)))
            {
                if ((this.numAdvances != 0))
                {
                    // A press while a bubble has settled starts its swing down; movePromptDown
                    // spawns the next bubble when that swing ends.
                    this.hidePrompt = true;
                }
                else
                {
                    if ((this.numAdvances < this.targets.Length))
                    {
                        this.displayNextTextPrompt(this.targets[this.numAdvances]);
                        this.numAdvances++;
                    }
                }
                this.stopRotation = false;
                this.nextPrompt = false;
                // With no bubbles at all the swing down starts at once; after the last bubble is
                // out, the next press starts its swing down, which ends the conversation.
                if ((this.targets.Length == 0))
                {
                    this.hidePrompt = true;
                    this.stopRotation = false;
                    this.nextPrompt = false;
                }
            }
        }
    }
    
    /// <summary>
    /// Spawns a bubble at this object and shifts it using this object's collider bounds. It then
    /// places the pivot offset from the bubble by half the bubble's collider z and y sizes, and
    /// hangs the bubble on it.
    /// </summary>
    public virtual void displayNextTextPrompt(Transform toDisplay)
    {
        Transform prompt = ((Transform) UnityEngine.Object.Instantiate(toDisplay, this.transform.position, this.transform.rotation));
        prompt.transform.Rotate(180, (- 180), (- 90));
        // Bounds are world-space boxes, so a collider 4 units deep in z moves the bubble 2 units
        // along -right.
        prompt.transform.position = (prompt.transform.position - (this.transform.right * (this.transform.GetComponent<BoxCollider>().bounds.size.z / 2)));
        prompt.transform.position = (prompt.transform.position + (this.transform.forward * (this.transform.GetComponent<BoxCollider>().bounds.size.x / (- 8))));
        prompt.transform.position = (prompt.transform.position + (this.transform.up * (this.transform.GetComponent<BoxCollider>().bounds.size.y / 20)));
        this.speechRotationObject.transform.position = prompt.transform.position;
        // Copying the bubble's rotation clears whatever angle earlier swings left on the shared
        // pivot.
        this.speechRotationObject.transform.rotation = prompt.transform.rotation;
        this.speechRotationObject.transform.position = (this.speechRotationObject.transform.position + (this.transform.right * (prompt.GetComponent<BoxCollider>().bounds.size.z / 2)));
        this.speechRotationObject.transform.position = (this.speechRotationObject.transform.position + (this.transform.up * (prompt.GetComponent<BoxCollider>().bounds.size.y / 2)));
        // Parenting comes last, so the bubble keeps its world pose; moving the pivot after this
        // would carry the bubble with it.
        prompt.transform.parent = this.speechRotationObject.transform;
    }
}
