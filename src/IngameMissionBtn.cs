/*
 * Slides a mission banner onto the screen when MissionsController reports an unlocked mission,
 * then slides it off again. onMissionUnlocked fills the localized labels, shows the done sprite
 * and starts a timer. Update counts that timer down while easing the button's position.
 */
using UnityEngine;

public class IngameMissionBtn : MonoBehaviour {
	
	public UILabel missionName;
	public UILabel missionInfo;
	public UISprite spriteDone;
	public UISprite spriteNotDone; 
	public MissionsController.MissionList missionType;
	
	bool _missionCompleted = false;
	float _missionDisplayTimeOut = 0f;

	void Awake()
	{
		MissionsController.OnMissionUnlocked += onMissionUnlocked;
	}
	
	void OnDestroy()
	{
		MissionsController.OnMissionUnlocked -= onMissionUnlocked;
	}
	
	void Update()
	{
		updateMissionButton();
	}
	
	void updateMissionButton()
	{
		if( _missionDisplayTimeOut > 0)
		{
			// At a quarter of frame time, the timer's start value of 2 lasts eight seconds: about
			// four easing toward x 145, then four easing toward x -300.
			_missionDisplayTimeOut -= Time.deltaTime * 0.25f;
			
			if( _missionDisplayTimeOut > 1 )
			{
				transform.localPosition = Vector3.Lerp(transform.localPosition , new Vector3( 145f, 111f , 0) , Time.deltaTime * 5f );
			}
			else
			{
				transform.localPosition = Vector3.Lerp(transform.localPosition , new Vector3( -300f, 111f , 0) , Time.deltaTime * 5f );
			}
		}
	}
	
	
	private void onMissionUnlocked(MissionsController.MissionList mission)
	{
		missionType = mission;
		
		// Resetting to 2 means an unlock that arrives during the exit slide brings the banner
		// straight back in.
		_missionDisplayTimeOut = 2f;
		
		Localization localization = Localization.instance;
		
		missionName.text = localization.Get( MissionsController.getMissionName( missionType) );
		missionInfo.text = localization.Get( MissionsController.getMissionInfo( missionType) );
		
		spriteDone.transform.gameObject.SetActiveRecursively( true );
		spriteNotDone.transform.gameObject.SetActiveRecursively( false );
	}
	
	
	
}
