/*
 * Spawns a burst of 16 copies of pixel on Awake: four at the centre and two at each of six points
 * 0.2 units along plus and minus x, y and z. It then removes itself on its first Update, so it
 * acts as a one-shot spawner.
 */
using UnityEngine;

[System.Serializable]
public class PixelExplosionBehaviour : MonoBehaviour
{
    public Transform pixel;
    
    public virtual void Awake()
    {
        int i = 0;
        for ( i = 0; i < 4; i++ )
        {
            Instantiate(pixel, transform.position, transform.rotation);
        }
        for ( i = 0; i < 2; i++ )
        {
            Instantiate(pixel, transform.position + new Vector3(0.2f, 0, 0), transform.rotation);
        }
        for ( i = 0; i < 2; i++ )
        {
            Instantiate(pixel, transform.position + new Vector3(0, 0, 0.2f), transform.rotation);
        }
        for ( i = 0; i < 2; i++ )
        {
            Instantiate(pixel, transform.position + new Vector3(0, 0.2f, 0), transform.rotation);
        }
        for ( i = 0; i < 2; i++ )
        {
            Instantiate(pixel, transform.position + new Vector3(-0.2f, 0, 0), transform.rotation);
        }
        for ( i = 0; i < 2; i++ )
        {
            Instantiate(pixel, transform.position + new Vector3(0, 0, -0.2f), transform.rotation);
        }
        for ( i = 0; i < 2; i++ )
        {
            Instantiate(pixel, transform.position + new Vector3(0, -0.2f, 0), transform.rotation);
        }
    }
    
    public virtual void Update()
    {
        // Awake has already done every spawn, so removing the spawner on its first frame leaves
        // the pixels in place.
        Destroy(transform.gameObject);
    }
}
