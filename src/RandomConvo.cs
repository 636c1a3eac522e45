/*
 * Plays a speech-bubble sequence while this character's CharStayPopped2 state is "up", using the
 * same pivot swing as an input-driven conversation but advancing on a timer. The first swing is a
 * swing down with no bubble on the pivot, and its end spawns bubble 0. Each bubble then swings up,
 * bounces and settles, stays timerMax seconds, swings down, is destroyed and is followed by the
 * next. When the last bubble has swung away, hasHeldConvo is set and Update destroys the pivot.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class RandomConvo : MonoBehaviour
{
    public Transform[] targets;
    public int numAdvances;
    /// <summary>
    /// Starts false; advanceConversation waits until a spawned bubble has settled.
    /// </summary>
    public bool nextPrompt;
    public GameObject speechRotationObject;
    public double targetAngle = 100;
    public double targetAngle2 = 35;
    public double currentAngle;
    public double rotationSpeed = 0.1f;
    public double minRotationSpeed = 0.1f;
    public double rotationIncrease = 0.5f;
    public double maxRotationSpeed = 5;
    public bool stopRotation;
    /// <summary>
    /// Starts true, which makes the first swing a swing down with an empty pivot.
    /// </summary>
    public bool hidePrompt = true;
    public int toBounce = 3;
    public int numBounces;
    public double downOffset = 5;
    public int camHeight = -2;
    public int camDistance = 8;
    /// <summary>
    /// Once true, Update no longer runs the conversation and destroys the pivot instead.
    /// </summary>
    public bool hasHeldConvo;

    private double timerCurrent;
    /// <summary>
    /// Seconds a settled bubble stays up before its swing down starts.
    /// </summary>
    private double timerMax = 1;
	
    public virtual void Awake()
    {
        speechRotationObject = new GameObject("speechRotationObject_bunny");
    }
    
    public virtual void Update()
    {
        // The state is read by name at run time. If it leaves "up" before the talk ends, the swing
        // pauses where it is and resumes later.
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.transform.GetComponent("CharStayPopped2"), "state"), "up") && !(((bool) this.hasHeldConvo)))
        {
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
        else
        {
            // A destroyed pivot tests false, so Destroy is not repeated on later frames.
            if (((bool) speechRotationObject) && ((bool) (hasHeldConvo)))
            {
                Destroy(speechRotationObject);
            }
        }
    }
    
    public virtual void movePromptUp()
    {
        if (!(((bool) this.stopRotation)))
        {
            // Negative z turn for the swing up, while currentAngle counts the degrees as positive.
            this.speechRotationObject.transform.Rotate(0, 0, (float) (this.rotationSpeed * -1));
            this.currentAngle = (this.currentAngle + this.rotationSpeed);
            if (!((bool) (this.rotationSpeed >= this.maxRotationSpeed)))
            {
                this.rotationSpeed = (this.rotationSpeed + this.rotationIncrease);
            }
            // Settles after toBounce bounces and takes back the overshoot. It also sets the
            // swing-down speed to 0.1 - 5 = -4.9 with the defaults.
            if (((bool) (this.currentAngle >= this.targetAngle)) && ((bool) (this.numBounces >= this.toBounce)))
            {
                this.speechRotationObject.transform.Rotate(0, 0, (float) (this.currentAngle - this.targetAngle));
                this.stopRotation = true;
                this.nextPrompt = true;
                this.rotationSpeed = (this.minRotationSpeed - this.downOffset);
                this.currentAngle = 0;
                this.numBounces = 0;
            }
            else
            {
                if (((bool) (this.currentAngle >= this.targetAngle)) && ((bool) (this.numBounces < this.toBounce)))
                {
                    this.numBounces++;
                    // Each bounce reverses the speed and divides it by the bounce count (5.1
                    // becomes -5.1, then a speed of 4 at bounce 2 becomes -2). The per-frame
                    // increase turns it positive again, so the bubble springs back and rises once
                    // more.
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
            // A negative starting speed first turns the pivot further the up way. Only positive
            // steps count, so with the defaults the swing down ends after 135 counted degrees.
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
                // Turns back by the amount currentAngle passed targetAngle, so 137 gives -37.
                this.speechRotationObject.transform.Rotate(0, 0, (float) (this.targetAngle - this.currentAngle));
                this.rotationSpeed = this.minRotationSpeed;
                this.currentAngle = 0;
                this.hidePrompt = false;
                GameObject rotationObject = this.speechRotationObject;
                foreach (Transform child in rotationObject.transform)
                {
                    Destroy(child.gameObject);
                    // Set once the last bubble is removed: advanceConversation has put numAdvances
                    // back to 0 by then. The first swing down, with no bubble shown, does not end
                    // the talk.
                    this.hasHeldConvo = (this.numAdvances == 0);
                }
                // With 3 targets and numAdvances 1, bubble 1 is spawned and swings up; nextPrompt
                // stays false until it settles.
                if ((this.numAdvances < this.targets.Length) && !this.hasHeldConvo)
                {
                    this.nextPrompt = false;
                    this.displayNextTextPrompt(this.targets[this.numAdvances]);
                    this.numAdvances++;
                    this.stopRotation = false;
                    this.hidePrompt = false;
                }
            }
        }
    }
    
    public virtual void advanceConversation()
    {
        if (((bool) (this.numAdvances <= this.targets.Length)) && (((bool) this.nextPrompt)))
        {
            // The timer restarts with each swing down, so every settled bubble stays a full second.
            this.timerCurrent += Time.deltaTime;
            if ((this.timerCurrent >= this.timerMax) || (this.numAdvances == 0))
            {
                // Time is up: this bubble starts its swing down, and movePromptDown spawns the
                // next one when that swing ends.
                if ((this.numAdvances != 0))
                {
                    this.hidePrompt = true;
                    this.timerCurrent = 0;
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
                // True once the bubble about to swing down is the last one; with 3 targets, after
                // the third bubble's second runs out.
                if ((this.numAdvances >= this.targets.Length))
                {
                    this.hidePrompt = true;
                    this.stopRotation = false;
                    this.nextPrompt = false;
                    this.numAdvances = 0;
                    this.timerCurrent = 0;
                }
            }
        }
    }
    
    /// <summary>
    /// Spawns the bubble at this object, shifted by this object's world collider bounds. It then
    /// moves the pivot to the bubble's pose plus half the bubble's collider z and y sizes, and
    /// hangs the bubble on it.
    /// </summary>
    public virtual void displayNextTextPrompt(Transform toDisplay)
    {
        Transform prompt = ((Transform) UnityEngine.Object.Instantiate(toDisplay, this.transform.position, this.transform.rotation));
        prompt.transform.Rotate(180, (- 180), (- 90));
        prompt.transform.position = (prompt.transform.position - (this.transform.right * (this.transform.GetComponent<BoxCollider>().bounds.size.z / 2)));
        prompt.transform.position = (prompt.transform.position + (this.transform.forward * (this.transform.GetComponent<BoxCollider>().bounds.size.x / (- 8))));
        prompt.transform.position = (prompt.transform.position + (this.transform.up * (this.transform.GetComponent<BoxCollider>().bounds.size.y / 20)));
        this.speechRotationObject.transform.position = prompt.transform.position;
        // Copying the bubble's rotation clears the angle earlier swings left on the reused pivot.
        this.speechRotationObject.transform.rotation = prompt.transform.rotation;
        this.speechRotationObject.transform.position = (this.speechRotationObject.transform.position + (this.transform.right * (prompt.GetComponent<BoxCollider>().bounds.size.z / 2)));
        this.speechRotationObject.transform.position = (this.speechRotationObject.transform.position + (this.transform.up * (prompt.GetComponent<BoxCollider>().bounds.size.y / 2)));
        // Parenting comes last, so the bubble keeps its world pose while the pivot is placed.
        prompt.transform.parent = this.speechRotationObject.transform;
    }
}
