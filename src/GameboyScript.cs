/*
 * Runs a small character game that takes over input while accept_input is set and hands control
 * back to the object named Bob otherwise. Update walks a chain of modes: a title screen left with
 * Jump, free movement with sword spins, an ending screen reached by touching the princess, and a
 * looping ending animation. Each mode is shown by moving the Gameboy Camera to a fixed z. Pressing
 * InteractOne after the running delay unfreezes Bob and points the Main Camera back at him. While
 * input is off, Bob can bring a sword_item close to arm the character, and triggers and collisions
 * handle room changes, respawns and falls.
 */
using UnityEngine;

[System.Serializable]
public class GameboyScript : MonoBehaviour
{
    /// <summary>
    /// Set while this game owns input. It is cleared on every hand-back to Bob and by the fall
    /// plane, and set again at the respawn plane only while Bob is frozen.
    /// </summary>
    public bool accept_input;
    public float pickup_distance = 1.5f;
    /// <summary>
    /// is_running starts false and turns true after running_window seconds of accepted input.
    /// InteractOne exits and sword swings wait for it, so a held InteractOne cannot hand control
    /// straight back.
    /// </summary>
    public bool is_running;
    public float running_timer;
    public float running_window = 1.0f;
    public bool on_start = true;
    public bool falling = false;
    public Transform respawn_point;
    public bool has_sword = false;
    public bool is_swinging;
    public float swing_timer;
    public float swing_window = 2.0f;
    public bool swing_once;
    public Transform swordtrail;
    /// <summary>
    /// Becomes 0 after positive horizontal input and 1 after negative input. It picks the mirrored
    /// scale, the side the sword trail spawns on, and the spin direction.
    /// </summary>
    public int facing;
    public Transform explosion_handler;
    public bool ending_achieved;
    public bool on_ending;
    public bool on_animation_ending;
    /// <summary>
    /// Cycles through 0, 1 and 2, one step per animation_window, to choose the ending camera z.
    /// </summary>
    public int animation_index;
    public float animation_timer;
    public float animation_window = 1.0f;
    public AudioClip attack;
    public AudioClip room_change;
    public AudioClip death;
    public AudioClip win;
    public AudioClip fall;

    /// <summary>
    /// Only the z of the camera changes. Its x and y are kept, so the z value alone selects which
    /// screen is shown.
    /// </summary>
    private void SetCameraZ(float z)
    {
        Vector3 camera_pos = GameObject.Find("Gameboy Camera").transform.position;
        camera_pos.z = z;
        GameObject.Find("Gameboy Camera").transform.position = camera_pos;
    }

    public void Update()
    {
		/* Rescaling gameboy when falling through the void */
		if (falling)
		{
			// The magnitude of the scale shrinks by 0.01 per frame on each axis. When facing 1, x
			// is negative, so subtracting -0.01 moves it toward zero, for example from -0.6277 to
			// -0.6177.
			if (facing == 0)
				transform.localScale = transform.localScale - new Vector3(0.01f, 0.01f, 0.01f);
			else
  				transform.localScale = transform.localScale - new Vector3(-0.01f, 0.01f, 0.01f);
		}
		else
		{
			// Restores the normal size each frame while not falling. A negative x mirrors the
			// sprite to face left.
			if (facing == 0)
  				transform.localScale = 0.6276827f * new Vector3(1.0f, 1.0f, 1.0f);
			else
  				transform.localScale = 0.6276827f * new Vector3(-1.0f, 1.0f, 1.0f);
		}

 		/* Locks player from rolling */
        if (transform.rotation != Quaternion.identity && !transform.rigidbody.isKinematic && !is_swinging) transform.rotation = Quaternion.identity;

        if (accept_input)
        {
			if (transform.position.z <= -19.5f)
				if (transform.position.z >= -19.0f)
					transform.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 0.0f, 0.0f);

            // With the default window of 1, about one second of accepted input passes before
            // is_running turns true.
            if (!is_running)
            {
                running_timer += Time.deltaTime;
                if (running_timer >= running_window) is_running = true;
            }

            if (on_start)
            {
                // Jump leaves the title screen. It shows the hud, moves the camera to the first
                // level at z 32, and places the character at the level 1 spawn x and z.
                if (Input.GetButton("Jump"))
                {
                    on_start = false;
                    GameObject.Find("hud").transform.renderer.enabled = true;
   
					/* Moves gameboy to correct spawn location on level 1 */
                    SetCameraZ(32.0f);
                    Vector3 pos = transform.position;
                    pos.x = 1.572333f;
                    transform.position = pos;
                    pos = transform.position;
                    pos.z = 21.28577f;
                    transform.position = pos;
                }
              	else if (Input.GetButton("InteractOne") && is_running)
             	{
                    is_running = false;
                    running_timer = 0;
                    GameObject.Find("Bob").GetComponent<playerScript>().frozen = false;
                    accept_input = false;
                    GameObject.Find("Main Camera").transform.GetComponent<cameraScript>().target = GameObject.Find("Bob").transform;
                    GameObject.Find("Main Camera").transform.GetComponent<cameraScript>().frozen = false;
                }
            }
            else if (on_ending)
            {
                // on_ending is set by the princess collision, with the camera at 224. Either
                // button moves the camera to 256 and starts the animation loop.
                if (Input.GetButton("Jump") || Input.GetButton("InteractOne"))
                {
                    on_ending = false;
                    SetCameraZ(256.0f);
                    on_animation_ending = true;
                }
            }
            else if (on_animation_ending)
            {
                animation_timer += 1*Time.deltaTime;
                // Each window, animation_index advances and wraps after 2. Starting at 0, the
                // camera goes 288, 320, 256, 288, and so on, one second per frame with the default
                // window.
                if (animation_timer >= animation_window)
                {
                    ++animation_index;
                    if (animation_index > 2) animation_index = 0;
                    if (animation_index == 0)
                        SetCameraZ(256.0f);
                    else if (animation_index == 1)
                        SetCameraZ(288.0f);
                    else if (animation_index == 2)
                        SetCameraZ(320.0f);
                    animation_timer = 0;
                }

                // Handing back does not clear on_animation_ending, so the branch that runs without
                // input keeps cycling the camera.
                if (Input.GetButton("InteractOne"))
                {
                    is_running = false;
                    running_timer = 0;
                    GameObject.Find("Bob").GetComponent<playerScript>().frozen = false;
                    accept_input = false;
                    GameObject.Find("Main Camera").transform.GetComponent<cameraScript>().target = GameObject.Find("Bob").transform;
                    GameObject.Find("Main Camera").transform.GetComponent<cameraScript>().frozen = false;
                }
            }
            else {
                // Raw axis input is used with no smoothing. Zero input leaves facing unchanged.
                float horizontal = Input.GetAxisRaw("Horizontal");
                if (horizontal > 0)
                    facing = 0;
                else if (horizontal < 0)
                    facing = 1;

                Vector3 pos = transform.position;
                // Movement is per frame, not scaled by deltaTime. A full deflection moves 1/12,
                // about 0.083 units, along x, and the vertical axis moves z the same way.
                pos.x = transform.position.x + horizontal / 12.0f;
                transform.position = pos;
                pos = transform.position;
                pos.z = transform.position.z + Input.GetAxisRaw("Vertical") / 12.0f;
                transform.position = pos;

                // Movement works at once, but hand-back and swings wait for the running delay.
                if (is_running)
                {

                    if (Input.GetButton("InteractOne"))
                    {
                        is_running = false;
                        running_timer = 0;
                        GameObject.Find("Bob").GetComponent<playerScript>().frozen = false;
                        accept_input = false;
                        GameObject.Find("Main Camera").transform.GetComponent<cameraScript>().target = GameObject.Find("Bob").transform;
                        GameObject.Find("Main Camera").transform.GetComponent<cameraScript>().frozen = false;
						GameObject.Find("BeaverCut").transform.audio.volume = 0.6f;
                    }
                    else
                    {
						/* Sword attack and sword spin */
                        if (Input.GetButton("Jump") && has_sword && !is_swinging)
                        {
                            GameObject.Find("mainBody").transform.audio.PlayOneShot(attack);
                            is_swinging = true;
                            transform.Find("sword").transform.renderer.enabled = true;
                            if (facing == 0)
                            {
                                Transform t = (Transform)Instantiate(swordtrail, transform.Find("sword").transform.position + new Vector3(1, 0, 0), transform.Find("sword").transform.rotation);
                                t.name = "swordtrail";
                                t.parent = transform.Find("sword");
                            }
                            else
                            {
                                Transform t = (Transform)Instantiate(swordtrail, transform.Find("sword").transform.position + new Vector3(-1, 0, 0), transform.Find("sword").transform.rotation);
                                t.name = "swordtrail";
                                t.parent = transform.Find("sword");
                            }
                        }
                    
                        // The spin runs at 540 degrees per second. With the default 2-second
                        // window that is 1080 degrees, three full turns, clockwise or
                        // counter-clockwise depending on facing.
                        if (is_swinging)
                        {
                            if (facing == 0)
                                transform.RotateAround(transform.position, Vector3.up, 540 * Time.deltaTime);
                            else
                                transform.RotateAround(transform.position, -Vector3.up, 540 * Time.deltaTime);


                            /* Sword swing timer */
                            swing_timer += Time.deltaTime;
                            // Ends the swing by hiding the sword and destroying the trail found by
                            // name.
                            if (swing_timer >= swing_window)
                            {
                                is_swinging = false;
                                swing_timer = 0;
                                transform.Find("sword").transform.renderer.enabled = false;
                                Destroy(transform.Find("sword").transform.Find("swordtrail").gameObject);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Keeps the ending camera cycling after control has gone back to Bob.
            if (on_animation_ending)
            {
                animation_timer += 1*Time.deltaTime;
                if (animation_timer >= animation_window)
                {
                    ++animation_index;
                    if (animation_index > 2) animation_index = 0;
                    if (animation_index == 0)
                        SetCameraZ(256.0f);
                    else if (animation_index == 1)
                        SetCameraZ(288.0f);
                    else if (animation_index == 2)
                        SetCameraZ(320.0f);
                    animation_timer = 0;
                }
            }

			/* Getting Sword */
            GameObject player = GameObject.Find("Bob");

            // The handover runs only while no intro spin is pending. If Bob holds an item named
            // sword_item within pickup_distance, it is destroyed, Bob's hold is cleared, the sword
            // is granted and Room3_Hint2 is raised 3 units. Otherwise InteractOne starts Bob's
            // pickupItem coroutine on this character.
            if (Vector3.Distance(transform.position, player.transform.position) <= pickup_distance && swing_once == false)
            {
                if (player.GetComponent<playerScript>().heldItem && player.GetComponent<playerScript>().heldItem.transform.name.Equals("sword_item"))
                {
                    Object.Destroy(player.GetComponent<playerScript>().heldItem.transform.gameObject);
                    player.GetComponent<playerScript>().heldItem = null;
                    player.GetComponent<playerScript>().holdingItem = false;

                    has_sword = true;
                    swing_once = true;
					
					// Raising the wall up
                    GameObject room_sig = GameObject.Find("Room3_Hint2");
                    Vector3 room_pos = room_sig.transform.position;
                    room_pos.y = room_pos.y + 3;
                    room_sig.transform.position = room_pos;
                    // Returning here defers the intro spin to the next frame.
                    return;
                }
                else if (Input.GetButton("InteractOne"))
                    player.transform.GetComponent<playerScript>().StartCoroutine(player.transform.GetComponent<playerScript>().pickupItem(transform));
            }


            /* Sword spin intro ;D */

            if (swing_once && is_swinging == false)
            {
                is_swinging = true;
                transform.Find("sword").transform.renderer.enabled = true;
                if (facing == 0)
                {
                    Transform t = (Transform)Instantiate(swordtrail, transform.Find("sword").transform.position + new Vector3(1, 0, 0), transform.Find("sword").transform.rotation);
                    t.name = "swordtrail";
                    t.parent = transform.Find("sword");
                }
                else
                {
                    Transform t = (Transform)Instantiate(swordtrail, transform.Find("sword").transform.position + new Vector3(-1, 0, 0), transform.Find("sword").transform.rotation);
                    t.name = "swordtrail";
                    t.parent = transform.Find("sword");
                }
            }

            if (is_swinging)
            {
                transform.RotateAround(transform.position, Vector3.up, 540 * Time.deltaTime);
                swing_timer += Time.deltaTime;
                // Clearing swing_once ends the intro. Because the sword_item was destroyed, the
                // handover cannot fire again.
                if (swing_timer >= swing_window)
                {
                    swing_once = false;
                    is_swinging = false;
                    swing_timer = 0;
                    transform.Find("sword").transform.renderer.enabled = false;
                    Destroy(transform.Find("sword").transform.Find("swordtrail").gameObject);
                }
            }
        }
    }
    public void OnTriggerEnter(Collider trigger)
    {
        bool should_enter = true;
        // When Bob holds an item named Gameboy Character, switch triggers are ignored. The respawn
        // and fall planes still apply.
        if (GameObject.Find("Bob").GetComponent<playerScript>().heldItem && GameObject.Find("Bob").GetComponent<playerScript>().heldItem.transform.name.Equals("Gameboy Character"))
            should_enter = false;

        /* Level switching behaviours: camera moves to next_room_z and the spawner becomes the new respawn */
        if (trigger.gameObject.name.Equals("Switch"))
        {
            // All destination data is read from the trigger's SwitchBehaviour. The camera glides
            // to next_room_z and next_room, the character is moved to the spawner one axis at a
            // time, and the spawner becomes the respawn point.
            if (should_enter)
            {
                GameboyCamera gameboy_camera = GameObject.Find("Gameboy Camera").GetComponent<GameboyCamera>();
                gameboy_camera.target_room_z = trigger.gameObject.transform.GetComponent<SwitchBehaviour>().next_room_z;
                gameboy_camera.target_room = trigger.gameObject.transform.GetComponent<SwitchBehaviour>().next_room;
                gameboy_camera.moving = true;
                Vector3 pos = transform.position;
                pos.x = trigger.gameObject.transform.GetComponent<SwitchBehaviour>().spawner.transform.position.x;
                transform.position = pos;
                pos = transform.position;
                pos.y = trigger.gameObject.transform.GetComponent<SwitchBehaviour>().spawner.transform.position.y;
                transform.position = pos;
                pos = transform.position;
                pos.z = trigger.gameObject.transform.GetComponent<SwitchBehaviour>().spawner.transform.position.z;
                transform.position = pos;
                respawn_point = trigger.gameObject.transform.GetComponent<SwitchBehaviour>().spawner;
                GameObject.Find(("mainBody")).transform.audio.PlayOneShot(room_change);
            }
        }

		/* Respawn plane */
        if (trigger.gameObject.name.Equals("RespawnPlane"))
        {
            // Clearing falling lets the next Update restore full scale. Input returns only if Bob
            // is frozen, meaning the game still holds control.
            transform.position = respawn_point.transform.position;
            falling = false;
            if (GameObject.Find("Bob").GetComponent<playerScript>().frozen) accept_input = true;
        }


        /* Rescaling plane */
        if (trigger.gameObject.name.Equals("RescalePlane"))
        {
            // Starts the shrink and takes input away until the respawn plane is hit.
            falling = true;
            accept_input = false;
            GameObject.Find(("mainBody")).transform.audio.PlayOneShot(fall);
        }


    }

    public void OnCollisionEnter(Collision collision)
    {
		/* Enemies */
        if (collision.gameObject.name.Equals("Gameboy Enemy"))
        {
            // The explosion spawns at the spot of death, before the character is moved to
            // respawn_point.
            Instantiate(explosion_handler, transform.position, transform.rotation);
            transform.position = respawn_point.transform.position;
            GameObject.Find(("mainBody")).transform.audio.PlayOneShot(death);
        }
        else if (collision.gameObject.name.Equals("Gameboy Princess"))
        {
            // Flags the ending on BeaverConvo3, hides the hud and shows the ending screen at z
            // 224. Update then waits for a button to start the animation.
            GameObject.Find("BeaverCut").GetComponent<BeaverConvo3>().ending = true;
            ending_achieved = true;
            on_ending = true;
            SetCameraZ(224.0f);
            GameObject.Find("hud").transform.renderer.enabled = false;
        }
    }
}
