/*
 * A proximity button that the object Bob uses by holding InteractOne. Update checks Bob's distance
 * each frame, shows or hides prompts, and while the button is held in range starts act, which
 * plays a click and changes a component on targets[0] according to the affects_ flags. For a bomb
 * with show_transition, act points the main camera at the bomb and sets camera_moved. Update then
 * counts visible_timer, arms the bomb and clock hand near the end of visible_window, and at its
 * end returns the camera to Bob and moves the spawn point.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class ButtonScript : MonoBehaviour
{
    /// <summary>
    /// Several flags may be set at once; act applies each enabled effect to targets[0], so that
    /// entry must carry the matching component.
    /// </summary>
    public bool affects_light;
    public bool affects_key;
    public bool affects_salt;
    public bool affects_bomb;
    public Transform clock_hand;
    public Transform[] targets;
    public float use_distance = 1.5f;
    public bool hasBeenActivated;
    public bool no_prompts;
    public bool show_transition;
    public bool camera_moved;
    public float visible_timer;
    /// <summary>
    /// Seconds the camera stays on the bomb; arming begins at visible_window minus one second.
    /// </summary>
    public float visible_window = 1f;
    public AudioClip clickSound;
    public AudioClip wicker;
    public bool soundBool;
    
    public virtual void Update()
    {
        GameObject player = GameObject.Find("Bob");
        // act is started anew on every frame the button is held, not only on the first press.
        if ( Input.GetButton("InteractOne") )
        {
            if ( !no_prompts )
            {
                ((DisplayAttatchedPrompt)GameObject.Find("Prompt-BombClick").transform.GetComponent("DisplayAttatchedPrompt")).exitFunctionality();
            }
            // The range test is inclusive: a distance equal to use_distance still counts as in
            // range.
            if ( !( ( Vector3.Distance(transform.position, player.transform.position) > use_distance ) ) )
            {
                if ( !no_prompts )
                {
                    ((DisplayAttatchedPrompt)GameObject.Find("Prompt-Exit").transform.GetComponent("DisplayAttatchedPrompt")).trigger_on = true;
                }
                StartCoroutine_Auto(act());
            }
        }
        else
        {
            // hasBeenActivated is set here and never cleared, so the enter prompt is shown only
            // the first time Bob comes in range.
            if ( !( ( Vector3.Distance(transform.position, player.transform.position) > use_distance ) ) && !hasBeenActivated )
            {
                if ( !no_prompts )
                {
                    ((DisplayAttatchedPrompt)GameObject.Find("Prompt-BombClick").transform.GetComponent("DisplayAttatchedPrompt")).enterFunctionality();
                }
                hasBeenActivated = true;
            }
        }
        if ( camera_moved )
        {
            visible_timer += Time.deltaTime;
            // With visible_window 3, arming runs every frame from 2 s on and the camera returns at
            // 3 s; with the default of 1, it arms on the first frame.
            if ( !( ( visible_timer < (visible_window - 1f) ) ) )
            {
                // The wicker sound plays only when the bomb goes from inactive to active, not on
                // every frame of the window.
                if ( !((BombScript)targets[0].GetComponent(typeof(BombScript))).bomb_active )
                {
                    GameObject.Find("Main Camera").audio.PlayOneShot(wicker, 0.5f);
                }
                ((BombScript)targets[0].GetComponent(typeof(BombScript))).bomb_active = true;
                ((RotateClockHand)clock_hand.GetComponent("RotateClockHand")).activated = true;
            }
            if ( !( ( visible_timer < visible_window ) ) )
            {
                camera_moved = false;
                GameObject.Find("Main Camera").transform.position = GameObject.Find("Bob").transform.position;
                ((cameraScript)GameObject.Find("Main Camera").transform.GetComponent("cameraScript")).target = GameObject.Find("Bob").transform;
                visible_timer = 0;
                show_transition = false;
                ((Transform)transform.parent.Find("Spawn_Point")).transform.position = ((Transform)transform.parent.Find("Next_Position")).transform.position;
                if ( GameObject.Find("Note Box") )
                {
                    ((AudioSource)GameObject.Find("Note Box").GetComponent("AudioSource")).enabled = true;
                }
            }
        }
    }
    
    public virtual IEnumerator act()
    {
        // soundBool allows one click per pending one-second wait, so holding the button replays it
        // about once a second.
        if ( !soundBool )
        {
            GameObject.Find("Main Camera").audio.PlayOneShot(clickSound);
            soundBool = true;
        }
        if ( affects_light )
        {
            ((Light)targets[0].GetComponent(typeof(Light))).intensity = 8f;
        }
        if ( affects_key )
        {
            ((KeyScript)targets[0].GetComponent(typeof(KeyScript))).key_activated = true;
        }
        if ( affects_salt )
        {
            ((SaltScript)targets[0].GetComponent(typeof(SaltScript))).enabled = true;
        }
        if ( affects_bomb )
        {
            if ( show_transition )
            {
                GameObject.Find("Main Camera").transform.position = targets[0].transform.parent.position;
                ((cameraScript)GameObject.Find("Main Camera").transform.GetComponent("cameraScript")).target = ((Transform)targets[0].transform.parent.Find("CameraTarget")).transform;
                camera_moved = true;
                GameObject.Find("Spawn_Point").transform.position = GameObject.Find("Next_Position").transform.position;
                if ( GameObject.Find("Note Box") )
                {
                    ((AudioSource)GameObject.Find("Note Box").GetComponent("AudioSource")).enabled = false;
                }
                // Returns before the wait, so soundBool is not reset on this path.
                yield break;
            }
            else
            {
                if ( !((BombScript)targets[0].GetComponent(typeof(BombScript))).bomb_active )
                {
                    ((BombScript)targets[0].GetComponent(typeof(BombScript))).bomb_active = true;
                    GameObject.Find("Main Camera").audio.PlayOneShot(wicker, 0.5f);
                    ((RotateClockHand)clock_hand.GetComponent("RotateClockHand")).activated = true;
                }
            }
        }
        yield return new WaitForSeconds(1);
        soundBool = false;
    }
}
