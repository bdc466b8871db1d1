using UnityEngine;

public class ChallengePlayBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// NGUI sends OnClick; each click refreshes the match list.
	/// </summary>
	void OnClick()
		
	{
		 TurnBaseController.LoadMatches();
	
	}
	
	
}
