using UnityEngine;

[System.Serializable]
public class RaiseSword : MonoBehaviour
{
	///This class raises the beaver's sword up off the ground when the box interaction is triggered.
	///Once it's done raising, it lets the player know the box is active.
	public bool raising  = false;
	public float _raise_speed  = 0.1f;
	public float _raise_timer  = 0.0f;
	public float _raise_window  = 2.0f;
	public bool _actual  = false;
	
	void  Awake ()
	{
		((MeshRenderer)GameObject.Find("BigAssSword").GetComponent("MeshRenderer")).enabled = true;
	}
	
	void  Update ()
	{
		//If the player has activated the sword, then things happen.
		if (raising == true) {
			//The sword's raised by the 'raise_speed'
			float newPosY = GameObject.Find("BigAssSword").transform.position.y + _raise_speed * Time.deltaTime;
			Vector3 newPos = GameObject.Find("BigAssSword").transform.position;
			newPos.y = newPosY;
			GameObject.Find("BigAssSword").transform.position = newPos;
			//The timer increments
			_raise_timer += Time.deltaTime;
			//Once the timer hits the threshhold 'raise_window', the sword is set to stop lifting and the box gets some sort of state to show it's active.
			if (_raise_timer >= _raise_window) {
				raising = false;
				// Only an instance with _actual set marks the Sword Box active when it finishes.
				if (_actual == true) {
					((BoxProperties)GameObject.Find("Sword Box").GetComponent("BoxProperties")).sword_active = true;
				}
			}
		}
	}
	
	public virtual void Main ()
	{
	}
}
