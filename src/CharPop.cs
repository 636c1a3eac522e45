/*
 * Pops a character up when the player object named Bob comes within popDistance, and lays it back
 * down when he moves away. It does this by turning a parent pivot about its x axis with an
 * accelerating swing that ends in damped bounces. Awake builds the pivot and tips it back 90
 * degrees. Update picks increasePop or decreasePop, and the isIncreasing and isDecreasing flags
 * keep a started swing running each frame until it settles as "up" or "down".
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CharPop : MonoBehaviour
{
    public string state;

    public double popDistance;

    public double popAmount;

    public double minPopAmount;

    public double popIncrease;

    public double popMax;

    public GameObject rotationObject;

    public double targetRotationValue;

    /// <summary>
    /// Reversals done in the current swing, compared with toBounce to decide when it settles.
    /// </summary>
    public double numBounced;

    public int toBounce;

    public bool isIncreasing;

    public bool isDecreasing;

    public bool disabled;

    /// <summary>
    /// Pivot degrees relative to upright: -90 when lying down and 0 when up.
    /// </summary>
    public double rotationAmount;

    public CharPop()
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
        if (GameObject.Find("Bob") != null && !(disabled))
        {
            var distance = Vector3.Distance(transform.position, GameObject.Find("Bob").transform.position);
            // && binds before ||, so a swing in progress continues whatever the distance or state.
            if (!(distance >= popDistance) && state == "down" && !(isDecreasing) || isIncreasing)
                increasePop();
            else if (!(distance <= popDistance) && state == "up" && !(isIncreasing) || isDecreasing)
                decreasePop();
        }
    }

    public virtual void increasePop()
    {
        isIncreasing = true;
        isDecreasing = false;
        // While below upright it turns toward it, growing popAmount by popIncrease each frame but
        // never past popMax.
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
            // This adds the x component of this object's rotation quaternion, a value from -1 to
            // 1, not an angle in degrees.
            rotationObject.transform.Rotate(((float) transform.rotation.x), 0f, 0f);
            rotationAmount += transform.rotation.x;
            // After toBounce reversals the swing settles as "up". Before that, the speed reverses
            // and shrinks by the bounce count (5 becomes -5), so the pivot drops below zero and
            // the block above lifts it again.
            if (!(numBounced < toBounce))
            {
                isIncreasing = false;
                numBounced = 0;
                popAmount = minPopAmount;
                state = "up";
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

    public virtual void decreasePop()
    {
        isIncreasing = false;
        isDecreasing = true;
        // Mirrors increasePop toward targetRotationValue, which setToAsleep sets to -90.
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
        // Records the tipped-back pose as the target that decreasePop returns to.
        rotationObject.transform.Rotate(-90f, 0f, 0f);
        rotationAmount -= 90;
        targetRotationValue = rotationAmount;
        state = "down";
    }

    public virtual void createRotationObject()
    {
        // The pivot copies this object's pose before becoming its parent, so the character does
        // not jump and turns about its own position.
        rotationObject = new GameObject("rotationObject");
        rotationObject.transform.position = transform.position;
        rotationObject.transform.rotation = transform.rotation;
        transform.parent = rotationObject.transform;
    }

    public virtual void Main()
    {
    }
}
