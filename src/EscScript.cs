using UnityEngine;

[System.Serializable]
public class EscScript : MonoBehaviour
{
	///On awake, cursor is locked.
	///Plus minor easter egg! If the user presses escape, the game quits.
	///Another easter egg! If the user clicks, the cursor goes back to the game.
	
	
	void  Awake ()
	{
		Screen.lockCursor = true;
	}
	
	void  Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		// Clicking relocks a cursor that was freed, for example by leaving the window.
		if (Input.GetMouseButtonDown(0)) {
			Screen.lockCursor = true;
		}
	}
	
	public virtual void Main ()
	{
	}
}
