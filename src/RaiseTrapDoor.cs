using UnityEngine;

[System.Serializable]
public class RaiseTrapDoor : MonoBehaviour
{
	///This class raises the beaver's trapdoor open once the beaver has been beaten.
	///It rotates a joint the trapdoor is attached to until the door is open.
	public bool raising  = false;
	
	void  Awake ()
	{
		// Parenting the door to this hinge on wake makes it turn with the hinge.
		GameObject.Find("trapDoor").transform.parent = transform;
	}
	
	void  Update ()
	{
		if (raising == true) {
			transform.Rotate(transform.right * -0.1f);
			// rotation.x is the quaternion x component, not degrees; -0.5 is about 60 degrees
			// around x.
			if (transform.rotation.x <= -0.5f) {
				raising = false;
			}
		}
	}
	
	public virtual void Main ()
	{
	}
}
