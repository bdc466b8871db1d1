/*
 * Shows one mission row: its localized name and description, plus a done or not-done sprite. init
 * must be called with the mission type; it reads completion from PlayerData. Later completion
 * events for that same type switch the sprites to done.
 */
using UnityEngine;

public class Mission : MonoBehaviour {
	
	public UILabel missionName;
	public UILabel missionInfo;
	public UISprite spriteDone;
	public UISprite spriteNotDone ; 
	
	bool _missionCompleted = false;
	
	public MissionsController.MissionList missionType;
	float _missionDisplayTimeOut = 0f;
	
	public bool reportButton = false; 
	
	public void init(MissionsController.MissionList type)
	{
		missionType = type;
		_missionCompleted = PlayerData.getMission( missionType );
		
		Localization localization = Localization.instance;
		
		missionName.text = localization.Get( MissionsController.getMissionName( missionType) );
		missionInfo.text = localization.Get( MissionsController.getMissionInfo( missionType) );
		
		spriteDone.transform.gameObject.SetActiveRecursively( _missionCompleted );
		spriteNotDone.transform.gameObject.SetActiveRecursively( !_missionCompleted );
	}
	
	void Awake()
	{
		// reportButton is read here and again in OnDestroy, so it must not change in between, or
		// the unsubscribe will not match the subscribe. Rows with it set only ever show the state
		// that init read.
		if( !reportButton )
		{
			MissionsController.OnMissionCompleted += onMissionCompleted;
		}
	}
	
	void OnDestroy()
	{		
		if( !reportButton )
		{
			MissionsController.OnMissionCompleted -= onMissionCompleted;
		}
	}
	
	private void onMissionCompleted(MissionsController.MissionList mission)
	{
		// Events for any other mission type are ignored.
		if( mission == missionType)
		{
			spriteDone.transform.gameObject.SetActiveRecursively( true );
			spriteNotDone.transform.gameObject.SetActiveRecursively( false );
		}
	}
}
