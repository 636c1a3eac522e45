using UnityEngine;

[System.Serializable]
public class BeastConvo : MonoBehaviour {

//variables
    public Transform[] targets;

    public int numAdvances = 0;
    public bool nextPrompt = true;

    public bool hasHeldConversation = false;
    public GameObject speechRotationObject;
    public double targetAngle = 100;
    public double targetAngle2 = 35;
    public double currentAngle = 0;

    public double rotationSpeed = 0.1;
    public double minRotationSpeed = 0.1;
    public double rotationIncrease = 0.5; //constant value by which rotation speed will increase each frame until it is past target angle
    public double maxRotationSpeed = 5;
    public bool stopRotation = false;

    public bool hidePrompt;

    public int toBounce = 3; //how many times the cube needs to change direction after reaching its target
    public int numBounces = 0;
    public double downOffset = 5; //how many degrees past minRotationSpeed the conversation will be moved by after it is moved up

    public bool frozen;

    public bool alwaysUp;

    public bool canStart;
    public bool started = false;

    public float camHeight = 27.5f;
    public float camDistance = 36.5f;


//functions
    public void startConversation () {

        // The pivot is created anew on each start under a fixed name, and movePromptDown later
        // destroys it.
        speechRotationObject = new GameObject("speechRotationObject_beast");

        if (gameObject.transform.GetComponent<CharPop>() == null) {
            alwaysUp = true;
        }

        // Update does nothing until canStart is set here, and movePromptDown clears it again.
        canStart = true;

        started = true;

        numAdvances = 0;

        // Clearing frozen lets the next frame lock Bob and the camera again for this run.
        frozen = false;

    }

    public void Update () {
        if (canStart) {
            dailies();
        }
    }

    public void dailies () {

        bool shouldStart = false;

        // Unlike the bear, a rising CharPop (isIncreasing) is enough to lock Bob and the camera.
        // The prompt itself still waits for state "up".
        if (alwaysUp)
            shouldStart = true;
        else if (gameObject.transform.GetComponent<CharPop>().state == "up" || gameObject.transform.GetComponent<CharPop>().isIncreasing) {
            shouldStart = true;
        }

        if (!hasHeldConversation) {

            if (shouldStart) {


                if (!frozen) {
                    cameraScript cameraScript = Camera.main.GetComponent<cameraScript>();

                    GameObject Bob = GameObject.Find("Bob");

                    frozen = true;

                    Bob.GetComponent<playerScript>().frozen = true;

                    cameraScript.frozen = true;
                    cameraScript.target = gameObject.transform.Find("CameraTarget").transform;
                // The camera pulls far back here, with defaults of 27.5 high and 36.5 away.
                cameraScript.targetHeight = camHeight;
                cameraScript.targetDistance = camDistance;

                }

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
            // The up swing follows the same bounce rules as the bear. With toBounce 3 it passes
            // targetAngle four times before settling.
            speechRotationObject.transform.Rotate(0,0, (float)(-rotationSpeed));
            currentAngle += rotationSpeed;

            if (rotationSpeed < maxRotationSpeed) {
                rotationSpeed += rotationIncrease;
            }

            if (currentAngle >= targetAngle && numBounces >= toBounce) {  //if the prompt has reached its end and the cube has finished its toBounce number
                speechRotationObject.transform.Rotate(0,0, (float)(currentAngle - targetAngle));  //set the position of the prompt to the target so it doesnt show misaligned with its window
                stopRotation = true;
                nextPrompt = true;
                // With the defaults this gives 0.1 - 5 = -4.9, so the down swing starts by lifting
                // further for several frames.
                rotationSpeed = minRotationSpeed - downOffset; //set the rotation speed to the specified default plus the offset, so that the next rotation happens faster
                currentAngle = 0; //reset the current angle back to 0
                numBounces = 0;//reset bounces to 0
            } else { //otherwise, bounce the prompt
                if (currentAngle >= targetAngle && numBounces < toBounce) {
                    numBounces ++; //update number of bounces

                    // Each bounce reverses the direction and divides the speed by the bounce
                    // count, so the later bounces shrink.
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
            // Negative speed left over from the up swing is not counted toward the down angle.
            if (rotationSpeed > 0) { //stop increasing current angle when rotation has reached its maximum (it will constantly move down) until the cube is destroyed
                currentAngle += rotationSpeed;
            }

            if (rotationSpeed < maxRotationSpeed) {
                rotationSpeed += rotationIncrease;
            }

            // With the defaults the tile must travel 100 + 35 = 135 degrees before it counts as
            // hidden.
            if (currentAngle >= targetAngle + targetAngle2) {  //if the prompt has reached its end
                speechRotationObject.transform.Rotate(0,0, (float)(targetAngle - currentAngle));  //set the position of the prompt to the target so it doesnt show misaligned with its window
                rotationSpeed = minRotationSpeed;
                currentAngle = 0;
                hidePrompt = false;
                //destroy all prompt tiles
                GameObject parent = speechRotationObject;
                // The whole pivot is destroyed, tiles included, so the next target and the next run
                // each get a new one.
                Destroy(parent);
                //if there are still more prompts to display
                if (numAdvances < targets.Length) {
                   nextPrompt = false;
                    speechRotationObject = new GameObject("speechRotationObject_beast");
                    displayNextTextPrompt(targets[numAdvances]);
                    numAdvances ++;

                    stopRotation = false; //so the targets it displays will be able to rotate
                    hidePrompt = false; //bc it just reset it                
                } else { //if you are done with the conversation
                    // Clearing canStart and started stops Update until startConversation is called
                    // again. hasHeldConversation is not set, so the talk can repeat.
                    canStart = false;
                    started = false;
                    GameObject.Find("Bob").GetComponent<playerScript>().frozen = false;
                    Camera.main.GetComponent<cameraScript>().frozen = false;
                    Camera.main.GetComponent<cameraScript>().target = GameObject.Find("Bob").transform;
                }
            }
        }
    }

    public void advanceConversation () {
        if (numAdvances <= targets.Length && nextPrompt) {
            // The first target appears without a press. After that, each press only starts the
            // down swing.
            if (Input.GetButtonDown("InteractOne") || numAdvances == 0) {

                if (numAdvances != 0)
                    hidePrompt = true;
                else if (numAdvances < targets.Length) {
                    displayNextTextPrompt(targets[numAdvances]);
                    numAdvances ++;
                }

                stopRotation = false; //so the targets it displays will be able to rotate
                nextPrompt = false; //so the player can't advance the prompt until it rotates back to its hidden state, and so it won't advance the prompt over and over, once again until it has rotated back
                // With an empty array, hidePrompt is set immediately and the next frame swings the
                // tile down; a single target still settles and waits for its press.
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
        // This character uses a different orientation and offsets from the bear, fitted to its own
        // collider and tile layout.
        temp.transform.Rotate(180, -180, -90); //rotate it to face the camera
        temp.transform.position -= gameObject.transform.right * (gameObject.transform.GetComponent<BoxCollider>().bounds.size.z * 1.5f); //the parent is set to the speechRotationObject, which is already at the position of the deinol window, but we will move it forwards so that it can rotate around the axis of where it's parents was originally located
        //--///-FORWARD 1-///-----////
        temp.transform.position += gameObject.transform.forward * (gameObject.transform.GetComponent<BoxCollider>().bounds.size.x / 10); 

        //--///-UP 1-///-----////
        temp.transform.position -= gameObject.transform.up * (gameObject.transform.GetComponent<BoxCollider>().bounds.size.y / 5);


        //-----------///-TEXT POP UP 1-///-----------/

        speechRotationObject.transform.position = temp.transform.position; //position the object
        // The pivot copies the tile's pose and moves by half of the tile's collider, so the tile
        // swings about its corner.
        speechRotationObject.transform.rotation = temp.transform.rotation; //rotate it to face the camera

        //-----------///-TEXT POP UP 2-///-----------/

        
        //--///-RIGHT 2-///-----////
        speechRotationObject.transform.position += gameObject.transform.right * (temp.GetComponent<BoxCollider>().bounds.size.z / 2);
        //--///-UP 2-///-----////
        speechRotationObject.transform.position += gameObject.transform.up * (temp.GetComponent<BoxCollider>().bounds.size.y / 2);


        // The parent is assigned last, so the tile keeps the world position set above.
        temp.transform.parent = speechRotationObject.transform; //set the child to the new parent
    }


}
