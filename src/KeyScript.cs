/*
 * Holds one public key_activated flag, false by default, with no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class KeyScript : MonoBehaviour
{
	public bool key_activated  = false;
	
	public virtual void Main ()
	{
	}
}
