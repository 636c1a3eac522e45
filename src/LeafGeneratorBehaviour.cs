/*
 * Plays a particle burst: it stops emitting at life_window seconds and destroys its object at
 * death_time.
 */
using UnityEngine;

[System.Serializable]
public class LeafGeneratorBehaviour : MonoBehaviour
{
    public float life_timer;
    public float life_window = 1.0f;
    public float death_time = 6.0f;
    public void Update()
    {
        life_timer += Time.deltaTime;
        if (life_timer >= life_window) transform.GetComponent<ParticleEmitter>().emit = false; // stop emitting particles
        // With the defaults, emission ends at 1 second and the object is removed at 6.
        if (life_timer >= death_time) Destroy(transform.gameObject);
    }
}
