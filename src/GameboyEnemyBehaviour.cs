/*
 * Drives an enemy that patrols along x, turns around when blocked, and dies after being hit.
 * OnTriggerStay marks it when an object named hit_box touches it while Gameboy Character is
 * swinging. Update waits until that swing ends, then plays the death clip, destroys the enemy and
 * spawns four explosion_handler copies at its position.
 */
using UnityEngine;

[System.Serializable]
public class GameboyEnemyBehaviour : MonoBehaviour
{
    public Vector3 initial_position;
    public bool marked;
    public Transform explosion_handler;
    public int facing = 0;
    public bool can_move;
    public float movement_speed = 0.01f;
    public float last_x;
    public AudioClip death;
    
    public virtual void Awake()
    {
        // Captured once so the enemy can be held in place while can_move is false.
        initial_position = transform.position;
    }
    
    public virtual void Update()
    {
        if ( !can_move )
        {
            transform.position = initial_position;
        }
        // Rotation is reset every frame, so collisions cannot tip the enemy over.
        transform.rotation = Quaternion.identity;
        if ( marked && !((GameboyScript)GameObject.Find("Gameboy Character").GetComponent("GameboyScript")).is_swinging )
        {
            ((Transform)GameObject.Find("mainBody").transform).audio.PlayOneShot(death);
            // Destroy takes effect at the end of the frame, so the Instantiate calls below can
            // still read this transform.
            Destroy(transform.gameObject);
            Instantiate(explosion_handler, transform.position, transform.rotation);
            Instantiate(explosion_handler, transform.position, transform.rotation);
            Instantiate(explosion_handler, transform.position, transform.rotation);
            Instantiate(explosion_handler, transform.position, transform.rotation);
        }
        if ( can_move )
        {
            Vector3 position;
            Vector3 scale;
            if ( facing == 0 )
            {
                position = transform.position;
                position.x = transform.position.x + movement_speed;
                transform.position = position;
                // Moving less than half a step in x since the last frame counts as blocked, which
                // holds only when a collision held the enemy back.
                if ( Mathf.Abs(transform.position.x - last_x) < movement_speed / 2 )
                {
                    // Example: with movement_speed 0.01 the limit is 0.005, so a frame that
                    // advanced only 0.003 turns the enemy around.
                    facing = 1;
                    // Negating localScale.x mirrors the model so it faces the new direction.
                    scale = transform.localScale;
                    scale.x = -transform.localScale.x;
                    transform.localScale = scale;
                }
                // Stored after the move so the next frame measures only its own progress.
                last_x = transform.position.x;
            }
            else
            {
                position = transform.position;
                position.x = transform.position.x - movement_speed;
                transform.position = position;
                if ( Mathf.Abs(transform.position.x - last_x) < movement_speed / 2 )
                {
                    facing = 0;
                    scale = transform.localScale;
                    scale.x = -transform.localScale.x;
                    transform.localScale = scale;
                }
                last_x = transform.position.x;
            }
        }
    }
    
    public virtual void OnTriggerStay( Collider trigger )
    {
        if ( ((GameboyScript)GameObject.Find("Gameboy Character").GetComponent("GameboyScript")).is_swinging && trigger.gameObject.name == "hit_box" )
        {
            marked = true;
        }
    }
}
