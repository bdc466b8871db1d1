using UnityEngine;

public class StartBtn : MonoBehaviour {

	public GameObject[] RunModebuttons;
	public GameObject Challengebutton;
	private static StartBtn _instance;
	
	public bool isShowing = false;
	
	/// <summary>
	/// A click swaps the menu: the run-mode buttons appear, and this button and the challenge
	/// button hide.
	/// </summary>
	void OnClick()
	{
		foreach(GameObject go in RunModebuttons) {
			go.SetActive(true);
		}
		gameObject.SetActive(false);
		Challengebutton.SetActive(false);
		isShowing = true;
	}
	
	public void ResetButton()
	{
		foreach(GameObject go in RunModebuttons) {
			go.SetActive(false);
		}
		gameObject.SetActive(true);
		Challengebutton.SetActive(true);
		isShowing = false;
	}
	
	public static StartBtn getInstance()
	{
		if(_instance == null)
		{
			Debug.LogError("StartBtn uninitialized");
		}
		return _instance;
	}
	
	void Awake()
	{
		_instance = this;
	}
}
