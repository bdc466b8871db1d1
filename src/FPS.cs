/*
 * Each frame records the instantaneous frame rate and averages the kept samples, and OnGUI draws
 * both values near the bottom left of the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPS : MonoBehaviour {

	private float	_fpsR;
	private float	_fpsA;
	
	List<float>		_fpsList = new List<float>();
	
	// Update is called once per frame
	void Update () {

		// For example, a 0.02 s frame gives 50.
		_fpsR = 1.0F / Time.deltaTime;
		
		_fpsList.Add( _fpsR );
		
		_fpsA = 0;
		foreach (float fps in _fpsList)
		{
			_fpsA += fps;
		}
		
		_fpsA = _fpsA / _fpsList.Count;
		
		// The average is taken before trimming, so up to 3601 samples count; after trimming the
		// list holds at most 3600.
		if ( _fpsList.Count > 3600 )
		{
			_fpsList.RemoveAt(0);
		}
		
	}
	
	
	/// <summary>
	/// Raises the GUI event.
	/// </summary>
	void	OnGUI() {
		
		GUIStyle myStyle = GUI.skin.GetStyle("label");
		// This changes the skin's shared label style, so later labels drawn with it are also left
		// aligned.
		myStyle.alignment = TextAnchor.MiddleLeft;
		
		GUI.color = new Color(1,1,1,1);
		
		GUI.Label( new Rect( 10, Screen.height - 50, 400, 20), "REAL FPS: " + ((int)_fpsR).ToString() );
		GUI.Label( new Rect( 10, Screen.height - 30, 400, 20), "AVRG FPS: " + ((int)_fpsA).ToString() );

	}
}
