/*
 * Gives each wake a short life and makes it react to what it touches. Update destroys the wake
 * once life_timer passes life_window. When a wake hits a Boulder, the boulder is destroyed and
 * replaced by fourteen copies of piece around its position. When it hits Blow_Up_Wall, the wall is
 * destroyed and three explosions spawn at the first contact point. Invisible12 is also removed,
 * and three flags are set on the SlugArmBehaviour of the beast's right hand. Hitting
 * beast_backboard, right_hand, left_hand or beast_head sets just those three flags.
 */
using System;
using UnityEngine;

[Serializable]
public class BombWakeBehaviour : MonoBehaviour
{
    /// <summary>
    /// Counts up from 0. With the default life_window of 1, a wake lasts about one second.
    /// </summary>
    public float life_timer;
    
    public float life_window;
    
    public float scale_amount;
    
    public float scale_timer;
    
    public float scale_window;
    
    public Transform piece;
    
    public Transform pixel_explosion_handler;
    
    public Transform from_box;
    
    public BombWakeBehaviour ()
    {
        life_window = (float)1;
        scale_amount = (float)1;
        scale_window = (float)0.5;
    }
    
    public virtual void Update ()
    {
        life_timer += Time.deltaTime;
        if ((life_timer >= life_window))
        {
            Destroy(transform.gameObject);
        }
    }
    
    public virtual void OnCollisionEnter (Collision collision)
    {
        // Matches by exact GameObject name. A copy named by Instantiate, such as one ending in
        // "(Clone)", does not match.
        if ((collision.gameObject.name == "Boulder"))
        {
            // Destroy waits until the end of the frame, so the boulder's position and rotation are
            // still readable for the spawns below.
            Destroy(collision.gameObject);
            int i = 0;
            i = 0;
            // Two pieces go at the boulder's center, then two at each of six points 0.2 units away
            // along plus and minus x, z and y, for 14 in all. Every piece takes the boulder's
            // rotation.
            for (; (i < 2); i++)
            {
                Instantiate(piece,
                            collision.gameObject.transform.position,
                            collision.gameObject.transform.rotation);
            }
            // Each loop has an empty initializer, so i must be reset before it.
            i = 0;
            for (; (i < 2); i++)
            {
                Instantiate(piece,
                            (collision.transform.position 
                            + new Vector3((float)0.2, (float)0, (float)0)),
                            collision.transform.rotation);
            }
            i = 0;
            for (; (i < 2); i++)
            {
                Instantiate(piece,
                            (collision.gameObject.transform.position 
                            + new Vector3((float)0, (float)0, (float)0.2)),
                            collision.gameObject.transform.rotation);
            }
            i = 0;
            for (; (i < 2); i++)
            {
                Instantiate(piece,
                            (collision.gameObject.transform.position 
                            + new Vector3((float)0, (float)0.2, (float)0)),
                            collision.gameObject.transform.rotation);
            }
            i = 0;
            for (; (i < 2); i++)
            {
                Instantiate(piece,
                            (collision.gameObject.transform.position 
                            + new Vector3((float)-0.2, (float)0, (float)0)),
                            collision.gameObject.transform.rotation);
            }
            i = 0;
            for (; (i < 2); i++)
            {
                Instantiate(piece,
                            (collision.gameObject.transform.position 
                            + new Vector3((float)0, (float)0, (float)-0.2)),
                            collision.gameObject.transform.rotation);
            }
            i = 0;
            for (; (i < 2); i++)
            {
                Instantiate(piece,
                            (collision.gameObject.transform.position 
                            + new Vector3((float)0, (float)-0.2, (float)0)),
                            collision.gameObject.transform.rotation);
            }
        }
        else
        {
            if ((collision.gameObject.name == "Blow_Up_Wall"))
            {
                Vector3 wallP = GameObject.Find("Blow_Up_Wall").transform.position;
                // The wall's rotation is looked up by name and orients each of the three
                // explosions.
                Quaternion wallR = GameObject.Find("Blow_Up_Wall").transform.rotation;
                Destroy(collision.gameObject);
                // All three explosions spawn at the same point, the first contact, so the
                // collision must report at least one contact.
                Instantiate(pixel_explosion_handler,
                            collision.contacts[0].point,
                            wallR);
                Instantiate(pixel_explosion_handler,
                            collision.contacts[0].point,
                            wallR);
                Instantiate(pixel_explosion_handler,
                            collision.contacts[0].point,
                            wallR);
                // These lookups expect Invisible12 and a beast with a right_hand child to exist in
                // the scene. GameObject.Find returns null when they are missing.
                Destroy(GameObject.Find("Invisible12").transform.gameObject);
                ((SlugArmBehaviour)((Component)GameObject.Find("beast").transform.Find("right_hand").transform).GetComponent("SlugArmBehaviour")).slide_down = true;
                ((SlugArmBehaviour)((Component)GameObject.Find("beast").transform.Find("right_hand").transform).GetComponent("SlugArmBehaviour")).slide_teeth_down = true;
                ((SlugArmBehaviour)((Component)GameObject.Find("beast").transform.Find("right_hand").transform).GetComponent("SlugArmBehaviour")).slide_teeth_up = true;
            }
            else
            {
                // Hitting any of these parts of the beast sets the same three arm flags as the
                // wall does, but destroys nothing.
                if (((collision.gameObject.name == "beast_backboard" 
                    || (collision.gameObject.name == "right_hand" 
                    || (collision.gameObject.name == "left_hand" 
                    || collision.gameObject.name == "beast_head")))))
                {
                    ((SlugArmBehaviour)((Component)GameObject.Find("beast").transform.Find("right_hand").transform).GetComponent("SlugArmBehaviour")).slide_down = true;
                    ((SlugArmBehaviour)((Component)GameObject.Find("beast").transform.Find("right_hand").transform).GetComponent("SlugArmBehaviour")).slide_teeth_down = true;
                    ((SlugArmBehaviour)((Component)GameObject.Find("beast").transform.Find("right_hand").transform).GetComponent("SlugArmBehaviour")).slide_teeth_up = true;
                }
            }
        }
    }
}
