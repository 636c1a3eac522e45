/*
 * Pops a character up once, as CharStayPopped does, but behind a gate. Each frame it reads
 * shouldPop from the TutorialBunnyController on the object named BunnyController. Only while that
 * flag is true and Bob exists does it enable this object's AudioSource and check Bob's distance.
 * On settling, it enables this object's own TurnToFace.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CharStayPopped2 : MonoBehaviour
{
    public string state;

    public double popDistance;

    public double popAmount;

    public double minPopAmount;

    public double popIncrease;

    public double popMax;

    public GameObject rotationObject;

    public double targetRotationValue;

    public double numBounced;

    public int toBounce;

    public bool isIncreasing;

    public bool isDecreasing;

    public double rotationAmount;

    public bool popCondition;

    public CharStayPopped2()
    {
        state = "down";
        popDistance = 7.5f;
        popAmount = 0.1f;
        minPopAmount = 0.1f;
        popIncrease = 0.5f;
        popMax = 5;
        targetRotationValue = 90;
        toBounce = 3;
    }

    public virtual void Awake()
    {
        createRotationObject();
        setToAsleep();
    }

    public virtual void Update()
    {
        // The flag is read every frame, and isIncreasing is only checked inside this gate, so a
        // rise pauses on any frame the flag is false.
        popCondition = RuntimeServices.UnboxBoolean(UnityRuntimeServices.GetProperty(GameObject.Find("BunnyController").GetComponent("TutorialBunnyController"), "shouldPop"));
        if (GameObject.Find("Bob") != null && popCondition)
        {
            // This is set on every frame the gate holds, not just when a rise starts.
            RuntimeServices.SetProperty(transform.GetComponent("AudioSource"), "enabled", true);
            var distance = Vector3.Distance(transform.position, GameObject.Find("Bob").transform.position);
            if (!(distance >= popDistance) && state == "down" && !(isDecreasing) || isIncreasing)
                increasePop();
        }
    }

    public virtual void increasePop()
    {
        isIncreasing = true;
        isDecreasing = false;
        // While below upright the pivot turns up and speeds up, capped at popMax.
        if (!(rotationAmount >= 0))
        {
            rotationObject.transform.Rotate(((float) popAmount), 0f, 0f);
            rotationAmount += popAmount;
            if (!(popAmount >= popMax))
            {
                popAmount += popIncrease;
                if (!(popAmount <= popMax))
                    popAmount = popMax;
            }
        }
        if (!(rotationAmount < 0))
        {
            // Adds the x component of this object's rotation quaternion, a value from -1 to 1, not
            // degrees.
            rotationObject.transform.Rotate(((float) transform.rotation.x), 0f, 0f);
            rotationAmount += transform.rotation.x;
            // After three reversals (s to -s, then -s/2, then -s/3) the next arrival at zero
            // settles as "up".
            if (!(numBounced < toBounce))
            {
                isIncreasing = false;
                numBounced = 0;
                popAmount = minPopAmount;
                state = "up";
                RuntimeServices.SetProperty(transform.GetComponent("TurnToFace"), "enabled", true);
            }
            else
            {
                numBounced += 1;
                popAmount *= -1f / numBounced;
                rotationObject.transform.Rotate(((float) popAmount), 0f, 0f);
                rotationAmount += popAmount;
            }
        }
    }

    public virtual void setToAsleep()
    {
        // Starts lying down at -90, the value the rise climbs back to 0 from.
        rotationObject.transform.Rotate(-90f, 0f, 0f);
        rotationAmount -= 90;
        targetRotationValue = rotationAmount;
        state = "down";
    }

    public virtual void createRotationObject()
    {
        // The pivot copies this object's pose before becoming its parent, so the character stays
        // in place.
        rotationObject = new GameObject("rotationObject");
        rotationObject.transform.position = transform.position;
        rotationObject.transform.rotation = transform.rotation;
        transform.parent = rotationObject.transform;
    }

    public virtual void Main()
    {
    }
}
