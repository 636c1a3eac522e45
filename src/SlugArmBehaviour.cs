/*
 * Slides the arm and two teeth planes by slide_factor world units per frame while their public
 * flags are set. Each flag clears once its stop height is passed: slide_min for the arm, y 14 for
 * teeth_plane going down, and y 11 for teeth_plane1 going up. Steps are not scaled by frame time.
 */
using UnityEngine;

public class SlugArmBehaviour : MonoBehaviour
{
	
	public bool slide_down;
	public float slide_factor = 0.1f;
	public float slide_min = 0.1f;
	
	public bool slide_teeth_down;
	public bool slide_teeth_up;

	public void Update()
	{
		if(slide_down)
		{
			float y_position = transform.position.y - slide_factor;
			Vector3 new_position = transform.position;
			new_position.y = y_position;
			transform.position = new_position;
			
			// The check comes after the move, so the arm can stop up to one step below slide_min.
			if(transform.position.y <= slide_min)
				slide_down = false;
		}
		
		if(slide_teeth_down)
		{
			// Both planes are looked up under the sibling "beast_head" on every access, so that
			// path must exist while a flag is set.
			float y_position = transform.parent.Find("beast_head").transform.Find("teeth_plane").transform.position.y - slide_factor;
			Vector3 new_position = transform.parent.Find("beast_head").transform.Find("teeth_plane").transform.position;
			new_position.y = y_position;
			transform.parent.Find("beast_head").transform.Find("teeth_plane").transform.position = new_position;
			
			// With slide_factor 0.1, a plane starting at y 15 stops after about ten frames.
			if(transform.parent.Find("beast_head").transform.Find("teeth_plane").transform.position.y <= 14)
				slide_teeth_down = false;
		}
		
		if(slide_teeth_up)
		{
			float y_position = transform.parent.Find("beast_head").transform.Find("teeth_plane1").transform.position.y + slide_factor;
			Vector3 new_position = transform.parent.Find("beast_head").transform.Find("teeth_plane1").transform.position;
			new_position.y = y_position;
			transform.parent.Find("beast_head").transform.Find("teeth_plane1").transform.position = new_position;
			
			if(transform.parent.Find("beast_head").transform.Find("teeth_plane1").transform.position.y >= 11)
				slide_teeth_up = false;
		}
		
	}
}
