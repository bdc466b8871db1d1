/*
 * Builds a vertical list of mission buttons under a scroll page from the scene settings' mission
 * achievement list, skipping entries whose key is NONE. initMissionPage runs in a fixed order: it
 * destroys the old buttons, rebuilds the key list, then creates one button per key and gives each
 * its key and the shared drag camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionsViewController : MonoBehaviour {

	public List<GameObject>					missionBtnList;
	public GameObject						go_MissionBtn;
	public Transform                        scrollPageTrans;
	public UIDraggableCamera				uiDragCam;	

	private List<MissionsController.MissionList>    _missionsList = new List<MissionsController.MissionList>();

	public float							btnDistance = 110f;
	
	/// <summary>
	/// Builds only when no buttons exist yet, so enabling the view again keeps the existing
	/// buttons; call initMissionPage to rebuild them.
	/// </summary>
	private void OnEnable(){
		//start init mission page only when the missionView is opened
		if (missionBtnList.Count > 0){
			return;
		}
		initMissionPage();
	}

	public void initMissionPage(){
		reset();
		getMissionList();
		genMissionBtn();
	}

	private void getMissionList(){
		_missionsList.Clear();
		for (int i = 0; i < GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().missionAchievementList.Count; i++){
			if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().missionAchievementList[i].missionKey != MissionsController.MissionList.NONE){
				_missionsList.Add(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().missionAchievementList[i].missionKey);
			}
		}
	}

	private void genMissionBtn(){
		for (int i = 0; i < _missionsList.Count; i++){
			missionBtnList.Add((GameObject)Instantiate(go_MissionBtn));
			missionBtnList[i].transform.parent = scrollPageTrans;
			missionBtnList[i].transform.localScale = Vector3.one;
			// Buttons step downward by btnDistance from the page origin. With the default 110, the
			// third button (i = 2) sits at y = -220. Using index i to reach the new button only
			// works because reset left the list empty.
			missionBtnList[i].transform.localPosition = new Vector3(0.0f, -(i*btnDistance), 0.0f);
			Mission scr_MissionBtn = missionBtnList[i].GetComponent<Mission>();
			scr_MissionBtn.init(_missionsList[i]);

			UIDragCamera draggable = missionBtnList[i].GetComponent<UIDragCamera>();
			draggable.draggableCamera = uiDragCam;
		}
	}

	private void reset(){
		if (missionBtnList.Count <= 0){
			return;
		}
		// Walks backwards so that RemoveAt never shifts an entry that has not been visited yet.
		for (int i = missionBtnList.Count-1; i >= 0; i--){
			Destroy(missionBtnList[i]);
			missionBtnList.RemoveAt(i);
		}
	}

}
