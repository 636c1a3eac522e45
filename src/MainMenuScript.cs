/*
 * Draws a one-button "Menu" window in the top right corner. Pressing the button destroys the
 * object named Bob, loads the toLoad scene and then marks the game as started. From then on, the
 * Menu input toggles the window. windowRect is kept as object and cast back to Rect, because
 * GUILayout.Window returns the possibly moved rect each call.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MainMenuScript : MonoBehaviour
{
    private object windowRect;
    public bool display_menu = true;
    public bool game_started;
    public string toLoad = "Sandbox";
    
	public virtual void Awake()
	{
		// A 300 by 50 window whose right edge touches the screen's right edge.
		windowRect = new Rect ((Screen.width - 300), 0, 300, 50);
	}
	
    public virtual void OnGUI()
    {
		if(display_menu)
		windowRect = GUILayout.Window (0, (Rect) windowRect, MakeWindow, "Menu");
    }
    
    public virtual void MakeWindow(int id)
    {
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Start New Game"))
        {
            this.StartCoroutine(this.StartUpSingleplayer());
        }
        GUILayout.EndHorizontal();
    }
    
    public virtual void Update()
    {
        if (Input.GetButtonDown("Menu"))
        {
            // Before the game starts, the Menu input is ignored and the window stays shown.
            if (((bool) this.game_started))
            {
                this.display_menu = (! ((bool) this.display_menu));
            }
        }
    }
    
    public virtual IEnumerator StartUpSingleplayer()
    {
        Destroy(((Component) GameObject.Find("Bob").transform).gameObject);
        Application.LoadLevel(this.toLoad);
        // The flags change two yielded frames after LoadLevel; until then the Menu input still
        // cannot hide the window.
        yield return null;
        yield return null;
        this.display_menu = false;
        this.game_started = true;
    }
    
    public virtual void Main()
    {
        UnityEngine.Object.DontDestroyOnLoad(this);
    }
}
