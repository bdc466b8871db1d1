/*
 * Draws a small "shot" button that saves a screenshot named after the current local time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ScreenCaptureTest : MonoBehaviour {
	public List<Animation> animationList;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		checkSpecialKey();
	}

	void OnGUI(){
		if (GUI.Button (new Rect(0, 0, 10, 10), "shot")) {
			// Builds a 14-digit, zero-padded year-month-day-hour-minute-second stamp, so file
			// names sort by time.
			string _currentTime = DateTime.Now.Year.ToString("D4") + 
								  DateTime.Now.Month.ToString("D2") +
								  DateTime.Now.Day.ToString("D2") +
								  DateTime.Now.Hour.ToString("D2") +
								  DateTime.Now.Minute.ToString("D2") +
								  DateTime.Now.Second.ToString("D2") ;

			Debug.Log(_currentTime);
			// The factor 4 makes Unity save the image at four times the screen resolution, under a
			// relative Screenshot folder.
			Application.CaptureScreenshot("Screenshot/Screenshot_"+_currentTime+".png",4);
		}
	}
	private void checkSpecialKey(){
	
	}
}
