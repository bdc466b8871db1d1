/*
 * On Start, builds one mission button per MissionsController.MissionList value under the scroll
 * panel, stacked downward from (1080, 100) in steps of 110; the third button sits at y = -120.
 */
using UnityEngine;
using System;

public class MissionDisplay : MonoBehaviour{
	
	public GameObject missionButtonPrefab;
	public UIPanel scrollPanel;
	
	public MissionDisplay(){}
	
	// Use this for initialization
	void Start () {
		Array values = Enum.GetValues(typeof(MissionsController.MissionList));
		Vector3 position = new Vector3(1080, 100, 0);
		for(int i = 0; i < values.Length; i++)
		{
			GameObject mission = (GameObject)GameObject.Instantiate(missionButtonPrefab);
			mission.transform.parent = scrollPanel.transform;
			mission.transform.localPosition = position;
			mission.transform.localScale = Vector3.one;
			Mission missionInstance = (Mission)mission.transform.GetComponent(typeof(Mission));
			if(missionInstance != null)
			{
				// The loop counter is cast to the enum, so this relies on MissionList values
				// running from 0 to Length-1.
				missionInstance.init((MissionsController.MissionList) i);
			}
			position.y -= 110;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
