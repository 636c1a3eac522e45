/*
 * Pops a character up once, permanently: when the player object named Bob comes within
 * popDistance, the character swings from lying down to upright with damped bounces and stays
 * there. Update calls increasePop only while the state is "down" or a rise is under way. On
 * settling, it enables the TurnToFace component on the object named BoulderRabbit. BunnyConvo2
 * reads the state and isIncreasing fields to start its conversation.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class CharStayPopped : MonoBehaviour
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

    /// <summary>
    /// By default it pops within 7.5 units, with a speed that starts at 0.1 and grows by 0.5 per
    /// frame up to 5, and three bounces.
    /// </summary>
    public CharStayPopped()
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
        if (GameObject.Find("Bob") != null)
        {
            var distance = Vector3.Distance(transform.position, GameObject.Find("Bob").transform.position);
            // && binds before ||, so a rise under way keeps running each frame whatever Bob's
            // distance.
            if (!(distance >= popDistance) && state == "down" && !(isDecreasing) || isIncreasing)
                increasePop();
        }
    }

    public virtual void increasePop()
    {
        isIncreasing = true;
        isDecreasing = false;
        // While rotationAmount is negative the pivot turns upward and speeds up, capped at popMax.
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
            // Settling sets state "up", which ends all further calls from Update.
            if (!(numBounced < toBounce))
            {
                isIncreasing = false;
                numBounced = 0;
                popAmount = minPopAmount;
                state = "up";
                RuntimeServices.SetProperty(GameObject.Find("BoulderRabbit").GetComponent("TurnToFace"), "enabled", true);
            }
            else
            {
                // Each reversal divides the speed by the bounce count, so s becomes -s, then -s/2
                // and -s/3; the fourth time rotationAmount reaches zero, it settles.
                numBounced += 1;
                popAmount *= -1f / numBounced;
                rotationObject.transform.Rotate(((float) popAmount), 0f, 0f);
                rotationAmount += popAmount;
            }
        }
    }

    public virtual void decreasePop()
    {
        isIncreasing = false;
        isDecreasing = true;
        if (!(rotationAmount <= targetRotationValue))
        {
            rotationObject.transform.Rotate(((float) -popAmount), 0f, 0f);
            rotationAmount -= popAmount;
            if (!(popAmount >= popMax))
            {
                popAmount += popIncrease;
                if (!(popAmount <= popMax))
                    popAmount = popMax;
            }
        }
        if (!(rotationAmount > targetRotationValue))
            if (!(numBounced < toBounce))
            {
                isDecreasing = false;
                state = "down";
                numBounced = 0;
                popAmount = minPopAmount;
            }
            else
            {
                numBounced += 1;
                popAmount *= -1f / numBounced;
                rotationObject.transform.Rotate(((float) -popAmount), 0f, 0f);
                rotationAmount -= popAmount;
            }
    }

    public virtual void setToAsleep()
    {
        // Starts lying down at -90, both on the pivot and in rotationAmount, which the rise climbs
        // back to 0.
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
