using UnityEngine;

/// <summary>
/// Drives one character's talk. Each frame Bob is in range, the speech tile swings up with a
/// bounce, waits for InteractOne, swings down, and the next target is shown. After the last target
/// the conversation never runs again.
/// </summary>
[System.Serializable]
public class BearConvo : MonoBehaviour {

public Transform[] targets;

public int numAdvances = 0;
public bool nextPrompt = true;

public bool hasHeldConversation = false;
public GameObject speechRotationObject;
public double targetAngle = 100;
public double targetAngle2 = 25;
public double currentAngle = 0;

public double rotationSpeed = 0.1;
public double minRotationSpeed = 0.1;
public double rotationIncrease = 0.5; //constant value by which rotation speed will increase each frame until it is past target angle
public double maxRotationSpeed = 5;
public bool stopRotation = false;

public bool hidePrompt;

public int toBounce = 3;  //how many times the cube needs to change direction after reaching its target
public int numBounces = 0;
public double downOffset = 5; //how many degrees past minRotationSpeed the conversation will be moved by after it is moved up
public bool frozen;

public bool alwaysUp;

public double popDistance = 5;

/// <summary>
/// camHeight and camDistance are handed to cameraScript while Bob is frozen facing this character.
/// </summary>
public int camHeight = 0;
public int camDistance = 8;


public void Awake () {
    // This is the pivot every speech tile is parented to.
    speechRotationObject = new GameObject("speechRotationObject_bear");
    // Without CharPop the prompt runs whenever Bob is close; with it, the prompt only runs while
    // CharPop.state is "up".
    if (gameObject.transform.GetComponent<CharPop>() == null)
        alwaysUp = true;
}

public void Update () {

    bool shouldStart = false;

    // Bob is looked up by name each frame, so an object named "Bob" must exist or this throws.
    float dist = Vector3.Distance(gameObject.transform.position, GameObject.Find("Bob").transform.position);

    if (dist < popDistance) {
        shouldStart = true;
    }

    if (!hasHeldConversation) {

        if (shouldStart) {

            // frozen is set here and never cleared in this class, so the player and camera are
            // locked only once per conversation.
            if (!frozen) {
                cameraScript cameraScript = Camera.main.GetComponent<cameraScript>();

                GameObject Bob = GameObject.Find("Bob");

                frozen = true;

                Bob.GetComponent<playerScript>().frozen = true;

                cameraScript.frozen = true;
                cameraScript.target = gameObject.transform.Find("CameraTarget").transform;
                cameraScript.targetHeight = camHeight;
                cameraScript.targetDistance = camDistance;

            }


            // Up and down are exclusive each frame: hidePrompt picks which swing runs.
            // advanceConversation only runs while the tile is up or rising.
            if (alwaysUp == true) {
                if (!hidePrompt) {
                    advanceConversation();
                    movePromptUp();
                } else {
                    movePromptDown();
                }
            } else if (gameObject.transform.GetComponent<CharPop>().state == "up") {
                if (!hidePrompt) {
                    advanceConversation();
                    movePromptUp();
                } else {
                    movePromptDown();
                }
            }
        }
    }

}

public void movePromptUp () {
    if (!stopRotation) {
        // Negative Z is the up swing. currentAngle tracks the travel as a positive number of
        // degrees.
        speechRotationObject.transform.Rotate(0,0, (float)(-rotationSpeed));
        currentAngle += rotationSpeed;

        // The check comes before the add, so the speed can pass the cap by one step: 4.6 becomes
        // 5.1.
        if (rotationSpeed < maxRotationSpeed) {
            rotationSpeed += rotationIncrease;
        }

        // The swing ends only when the angle is reached after all bounces. With toBounce 3 it
        // passes targetAngle four times in total.
        if (currentAngle >= targetAngle && numBounces >= toBounce) {  //if the prompt has reached its end and the cube has finished its toBounce number
            // This rotates back by the overshoot, so the tile rests exactly at targetAngle.
            speechRotationObject.transform.Rotate(0,0, (float)(currentAngle - targetAngle));  //set the position of the prompt to the target so it doesnt show misaligned with its window
            stopRotation = true;
            nextPrompt = true;
            // With the defaults this gives 0.1 - 5 = -4.9. The down swing first moves the tile
            // further up for several frames, gaining 0.5 per frame until the speed turns positive.
            rotationSpeed = minRotationSpeed - downOffset; //set the rotation speed to the specified default plus the offset, so that the next rotation happens faster
            currentAngle = 0; //reset the current angle back to 0
            numBounces = 0; //reset bounces to 0
        } else { //otherwise, bounce the prompt
            if (currentAngle >= targetAngle && numBounces < toBounce) {
                numBounces ++; //update number of bounces

                // Each bounce reverses the direction and divides the speed by the bounce count.
                // For example, 5.1 becomes -5.1, then the next bounce gives /2, then /3. The
                // following frames add rotationIncrease again, so the tile swings back past the
                // target.
                rotationSpeed *= -1f/numBounces; //reverse direction of rotation as it bounces back

                //move the prompt backwards a little to apply the bounce
                speechRotationObject.transform.Rotate(0,0, (float)(-rotationSpeed));
                currentAngle += rotationSpeed;
            }
        }

    }


}

public void movePromptDown () {
    if (!stopRotation) {
        speechRotationObject.transform.Rotate(0,0, (float)rotationSpeed);
        // While the speed is still negative from the up swing, that travel is not counted. Only
        // the downward degrees add toward the end angle.
        if (rotationSpeed > 0) { //stop increasing current angle when rotation has reached its maximum (it will constantly move down) until the cube is destroyed
            currentAngle += rotationSpeed;
        }

        if (rotationSpeed < maxRotationSpeed) {
            rotationSpeed += rotationIncrease;
        }

        // With the defaults the tile must travel 100 + 25 = 125 degrees before it counts as
        // hidden.
        if (currentAngle >= targetAngle + targetAngle2) {  //if the prompt has reached its end
            speechRotationObject.transform.Rotate(0,0, (float)(targetAngle - currentAngle));  //set the position of the prompt to the target so it doesnt show misaligned with its window
            rotationSpeed = minRotationSpeed;
            currentAngle = 0;
            hidePrompt = false;
            //destroy all prompt tiles
            GameObject parent = speechRotationObject;
            // Old tiles are removed before the next one is parented, so only one tile hangs on the
            // pivot.
            foreach (Transform child in parent.transform) {
                Destroy(child.gameObject);
            }
            //if there are still more prompts to display
            if (numAdvances < targets.Length) {
                nextPrompt = false;
                displayNextTextPrompt(targets[numAdvances]);
                numAdvances ++;

                stopRotation = false; //so the targets it displays will be able to rotate
                hidePrompt = false; //bc it just reset it
            } else { //if you are done with the conversation
                // Setting hasHeldConversation stops Update from doing anything again, even if Bob
                // comes back in range.
                hasHeldConversation = true;
                GameObject.Find("Bob").GetComponent<playerScript>().frozen = false;
                Camera.main.GetComponent<cameraScript>().frozen = false;
                Camera.main.GetComponent<cameraScript>().target = GameObject.Find("Bob").transform;
            }
        }

    }
}

public void advanceConversation () {
    // nextPrompt is true only after an up swing has settled. This stops one button press from
    // being counted over several frames.
    if (numAdvances <= targets.Length && nextPrompt) {
        // The first target is shown without a button press. Later targets wait for InteractOne.
        if (Input.GetButtonDown("InteractOne") || numAdvances == 0) {

            // A press on a later prompt only starts the down swing. The next target is shown once
            // the swing finishes.
            if (numAdvances != 0)
                hidePrompt = true;
            else if (numAdvances < targets.Length) {
                displayNextTextPrompt(targets[numAdvances]);
                numAdvances ++;
            }
            stopRotation = false; //so the targets it displays will be able to rotate
            nextPrompt = false; //so the player can't advance the prompt until it rotates back to its hidden state, and so it won't advance the prompt over and over, once again until it has rotated back
            // Only with no targets at all is hidePrompt set at once, so the next frame swings down
            // and ends the talk; a last target still settles and waits for its press.
            if (targets.Length == 0) {
                hidePrompt = true;
                stopRotation = false; //so the targets it targetDisplays will be able to rotate
                nextPrompt = false; //so the player can't advance the prompt until it rotates back to its hidden state, and so it won't advance the prompt over and over, once again until it has rotated back
            }
        }
    }
}

public void displayNextTextPrompt (Transform toDisplay) {

    //display
    Transform temp = (Transform)Instantiate(toDisplay, gameObject.transform.position, gameObject.transform.rotation);
    // This orientation fits tiles authored in their own axes so they face the camera from this
    // character.
    temp.transform.Rotate(180, -90, -90); //rotate it to face the camera
    // The tile's offsets are derived from this character's BoxCollider, so a BoxCollider is
    // required on this object.
    temp.transform.position -= gameObject.transform.right * (gameObject.transform.GetComponent<BoxCollider>().bounds.size.z * 4); //the parent is set to the speechRotationObject, which is already at the position of the deinol window, but we will move it forwards so that it can rotate around the axis of where it's parents was originally located
    //--///-FORWARD 1-///-----////
    temp.transform.position += gameObject.transform.forward * (gameObject.transform.GetComponent<BoxCollider>().bounds.size.x * 0.8f); 

    //--///-UP 1-///-----////
    temp.transform.position += gameObject.transform.up * (gameObject.transform.GetComponent<BoxCollider>().bounds.size.y / 3.5f);


    //-----------///-TEXT POP UP 1-///-----------/

    speechRotationObject.transform.position = temp.transform.position; //position the object
    // The pivot takes the tile's pose and is then shifted by half the tile's collider. This way
    // the tile swings about its corner rather than its center.
    speechRotationObject.transform.rotation = temp.transform.rotation; //rotate it to face the camera

    //-----------///-TEXT POP UP 2-///-----------/

    
    //--///-RIGHT 2-///-----////
    speechRotationObject.transform.position += gameObject.transform.right * (temp.GetComponent<BoxCollider>().bounds.size.z / 2);
    //--///-UP 2-///-----////
    speechRotationObject.transform.position += gameObject.transform.up * (temp.GetComponent<BoxCollider>().bounds.size.y / 2);


    // The parent is assigned only after all offsets are applied. Unity keeps the world pose when
    // the parent is set, so the tile stays where it was placed.
    temp.transform.parent = speechRotationObject.transform; //set the child to the new parent
}
}
