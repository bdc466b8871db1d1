/*
 * Keeps a Continue label showing the number of active turn-based games. The label is refreshed on
 * enable, on click, on regaining focus, when scene 1 loads and when the match load event fires.
 * The event subscription lasts from Awake to OnDestroy, so the label also updates while the object
 * is disabled. Each refresh rebuilds the text as the localized Continue string plus " (N)".
 */
using UnityEngine;
using System.Collections.Generic;

public class ContinueBtn : MonoBehaviour {

    public UILabel ContinueButtonLabel;
	
	private static ContinueBtn _instance;
	
	public bool checkactivegamenumber = false;



	void Start () {
		
	
	}
	
	
	public static ContinueBtn getInstance()
	{
		if(_instance == null)
		{
			Debug.LogError("ContinueBtn uninitialized");
		}
		return _instance;
	}
	
	
	void Awake()
	{
		_instance = this;
		checkactivegamenumber = false;
		GPGTurnBasedManager.loadMatchesCompletedEvent += OnloadMatchesCompleted;
	}
	
	void OnDestroy()
	{

     	GPGTurnBasedManager.loadMatchesCompletedEvent -= OnloadMatchesCompleted;
	
	}
	
	
	

	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnEnable()
	{
		
		ContinueButtonLabel.text = UILocalizeWithFont.GetInstance().GetLocalization("Continue") + " (" + TurnBaseController.totalActiveGameNum + ")";
	
	}
	
	void OnClick()
	{
		
		ContinueButtonLabel.text = UILocalizeWithFont.GetInstance().GetLocalization("Continue") + " (" + TurnBaseController.totalActiveGameNum + ")";
	}
	

	
	void OnApplicationFocus()

	{
		Debug.Log("-- OnApplicationFocus: ContinueButtonLabel");
			   
		Debug.Log("-- TotalActiveGameNum1:"+TurnBaseController.totalActiveGameNum);
			// Starts a match reload, then recomputes the active count before rewriting the label;
			// the numbered logs record the count at each step.
			TurnBaseController.LoadMatches();
		
		Debug.Log("-- TotalActiveGameNum2:"+TurnBaseController.totalActiveGameNum);
		
		TurnBaseController.instance.updatetotalactivegamenumber();
		ContinueButtonLabel.text = UILocalizeWithFont.GetInstance().GetLocalization("Continue") + " (" + TurnBaseController.totalActiveGameNum + ")";
		Debug.Log("-- TotalActiveGameNum3:"+TurnBaseController.totalActiveGameNum);
	}
	
	
	/// <summary>
	/// Refreshes the label whether or not the load succeeded; the match list is not read.
	/// </summary>
	private void OnloadMatchesCompleted(bool didSucceed, string error, List<GPGTurnBasedMatch> matches)
	{
		Debug.Log("-- OnloadMatchesCompleted");
		ContinueButtonLabel.text = UILocalizeWithFont.GetInstance().GetLocalization("Continue") + " (" + TurnBaseController.totalActiveGameNum + ")";
		
	}
	
	
	void OnLevelWasLoaded(int level) {
		// Only the scene with build index 1 triggers a recount and relabel.
		if (level == 1) {
		Debug.Log("-- OnLevelWasLoaded: ContinueButtonLabel");
		Debug.Log("-- TotalActiveGameNum:"+TurnBaseController.totalActiveGameNum);
			
		TurnBaseController.instance.updatetotalactivegamenumber();
			
		ContinueButtonLabel.text = UILocalizeWithFont.GetInstance().GetLocalization("Continue") + " (" + TurnBaseController.totalActiveGameNum + ")";
			
			
		Debug.Log("-- TotalActiveGameNum:"+TurnBaseController.totalActiveGameNum);
		}
		
	}
	
	
	
	
	/// <summary>
	/// Lets other code refresh the label from the current static count.
	/// </summary>
	public void Updateactivegamenumber()
	
	{

	
		ContinueButtonLabel.text = UILocalizeWithFont.GetInstance().GetLocalization("Continue") + " (" + TurnBaseController.totalActiveGameNum + ")";
	}
	
}
