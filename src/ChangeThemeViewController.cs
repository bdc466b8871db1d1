/*
 * Shows the theme-change map overlay when the road reports a finished theme change. It marks the
 * themes reached so far, animates the dotted line of the current theme, and reveals the distance
 * and coin labels on a timer. onThemeChangedCompleted sets up the map and adds the view, then
 * Update drives a timer that runs only while active is set, and leaving play resets everything
 * through resetMap. doterLineAnimation reschedules itself every 0.1 s until resetMap cancels it,
 * so resetMap must run before the map is reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelvaRenCore;

public class ChangeThemeViewController : MonoBehaviour
{
	/// <summary>
	/// Unity does not serialize a list of lists directly, so each theme's dot objects sit in this
	/// wrapper; themeDoterLine is indexed by theme index.
	/// </summary>
	[Serializable]
	public class doterLinePackage
	{
		public List<GameObject> doterLine;
	}

	public UILabel uiLabel_StageGetCoins;

	public UILabel uiLabel_DistanceToNext;

	public UILabel uiLabel_ThemeName;

	public List<UISlicedSprite> themeMarker = new List<UISlicedSprite>();

	public List<doterLinePackage> themeDoterLine = new List<doterLinePackage>();

	public GameObject mapObject;

	public UIViewComponent uiView;

	/// <summary>
	/// Theme whose dotted line is being animated; -1 until the first theme change.
	/// </summary>
	private int _currentTheme = -1;

	/// <summary>
	/// Index of the last dot shown by the animation; it cycles through 0 to Count-1.
	/// </summary>
	private int _currentDot;

	/// <summary>
	/// Line animated last, kept so resetMap can turn all of its dots back on.
	/// </summary>
	private doterLinePackage _currentDoterLine;

	private string enableMapMarker = "UI_icon_t3";

	private string disableMapMarker = "UI_icon_t4";

	/// <summary>
	/// Seconds counted while the view is active; endAnimationsEnd sets it back to zero.
	/// </summary>
	private float timeSinceShowing;

	/// <summary>
	/// Set by startAnimationsEnd and cleared when the view ends or play stops; Update advances the
	/// timer only while this is true.
	/// </summary>
	private bool active;

	private void Awake()
	{
		addListeners();
	}

	private void OnDestroy()
	{
		removeListeners();
	}

	private void Start()
	{
		resetMap();
	}

	private void Update()
	{
		if (GameController.GetInstance().currentGameState == GameController.gameState.playing && active)
		{
			float lastTimeSinceShowing = this.timeSinceShowing;
			this.timeSinceShowing += Time.deltaTime;
			// Each step fires only on the frame where the timer crosses its threshold, e.g. last
			// 0.48 and now 0.51 starts the distance label once; later frames fail the first test.
			if (lastTimeSinceShowing < 0.5f && 0.5f <= this.timeSinceShowing)
			{
				StartCoroutine("setDistanceLabel");
			}
			if (lastTimeSinceShowing < 0.75f && 0.75f <= this.timeSinceShowing)
			{
				StartCoroutine("setStageGetCoins");
			}
			if (lastTimeSinceShowing < 3f && 3f <= this.timeSinceShowing)
			{
				// The timer keeps counting after the view is removed at 3 s, and the crossing
				// tests stop any step from firing twice.
				MenuController.GetInstance().RemoveView(UIViewType.ChangeTheme);
			}
		}
	}

	private void addListeners()
	{
		RoadController.OnThemeChangeCompleted += onThemeChangedCompleted;
		GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;
	}

	private void removeListeners()
	{
		RoadController.OnThemeChangeCompleted -= onThemeChangedCompleted;
		GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;
	}

	/// <summary>
	/// Theme 0 lights every marker; otherwise markers up to the current index light up, e.g. theme
	/// 2 of five lights 0 to 2 and dims 3 and 4. Only the current marker plays its color and scale
	/// tweens, and the others have them disabled. Every marker needs TweenColor and TweenScale
	/// components.
	/// </summary>
	public void updateMap(int currentTheme)
	{
		Debug.Log("-- updateMap");
		Debug.Log("-- currenttheme" + currentTheme);
		for (int i = 0; i < themeMarker.Count; i++)
		{
			if (currentTheme == 0)
			{
				themeMarker[i].spriteName = enableMapMarker;
			}
			else if (i <= currentTheme)
			{
				themeMarker[i].spriteName = enableMapMarker;
			}
			else
			{
				themeMarker[i].spriteName = disableMapMarker;
			}
			TweenColor tweenColor = themeMarker[i].GetComponent<TweenColor>();
			TweenScale tweenScale = themeMarker[i].GetComponent<TweenScale>();
			if (i == currentTheme)
			{
				tweenColor.enabled = true;
				tweenScale.enabled = true;
				tweenScale.Play(true);
				tweenColor.Play(true);
			}
			else
			{
				tweenScale.enabled = false;
				tweenColor.enabled = false;
			}
		}
		startDoterLineAnimation(currentTheme);
	}

	private void startDoterLineAnimation(int currentTheme)
	{
		_currentDot = 0;
		_currentTheme = currentTheme;
		setMapDoterLine();
		doterLineAnimation();
	}

	/// <summary>
	/// Reveals the current theme's dots up to _currentDot, advances and wraps the index, then
	/// schedules itself again in 0.1 s. With four dots the frames show 1, 2, 3, 4, then 1 dot
	/// again, until resetMap cancels the invoke.
	/// </summary>
	private void doterLineAnimation()
	{
		_currentDoterLine = themeDoterLine[_currentTheme];
		for (int i = 0; i < _currentDoterLine.doterLine.Count; i++)
		{
			_currentDoterLine.doterLine[i].SetActiveRecursively(i <= _currentDot);
		}
		_currentDot++;
		if (_currentDot >= _currentDoterLine.doterLine.Count)
		{
			_currentDot = 0;
		}
		Invoke("doterLineAnimation", 0.1f);
	}

	private void setMapDoterLine()
	{
		for (int i = 0; i < themeDoterLine.Count; i++)
		{
			if (_currentTheme == 0)
			{
				if (i < themeDoterLine.Count - 1)
				{
					enableDoterLine(true, i);
				}
			}
			else if (i == 0)
			{
				enableDoterLine(false, i);
			}
			else
			{
				enableDoterLine(i < _currentTheme, i);
			}
		}
	}

	private void enableDoterLine(bool isEnable, int themeIndex)
	{
		for (int i = 0; i < themeDoterLine[themeIndex].doterLine.Count; i++)
		{
			themeDoterLine[themeIndex].doterLine[i].SetActiveRecursively(isEnable);
		}
	}

	public void resetMap()
	{
		Debug.Log("-- resetMap");
		// Stops the self-rescheduling dot animation before restoring the dots it was hiding.
		CancelInvoke("doterLineAnimation");
		if (_currentDoterLine != null)
		{
			for (int i = 0; i < _currentDoterLine.doterLine.Count; i++)
			{
				_currentDoterLine.doterLine[i].SetActiveRecursively(true);
			}
		}
		for (int j = 0; j < themeMarker.Count; j++)
		{
			TweenColor tweenColor = themeMarker[j].GetComponent<TweenColor>();
			TweenScale tweenScale = themeMarker[j].GetComponent<TweenScale>();
			// Puts each marker back to a fixed scale of 26 and opaque white, so the next tweens
			// start from the same state.
			themeMarker[j].transform.localScale = new Vector3(26f, 26f, 26f);
			themeMarker[j].color = new Color(1f, 1f, 1f, 1f);
			tweenScale.Reset();
			tweenColor.Reset();
			tweenColor.enabled = false;
			tweenScale.enabled = false;
		}
	}

	/// <summary>
	/// Shows the distance covered by one theme, e.g. 10 per cell times 50 cells gives "500M". The
	/// label stays disabled while any old TypewriterEffect is destroyed and a new one at 50
	/// characters per second is added. It is enabled again after one fixed-update wait.
	/// </summary>
	public IEnumerator setDistanceLabel()
	{
		uiLabel_DistanceToNext.enabled = false;
		uiLabel_DistanceToNext.text = (GlobalSettings.GetInstance().roadDistancePerCell * GlobalSettings.GetInstance().numCellsToSwitchTheme).ToString() + "M";
		TypewriterEffect twe = uiLabel_DistanceToNext.GetComponent<TypewriterEffect>();
		if (twe != null)
		{
			UnityEngine.Object.Destroy(twe);
		}
		uiLabel_DistanceToNext.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = 50;
		yield return new WaitForFixedUpdate();
		uiLabel_DistanceToNext.enabled = true;
	}

	/// <summary>
	/// Same sequence as setDistanceLabel, showing the game controller's numCoinsUsedLastRound
	/// value.
	/// </summary>
	public IEnumerator setStageGetCoins()
	{
		uiLabel_StageGetCoins.enabled = false;
		uiLabel_StageGetCoins.text = GameController.GetInstance().numCoinsUsedLastRound.ToString();
		TypewriterEffect twe = uiLabel_StageGetCoins.GetComponent<TypewriterEffect>();
		if (twe != null)
		{
			UnityEngine.Object.Destroy(twe);
		}
		uiLabel_StageGetCoins.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = 50;
		yield return new WaitForFixedUpdate();
		uiLabel_StageGetCoins.enabled = true;
	}

	/// <summary>
	/// Prepares the map for the new theme index before the view is added. Both labels stay hidden
	/// until the Update timer reveals them, and player turning is switched off.
	/// </summary>
	private void onThemeChangedCompleted(RoadTheme rt)
	{
		updateMap(rt.themeIndex);
		MenuController.GetInstance().AddView(UIViewType.ChangeTheme);
		mapObject.SetActive(true);
		uiLabel_ThemeName.text = Localization.instance.Get(rt.themeName);
		uiLabel_DistanceToNext.enabled = false;
		uiLabel_StageGetCoins.enabled = false;
		GameController.GetInstance().playerController.turnEnable = false;
	}

	private void onMapTweeningFinished()
	{
		resetMap();
	}

	private void HandleGameControllerOnGameStateChanged(GameController.gameState oldState, GameController.gameState currentState)
	{
		// Runs only when playing or pauseMenu changes to some other state, e.g. playing to
		// startMenu; switching between playing and pauseMenu leaves the overlay alone.
		if ((oldState == GameController.gameState.playing || oldState == GameController.gameState.pauseMenu) && currentState != GameController.gameState.playing && currentState != GameController.gameState.pauseMenu)
		{
			resetMap();
			if (MenuController.GetInstance().ContainsView(UIViewType.ChangeTheme))
			{
				MenuController.GetInstance().RemoveView(UIViewType.ChangeTheme);
			}
			if (active)
			{
				active = false;
				mapObject.SetActive(false);
			}
		}
	}

	private void startAnimationsEnd()
	{
		active = true;
	}

	/// <summary>
	/// Hides the map, zeroes the timer, and resets and disables every on and off tween of the view,
	/// so the next showing starts from the tweens' initial values.
	/// </summary>
	private void endAnimationsEnd()
	{
		mapObject.SetActive(false);
		timeSinceShowing = 0f;
		foreach (TweenPlayer onTween in uiView.onTweens)
		{
			onTween.tween.Reset();
			onTween.tween.enabled = false;
		}
		foreach (TweenPlayer offTween in uiView.offTweens)
		{
			offTween.tween.Reset();
			offTween.tween.enabled = false;
		}
		active = false;
	}
}
