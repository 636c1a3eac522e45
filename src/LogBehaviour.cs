/*
 * Relights a furnace: on touching an object named Furnace, it sets that light to 6 and destroys
 * itself.
 */
using UnityEngine;

[System.Serializable]
public class LogBehaviour : MonoBehaviour
{
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.Equals("Furnace"))
        {
            collision.gameObject.GetComponent<FurnaceBehaviour>().targetLight.GetComponent<Light>().intensity = 6;
            Destroy(transform.gameObject);
        }
    }
}
