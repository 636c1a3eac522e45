using UnityEngine;

[System.Serializable]
public class MailboxScript : MonoBehaviour
{
	///This was the dummy script for the mailbox end level when the door had not been constructed yet.
	///'target' prepares for the mailbox's ending mesh to be put into this script.
	///'opening' keeps track of whether the mailbox has been activated or not.
	public Transform target ;
	public bool opening  = false;
	
	void  Update ()
	{
		//If the mailbox has been activated
		if (opening == true) {
			//Raise it by 0.05.
			float newPosY = target.position.y + 0.05f;
			Vector3 newPos = target.position;
			newPos.y = newPosY;
			target.position = newPos;
			//Once it hits the number, it's set to finish.
			if (target.position.y >= 111.5f) {
				print("hey");
				print(target.position.y);
				opening = false;
			}
		}
	}
	
	public virtual void Main ()
	{
	}
}
