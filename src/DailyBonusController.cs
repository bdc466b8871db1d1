/*
 * Runs a three-stamp daily collection. On start, on resume, or on leaving level selection, it
 * compares the stored next-collect time with the current time and, once that time has passed,
 * raises the daily bonus GUI event after 0.5 s. When the page's move-in finishes, a stamp is
 * counted and the next time moves forward. At three stamps a chained sequence hides the stamps
 * from last to first through public tween callbacks, plays the treasure, grants a random item and
 * shows "+1". It then resets the count and raises OnFinishGetBonusGift. Two flags keep the
 * callbacks idle outside that sequence.
 */
using UnityEngine;
using System.Collections;

public class DailyBonusController : MonoBehaviour {
	public static System.Action OnFinishGetBonusGift;
	public DialogInfo[] dialogInfo_Stamp;
	public UISprite uis_bonusIcon;
	public UIButtonTween uibt_Treasure;
	public UISlicedSprite uiss_Treasure;
	
	/// <summary>
	/// Set after the one-second delay of the bonus sequence and cleared by resetAll; the three coin
	/// callbacks return at once while it is false.
	/// </summary>
	private bool _isPlayingGetBonusAnimation = false;
	
	/// <summary>
	/// Set when a collection completes; treasureFinishAnimation ignores calls while it is false.
	/// </summary>
	public bool gettingBonus = false;
	
	public ParticleSystem ps_smoke;
	
	public string[] bonusGiftIconName;
	public UILabel uiLabel_IncreaseItem;
	public UIButtonTween uibt_IncreaseItem;
	
	public UIButtonTween uibt_GiftIcon;
	public GameObject go_GiftIcon;
	
	public GuiEvents backEvent;
	
	void Awake(){
		this.addListeners();
	}
	
	void OnDestroy(){
		this.removeListeners();
	}
	
	// Use this for initialization
	void Start () {
		this.checkGetStamp();
		
		this.backEvent.guiEventType = GuiEvents.GuiEventType.MainMenu;
	}
	
	void OnApplicationPause(bool pauseStatus){
		// A false pauseStatus means the app resumed; the stamp check reruns and the back button
		// target depends on whether a run is in progress.
		if(!pauseStatus){
			this.checkGetStamp();
			
			if(GameController.GetInstance().currentGameState == GameController.gameState.incident ||
			GameController.GetInstance().currentGameState == GameController.gameState.playing ||
			GameController.GetInstance().currentGameState == GameController.gameState.pauseMenu){
				this.backEvent.guiEventType = GuiEvents.GuiEventType.Pause;
			}else{
				this.backEvent.guiEventType = GuiEvents.GuiEventType.MainMenu;
			}
		}
	}
	
	void addListeners(){
		MenuController.OnViewChanged += tryInitDailyBonusPage;
	}
	void removeListeners(){
		MenuController.OnViewChanged -= tryInitDailyBonusPage;
	}
	
	void tryInitDailyBonusPage(UIViewType lastType, UIViewType thisType){
		// Leaving level selection only rechecks the stamp time; the page is rebuilt only when the
		// daily bonus view is entered.
		if(lastType == UIViewType.LevelSelection){
			this.checkGetStamp();
		}
		
		if(thisType != UIViewType.DailyBonus){return;}
		
		this.initDailyBonusPage();
	}
	
	public void initDailyBonusPage(){
		int numStamp = PlayerData.numCollectedStamp;
		// Shows the first numStamp stamps: with two collected, indices 0 and 1 are active and
		// index 2 is hidden.
		for(int i=0; i<this.dialogInfo_Stamp.Length; i++){
			this.dialogInfo_Stamp[i].gameObject.SetActiveRecursively(i < numStamp);
		}
		
		this.uiLabel_IncreaseItem.enabled = false;
		this.go_GiftIcon.SetActiveRecursively(false);
		
		this.uiss_Treasure.color = new Color(1,1,1,1);
	}
	
	void checkGetStamp(){
		if(PlayerData.nextCollectStampTime == string.Empty){
			// Stored with DateTime.ToString and read back with DateTime.Parse, both in the current
			// culture.
			PlayerData.nextCollectStampTime = System.DateTime.Now.ToString();
		}
		
		float deltaTime = (float)(System.DateTime.Parse(PlayerData.nextCollectStampTime) - TimeManager.GetCurrentDateTime()).TotalSeconds;
		// Negative seconds mean the stored time has passed; this only opens the bonus page, and
		// the stamp itself is counted in finishedUIMoveIn.
		if(deltaTime < 0){
			this.StartCoroutine(this.getDailyBonus());
		}
	}
	
	void finishedUIMoveIn(){
		// Returns unless the daily bonus view is current, and repeats the time test so a stamp is
		// counted only once the stored time has passed.
		if(MenuController.GetInstance().currentView != UIViewType.DailyBonus){return;}
		
		if(PlayerData.nextCollectStampTime == string.Empty){
			PlayerData.nextCollectStampTime = System.DateTime.Now.ToString();
		}
		
		float deltaTime = (float)(System.DateTime.Parse(PlayerData.nextCollectStampTime) - TimeManager.GetCurrentDateTime()).TotalSeconds;
		if(deltaTime < 0){
			this.addStamp();
		}
	}
	
	IEnumerator getDailyBonus(){
		yield return new WaitForSeconds(0.5f);
		GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.DailyBonus);
	}
	
	void addStamp(){
		
		// The count caps at three; at three nothing is counted and the next time is left
		// unchanged.
		if(PlayerData.numCollectedStamp < 3){
			FlurryController.LogEvent("Stamp Collection - Got a Stamp");
			
			PlayerData.numCollectedStamp ++;
			PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(86400).ToString();
		}
		
		for(int i=0; i<this.dialogInfo_Stamp.Length; i++){
			// Only newly earned stamps play the display tween: going from one to two stamps
			// activates and animates index 1 while index 0 is already active.
			if(i < PlayerData.numCollectedStamp && !this.dialogInfo_Stamp[i].gameObject.active){
				this.dialogInfo_Stamp[i].gameObject.SetActiveRecursively(true);
				this.dialogInfo_Stamp[i].uib_Display.Play(true);
			}
		}
		
		this.checkBonus();
	}
	
	void checkBonus(){
		if(PlayerData.numCollectedStamp == 3){
			FlurryController.LogEvent("Stamp Collection - Completed a Collection");
			
			this.gettingBonus = true;
			
			this.StartCoroutine("getBonusAnimation");
		}
	}
	
	IEnumerator getBonusAnimation(){
		yield return new WaitForSeconds(1f);
		_isPlayingGetBonusAnimation = true;
		// Index 2 hides first with EaseIn; each coin callback then sets BounceIn on the stamp just
		// hidden, deactivates it and starts hiding the next lower index, ending with the treasure
		// tween after index 0.
		this.dialogInfo_Stamp[2].GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
		this.dialogInfo_Stamp[2].uib_Hide.Play(true);
	}
	
	public void coinThreeFinishTweening(){
		if(!_isPlayingGetBonusAnimation){return;}
		this.dialogInfo_Stamp[2].GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		this.dialogInfo_Stamp[1].GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
		this.dialogInfo_Stamp[2].gameObject.SetActiveRecursively(false);
		this.dialogInfo_Stamp[1].uib_Hide.Play(true);
	}
	
	public void coinTwoFinishTweening(){
		if(!_isPlayingGetBonusAnimation){return;}
		this.dialogInfo_Stamp[1].GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		this.dialogInfo_Stamp[0].GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
		this.dialogInfo_Stamp[1].gameObject.SetActiveRecursively(false);
		this.dialogInfo_Stamp[0].uib_Hide.Play(true);
	}
	
	public void coinOneFinishTweening(){
		if(!_isPlayingGetBonusAnimation){return;}
		this.dialogInfo_Stamp[0].GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		this.dialogInfo_Stamp[0].gameObject.SetActiveRecursively(false);
		this.treasureAnimation();
	}
	
	void treasureAnimation(){
		this.uibt_Treasure.Play(true);
	}
	
	public void treasureFinishAnimation(){
		if(!this.gettingBonus){return;}
		
		this.StartCoroutine("treasureParticle");
	}
	
	IEnumerator treasureParticle(){
		// Smoke emits for 0.25 s with the gift granted at its start; the treasure's scale is set
		// back to one, and "+1" appears a second later.
		this.ps_smoke.emissionRate = 40;
		this.genBonus();
		yield return new WaitForSeconds(.25f);
		this.ps_smoke.emissionRate = 0;
		this.uibt_Treasure.gameObject.transform.localScale = Vector3.one;
		yield return new WaitForSeconds(1f);
		this.getBonusGift();
	}
	
	void getBonusGift(){
		this.uiLabel_IncreaseItem.enabled = true;
		this.uiLabel_IncreaseItem.text = "+1";
		this.uibt_IncreaseItem.Play(true);
	}
	
	public void getBonusGiftTweeningFinish(){
		this.StartCoroutine("finishGetBonusProcess");
	}
	
	IEnumerator finishGetBonusProcess(){
		yield return new WaitForSeconds(1f);
		this.resetAll();
		// Raised only after the count and page have been reset.
		if(OnFinishGetBonusGift != null){
			OnFinishGetBonusGift();
		}
	}
	
	void genBonus(){
		// Integer Random.Range excludes its upper bound, so rand is 0 or 1, each granting one item
		// and picking icon 1 or 2.
		int rand = Random.Range(0, 2);
		string bonusIconName = string.Empty;
		if(rand == 0){
			bonusIconName = this.bonusGiftIconName[1];
			PlayerData.utilsAhead1000 ++;
		}else if(rand == 1){
			bonusIconName = this.bonusGiftIconName[2];
			PlayerData.utilsAhead2500 ++;
		}
		
		// The icon starts at a tenth of full scale before its tween plays.
		this.go_GiftIcon.transform.localScale = new Vector3(.1f, .1f, .1f);
		this.go_GiftIcon.SetActiveRecursively(true);
		uibt_GiftIcon.Play(true);
		
		uis_bonusIcon.spriteName = bonusIconName;
	}
	
	void resetAll(){
		// Only the count resets; the next collect time set by addStamp is kept.
		PlayerData.numCollectedStamp = 0;
		
		this._isPlayingGetBonusAnimation = false;
		this.uiLabel_IncreaseItem.enabled = false;
		this.uiLabel_IncreaseItem.text = string.Empty;
		this.gettingBonus = false;
		
		this.initDailyBonusPage();
	}
	
	public void d_checkGetStamp(){
		this.checkGetStamp();
	}
}
