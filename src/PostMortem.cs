/*
 * Fills the post-run screen each time it is enabled. It relabels the multiplier heading, shows the
 * next mission, and creates one mission button per mission accomplished this run, placed
 * btnDistance apart on the scroll page. The buttons live in missionButtons and are destroyed on
 * disable, so each opening starts from an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PostMortem : MonoBehaviour{
	
	public UILabel multiplier;
	
	public Mission nextMission;
	
	public UICamera scrollCam;
	public GameObject go_MissionBtn;
	public List<GameObject> missionButtons = new List<GameObject>();
	public Transform scrollPageTran;
	public UIDraggableCamera uiDragCam;
	public float btnDistance = 110;
	UILocalizeWithFont _UILocalizeWithFont_multiplier;
	
	public PostMortem(){}
	
	// Use this for initialization
	void Start () {
		_UILocalizeWithFont_multiplier = multiplier.GetComponent<UILocalizeWithFont>();
	}

	void OnDisable(){
		resetBtn();
	}
	
	void OnEnable () {
		updateData();
	}
	
	public void updateData(){
		// Fetched again here because OnEnable runs before Start on the first activation.
		_UILocalizeWithFont_multiplier = multiplier.GetComponent<UILocalizeWithFont>();
		_UILocalizeWithFont_multiplier.key = "Multiplier:";
		_UILocalizeWithFont_multiplier.Localize();
		// Keeps the localized text up to its last colon, so "Multiplier: x3" becomes
		// "Multiplier:"; with no colon the text becomes empty.
		multiplier.text = multiplier.text.Substring(0, multiplier.text.LastIndexOf(':') + 1);
		nextMission.init(PlayerData.getNextMission());
		genFinishedMission();
	}
	
	void resetBtn(){
		if(missionButtons.Count <= 0){
			return;
		}
		
		// Walks backwards so RemoveAt never shifts an entry that has not been visited yet.
		for (int i = missionButtons.Count - 1; i >= 0; i--) {
			Destroy(missionButtons[i]);
			missionButtons.RemoveAt(i);
		}
	}
	
	void genFinishedMission(){
		int count = MissionsController.GetInstance().accomplishedThisRun.Count;
		if(count <= 0){
			return;
		}
		
		for (int i = 0; i < count; i++)
		{
			missionButtons.Add(Instantiate(go_MissionBtn) as GameObject);
			// Indexing by i relies on the list being empty on entry, which resetBtn ensures on
			// disable.
			missionButtons[i].transform.parent = scrollPageTran.transform;
			// With the default 110, the button at i = 2 sits at y = -220.
			missionButtons[i].transform.localPosition = new Vector3(0, -(i * btnDistance), 0);
			missionButtons[i].transform.localScale = Vector3.one;
			
			UIDragCamera uidc = missionButtons[i].GetComponent<UIDragCamera>();
			// Lets a drag that starts on the button scroll the shared camera.
			uidc.draggableCamera = uiDragCam;
			
			Mission mis_btn = missionButtons[i].GetComponent<Mission>();
			mis_btn.init(MissionsController.GetInstance().accomplishedThisRun[i]);
			Debug.Log("mission finish:" + MissionsController.GetInstance().accomplishedThisRun[i]);
		}
	}
}
