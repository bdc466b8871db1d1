using UnityEngine;


/// <summary>
/// Home-menu button whose handler refreshes the player's turn-based matches.
/// </summary>
public class ChallengeHomeBtn : MonoBehaviour {
	

	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
	void OnClick()
	{
		TurnBaseController.LoadMatches();
		
		
		
	}
	
	
	
}
