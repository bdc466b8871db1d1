/*
 * Static wrapper that reports an event name, optionally with one key/value pair in a Hashtable,
 * only when both the controller instance and the static enabled flag are on.
 */
using UnityEngine;
using System.Collections;


public class FlurryController {
	public static bool enabled = true;
	public static bool debug = true;
	public static void LogEvent(string eventName){
		if(MunerisController.GetInstance().enabled && enabled){
			MunerisController.GetInstance().Report(eventName);
		}
	}

	public static void LogEvent(string eventName, string key, string param){
		Hashtable paramTable = new Hashtable();
		paramTable.Add(key, param);
		if(MunerisController.GetInstance().enabled && enabled){
			MunerisController.GetInstance().Report(eventName, paramTable);
		}
	}
}
