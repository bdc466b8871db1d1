/*
 * Reveals the player's lifetime stats each time the panel opens. Coins and highest multiplier
 * appear at once, and six labels follow one after another at 1.0 to 3.5 seconds, each typed out by
 * a freshly added TypewriterEffect. On enable, resetAllStats first removes the effects left from
 * the last opening and blanks the labels. On disable, pending coroutines stop, so labels not yet
 * revealed stay hidden until the panel next opens.
 */
using UnityEngine;
using System.Collections;

public class StatsDisplay : MonoBehaviour{
	
	public UILabel availableCoins;
	public UILabel totalCoins;
	public UILabel mostCoins;
	public UILabel highestScore;
	public UILabel longestRun;
	public UILabel totalGames;
	public UILabel totalDistance;
	public UILabel highestMultiplier;
	/// <summary>
	/// Characters per second given to each TypewriterEffect.
	/// </summary>
	public int showWordSpeed = 30;
	public StatsDisplay(){}
	
	void OnEnable(){
		resetAllStats();
		init();
	}
	
	void OnDisable(){
		StopAllCoroutines();
	}
	
	void init(){				
		availableCoins.text = PlayerData.currency.ToString("D6");
		highestMultiplier.text = "x" + PlayerData.highestMultiplier.ToString();
		// Coroutines are started by name with one float argument, so each string must match its
		// method name.
		StartCoroutine("showHighestScore", 1.0f);
		StartCoroutine("showLongestRun", 1.5f);
		StartCoroutine("showMostCoins", 2.0f);
		StartCoroutine("showTotalGames", 2.5f);
		StartCoroutine("showTotalDistance", 3.0f);
		StartCoroutine("showTotalCoins", 3.5f);
	}
	
	/// <summary>
	/// Text is set while the label is hidden and shown after the delay; 1234 renders as 00001234.
	/// </summary>
	IEnumerator showHighestScore (float time) {
		highestScore.enabled = false;
		highestScore.text = PlayerData.highestScore.ToString("D8");
		yield return new WaitForSeconds(time);
		highestScore.enabled = true;
		// AddComponent adds a new effect each time, which is why resetAllStats must remove the old
		// one first.
		highestScore.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
	}
	
	IEnumerator showLongestRun (float time) {
		longestRun.enabled = false;
		longestRun.text = PlayerData.longestRun.ToString()+"m";
		yield return new WaitForSeconds(time);
		longestRun.enabled = true;
		longestRun.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
	}
	
	IEnumerator showMostCoins (float time) {
		mostCoins.enabled = false;
		mostCoins.text = PlayerData.mostCoins.ToString();
		yield return new WaitForSeconds(time);
		mostCoins.enabled = true;
		mostCoins.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
	}
	
	IEnumerator showTotalGames (float time) {
		totalGames.enabled = false;
		totalGames.text = PlayerData.totalGames.ToString();
		yield return new WaitForSeconds(time);
		totalGames.enabled = true;
		totalGames.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
	}
	
	IEnumerator showTotalDistance (float time) {
		totalDistance.enabled = false;
		totalDistance.text = PlayerData.totalDistance.ToString()+"m";
		yield return new WaitForSeconds(time);
		totalDistance.enabled = true;
		totalDistance.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
	}
	
	IEnumerator showTotalCoins (float time) {
		totalCoins.enabled = false;
		totalCoins.text = PlayerData.totalCoins.ToString();
		yield return new WaitForSeconds(time);
		totalCoins.enabled = true;
		totalCoins.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
	}
	
	void resetAllStats(){
		if(highestScore.GetComponent<TypewriterEffect>() != null){
			Destroy(highestScore.GetComponent<TypewriterEffect>());
		}
		
		if(longestRun.GetComponent<TypewriterEffect>() != null){
			Destroy(longestRun.GetComponent<TypewriterEffect>());
		}
		
		if(mostCoins.GetComponent<TypewriterEffect>() != null){
			Destroy(mostCoins.GetComponent<TypewriterEffect>());
		}
		
		if(totalGames.GetComponent<TypewriterEffect>() != null){
			Destroy(totalGames.GetComponent<TypewriterEffect>());
		}
		
		if(totalDistance.GetComponent<TypewriterEffect>() != null){
			Destroy(totalDistance.GetComponent<TypewriterEffect>());
		}
		
		if(totalCoins.GetComponent<TypewriterEffect>() != null){
			Destroy(totalCoins.GetComponent<TypewriterEffect>());
		}
		
		// Blanking the text keeps old values from showing before the next reveal.
		highestScore.text = string.Empty;
		longestRun.text = string.Empty;
		mostCoins.text = string.Empty;
		totalGames.text = string.Empty;
		totalDistance.text = string.Empty;
		totalCoins.text = string.Empty;
	}
}
