/*
 * Destroys its object after a random lifetime: Awake picks 1 to 3 seconds, replacing the inspector
 * value, and Update counts toward it.
 */
using UnityEngine;

[System.Serializable]
public class PixelBehaviour : MonoBehaviour
{
    public float life_timer;
    public float life_window = 2f;
    
    public virtual void Awake()
    {
        life_window = Random.value * 2 + 1;
    }
    
    public virtual void Update()
    {
        life_timer += Time.deltaTime;
        if ( !( ( life_timer < life_window ) ) )
        {
            Destroy(transform.gameObject);
        }
    }
}
