/*
 * A debug button whose click performs the action chosen in ddb: make a stamp due, reset stamps,
 * grant points, or reset tutorial progress.
 */
using UnityEngine;

public class dailyBonusDebug : MonoBehaviour {
	public DailyBonusController dbc;
	public GameController gameController;
	
	public enum debugdb{
		addDay,
		resetDay,
		addCoin,
		tutorRest
	}
	public debugdb ddb;
	
	void OnClick(){
		if(ddb == debugdb.addDay){
			// Sets the next collect time in the past and reruns the stamp check, so the bonus page
			// opens as when a stamp is due.
			PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(-88640).ToString();
			this.dbc.d_checkGetStamp();
		}else if(ddb == debugdb.resetDay){
			PlayerData.numCollectedStamp = 0;
			// Clears the count and pushes the next time forward, so no stamp is due.
			PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(88640).ToString();
		}else if(ddb == debugdb.addCoin){
			GameController.d_OnVenderPointsReceived(10000);
		}else if(ddb == debugdb.tutorRest){
			PlayerData.isFirstTimeInCharStore = true;
			PlayerData.currentRoadTutorialProgress = -1;
			RoadTutorialController.LatestTutorialTriggered = -1;
		}
	}
}
