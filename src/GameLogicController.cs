using UnityEngine;
using System.Timers;

/// <summary>
/// Empty behaviour: Start and Update do nothing, so attaching it to an object has no runtime
/// effect.
/// </summary>
public class GameLogicController : MonoBehaviour{
	public GameLogicController(){}
	
	// Use this for initialization
	void Start(){}
	
	// Update is called once per frame
	void Update(){}
}
