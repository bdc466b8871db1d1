/*
 * Switches the menu between a run state and a challenge state, and drives a pulsing tween on this
 * button from TurnBaseController's static game counts. Enabling the object subscribes to count
 * changes, reloads matches and applies the tween rule; disabling unsubscribes. Awake stores a
 * static instance so other code can call ResetButton.
 */
using UnityEngine;

public class ChallengeBtn : MonoBehaviour {

	public GameObject GameCenterbutton;
	public GameObject Challengebutton;
	public GameObject Runbutton;
	private static ChallengeBtn _instance;
	
	public TweenScale ChallengeButtonTween;
	
	public UILabel ContinueButtonLabel;
	
	
	public bool isShowing = false;



	void Start () {
		
	}
	
	void Update () {

	}
	
	/// <summary>
	/// Shows the Game Center and challenge buttons, hides this one and the run button, and flags
	/// the challenge state as showing.
	/// </summary>
	void OnClick()
	{
		GameCenterbutton.SetActive(true);
		Challengebutton.SetActive(true);
		gameObject.SetActive(false);
		Runbutton.SetActive(false);
		isShowing = true;
        
	}

	
	public void ResetButton()
	{
		GameCenterbutton.SetActive(false);
		Challengebutton.SetActive(false);
		// Turning the object off and on makes Unity run OnDisable and then OnEnable, which
		// re-subscribes, reloads matches and reapplies the tween state.
		gameObject.SetActive(false);
		gameObject.SetActive(true);
		Runbutton.SetActive(true);
		ChallengeButtonTweenControl();
		isShowing =false;
		
	}
	
	 public static ChallengeBtn getInstance()
   {
       // If no ChallengeBtn has run Awake yet, this logs an error and still returns null.
       if(_instance == null)
       {
           Debug.LogError("ChallengeBtn uninitialized");
       }
       return _instance;
   }
	
	
	 void Awake()
   {
       _instance = this;
   }
	
	
	
	
	void OnEnable()
	{

		TurnBaseController.onActiveGameNumberChanged += OnActiveGameNumberChanged;

		Debug.Log("-- totalMyTurnGameNum:"+TurnBaseController.totalMyTurnGameNum);
		Debug.Log("-- totalActiveGameNum:"+TurnBaseController.totalActiveGameNum);
		
		TurnBaseController.LoadMatches();

		ChallengeButtonTweenControl();
		
	}

	void OnDisable()
	{ 
		// Pairs with the subscription in OnEnable, so each enable leaves one handler attached.
		TurnBaseController.onActiveGameNumberChanged -= OnActiveGameNumberChanged;
}


	void OnApplicationFocus()
	{
		ChallengeButtonTweenControl();
		
	}

	void OnSceneLoad()
	{

		ChallengeButtonTweenControl();
	}



	/// <summary>
	/// With at least one game on the player's turn the tween runs. Otherwise it stops, and the
	/// scale is set to 0.8 on x and y so the button doesn't keep whatever scale the tween last
	/// reached.
	/// </summary>
	public void ChallengeButtonTweenControl ()
	
	{
		
		if (TurnBaseController.totalMyTurnGameNum >0)
		{
			ChallengeButtonTween.enabled = true;
			Debug.Log("-- totalMyTurnGameNum > 0");
		}
		
		else if (TurnBaseController.totalMyTurnGameNum <=0)
			
		{
			ChallengeButtonTween.enabled = false;
			gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			Debug.Log("-- totalMyTurnGameNum <=0");
			
        }		
		
		
	}





/// <summary>
/// Reads the static totals rather than its two arguments. For 2 active games, the label gets "(2)"
/// after the localized Continue text.
/// </summary>
public void OnActiveGameNumberChanged(int activeGameNum, int myTurnGameNum)
	{
		
		if (TurnBaseController.totalMyTurnGameNum >0)
		{
			ChallengeButtonTween.enabled = true;
			Debug.Log("-- totalMyTurnGameNum > 0");
		}
		
		else if (TurnBaseController.totalMyTurnGameNum <=0)
			
		{
			ChallengeButtonTween.enabled = false;
			gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			Debug.Log("-- totalMyTurnGameNum <=0");
			
        }
		
		if (TurnBaseController.totalActiveGameNum >0)
		{
			Debug.Log("-- totalActiveGameNum > 0");
		}
		
		else if (TurnBaseController.totalActiveGameNum <=0)
			
		{
			Debug.Log("-- totalActiveGameNum <=0");
		}
		
		
		ContinueButtonLabel.text = UILocalizeWithFont.GetInstance().GetLocalization("Continue") + "(" + TurnBaseController.totalActiveGameNum + ")";
	}
}
