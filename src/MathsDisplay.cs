/*
 * Fills and animates a maths results screen in one of two modes. In MathsStat mode, enabling it
 * builds scrollable rows for the best-ten and last-ten runs read from PlayerData. In MathsReport
 * mode, it builds rows for the current run's wrong answers, tweens its panels in and out, and
 * reveals the attempt, correct and grade labels one after another with a typewriter effect.
 * OnEnable builds rows before starting animations, and OnDisable stops coroutines and destroys the
 * rows it spawned, so the next enable starts from empty lists. MathsDisplayBtn drives panel
 * changes through goReport and switchReport.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MathsDisplay : MonoBehaviour {
	//maths report
	public UILabel totalAttempt;
	public UILabel totalCorrect;
	public UILabel grade;
	public UILabel quizCorrect;
	public UILabel deathCorrect;
	public UILabel chanceCorrect;
	
	// stats
	public GameObject lastRunStatsPrefab;
	public GameObject bestRunStatsPrefab;
	
	public GameObject wrongQuestionPrefab;
	
	/// <summary>
	/// Rows spawned under wrongQuestionGrid. genWrongQuestionBtn indexes this list from 0, so it
	/// must be empty when rows are built; OnDisable keeps that true by clearing it.
	/// </summary>
	public List<GameObject> wrongQuestionList;
	
	public List<GameObject> last10List;
	public List<GameObject> best10List;
	
	public UIDraggablePanel wrongQuestionPanel;
	public UIDraggablePanel last10Panel;
	public UIDraggablePanel best10Panel;
	
	public UIGrid wrongQuestionGrid;
	public UIGrid last10Grid;
	public UIGrid best10Grid;
	
	/// <summary>
	/// Panels of the report, each with a TweenTransform. Next/Previous switching needs at least two
	/// on each panel: the first brings the panel in and the second sends it out.
	/// </summary>
	public List<UIPanel> panelList;
	public int currentDisplay = 0;
	public enum DisplayType{
		MathsStat,
		MathsReport,
	};
	
	public float btnDistance = 50;
	/// <summary>
	/// Characters per second given to each TypewriterEffect added by the reveal coroutines.
	/// </summary>
	public int showWordSpeed = 30;
	
	/// <summary>
	/// One stored run: correct and attempted question counts, time in seconds, a display timestamp
	/// and the character id played.
	/// </summary>
	public class MathsResult{
		public int correct;
		public int attempt;
		public int time;
		public string formattedTimeStamp;
		public string character;
		public MathsResult(int c, int a, int t, string s, string ch){
			correct = c;
			attempt = a;
			time = t;
			formattedTimeStamp = s;
			character = ch;
		}
		
		/// <summary>
		/// Returns true when result1 ranks at or above result2. Two runs with no attempts rank by
		/// shorter time, and a run with no attempts loses to any other. Otherwise the score is half
		/// attempts plus half correct, raised 12% for under 5 s per attempt and cut 17% for over
		/// 15. Example: 20 attempts, 16 correct, 80 s gives 18 × 1.12 = 20.16, beating 20 attempts,
		/// 18 correct, 400 s, which gives 19 × 0.83 = 15.77. Equal scores return true.
		/// </summary>
		public static bool compare(MathsResult result1, MathsResult result2){
			if(result1.attempt == 0 && result2.attempt == 0)
				return (result1.time <= result2.time);
			else if(result1.attempt == 0 || result2.attempt == 0)
				return (result2.attempt == 0);
			float score1 = (result1.attempt * 0.5f + result1.correct * 0.5f);
			float score2 = (result2.attempt * 0.5f + result2.correct * 0.5f);
			// Integer division, so 99 s over 20 attempts counts as 4 s per attempt and earns the
			// bonus.
			if(result1.time / result1.attempt < 5)
				score1 *= 1.12f;
			if(result2.time / result2.attempt < 5)
				score2 *= 1.12f;
			if(result1.time / result1.attempt > 15)
				score1 *= 0.83f;
			if(result2.time / result2.attempt > 15)
				score2 *= 0.83f;
			if(score1 >= score2)
				return true;
			return false;
		}
	}
	
	public DisplayType type = DisplayType.MathsStat;
	
	/// <summary>
	/// Rows are built before init so the panel content exists when the tweens and reveals start.
	/// </summary>
	void OnEnable(){
		currentDisplay = 0;
		resetAllStats();
		init();
	}
	
	void OnDisable(){
		// Stops pending reveal coroutines so a hidden label is not switched on after the screen
		// closes.
		StopAllCoroutines();
		// Only the current mode's rows are destroyed, behind the same grid checks resetAllStats
		// uses before building them.
		if(type == DisplayType.MathsStat){
			if(best10Grid != null){
				foreach(GameObject go in best10List){
					NGUITools.DestroyImmediate(go);
				}
				best10List.Clear();
			}
			
			if(last10Grid != null){
				foreach(GameObject go in last10List){
					NGUITools.DestroyImmediate(go);
				}
				last10List.Clear();
			}
		}else if(type == DisplayType.MathsReport){ // MathsReport
			if(wrongQuestionGrid != null){
				foreach(GameObject go in wrongQuestionList){
					NGUITools.DestroyImmediate(go);
				}
				wrongQuestionList.Clear();
			}
		}
	}
	
	void init(){
		if(type == DisplayType.MathsReport){
			for(int i = 0; i < panelList.Count; i++){
				TweenTransform tm = panelList[i].GetComponent<TweenTransform>();
				// Plays the current panel's tween forward and every other panel's tween backward,
				// so only one panel sits in view.
				tm.Play(i == currentDisplay ? true : false);
			}
			switch(currentDisplay){
			case 0:
				// Started by name with staggered delays of 0.5, 1.0 and 1.5 s so the three labels
				// appear in turn; StopAllCoroutines in OnDisable cancels any still waiting.
				StartCoroutine("showTotalAttempt", 0.5f);
				StartCoroutine("showTotalCorrect", 1.0f);
				StartCoroutine("showGrade", 1.5f);
				break;
			default:
				break;
			}
		}else if(type == DisplayType.MathsStat){
		}
	}
	
	IEnumerator showTotalAttempt(float time){
		// The label is hidden while its text is set so nothing shows before the delay; the added
		// TypewriterEffect then types the text in.
		totalAttempt.enabled = false;
		if(type == DisplayType.MathsReport){
			// Report mode shows the run just played; stat mode shows the lifetime total from
			// PlayerData.
			totalAttempt.text = GameController.GetInstance().currentMathsAttempt.ToString();
		}else if(type == DisplayType.MathsStat){
			totalAttempt.text = PlayerData.totalAttemptMathsQuestion.ToString();
		}
		yield return new WaitForSeconds(time);
		totalAttempt.enabled = true;
		totalAttempt.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
	}
	
	IEnumerator showTotalCorrect(float time){
		totalCorrect.enabled = false;
		if(type == DisplayType.MathsReport){
			totalCorrect.text = GameController.GetInstance().currentMathsCorrect.ToString();
		}else if(type == DisplayType.MathsStat){
			totalCorrect.text = PlayerData.totalCorrectMathsQuestion.ToString();
		}
		yield return new WaitForSeconds(time);
		totalCorrect.enabled = true;
		totalCorrect.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
	}
	
	IEnumerator showGrade(float time){
		grade.enabled = false;
		// Always graded from the current run in GameController, in either mode.
		grade.text = getGrade(GameController.GetInstance().currentMathsCorrect,GameController.GetInstance().currentMathsAttempt);
		yield return new WaitForSeconds(time);
		grade.enabled = true;
		grade.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
	}
	
	string getGrade(int correct, int attempt){
		// Zero correct returns before the division, which also covers zero attempts.
		if(correct == 0)
			return "D";
		
		float correctRate = (float)correct/attempt;
		// An A needs both an 80% rate and at least 20 attempts: 18 of 20 gives A, but 9 of 10
		// falls through to B.
		if(correctRate >= 0.8 && attempt >= 20) return "A";
		else if(correctRate >= 0.7) return "B";
		else if(correctRate >= 0.6) return "C";
		return "D";
	}
	
	private void resetAllStats(){
		// Each list is built only when its grid is assigned, so one component can serve either
		// mode.
		if(wrongQuestionGrid != null){
			genWrongQuestionBtn();
		}
		if(best10Grid != null){
			genBest10Btn();
		}
		if(last10Grid != null){
			genLast10Btn();
		}
	}
	
	public void goReport(int index){
		// Jumps straight to a panel using the same forward/backward tween pattern as init; index 1
		// also logs an analytics event.
		currentDisplay = index;
		for(int i = 0; i < panelList.Count; i++){
			TweenTransform tm = panelList[i].GetComponent<TweenTransform>();
			tm.Play(i == currentDisplay ? true : false);
		}
		if(index == 1){
			FlurryController.LogEvent("Math - Check Missed Question");
		}
	}
	
	public void switchReport(MathsDisplayBtn.BtnType btnType){ // next previous
		if(btnType == MathsDisplayBtn.BtnType.Switch){
			// Switch wraps around: with three panels, index 2 goes to 0.
			currentDisplay++;
			currentDisplay %= panelList.Count;
			for(int i = 0; i < panelList.Count; i++){
				TweenTransform tm = panelList[i].GetComponent<TweenTransform>();
				tm.Play(i == currentDisplay ? true : false);
			}
		}else if(btnType == MathsDisplayBtn.BtnType.Next){
			// Next does nothing on the last panel. Otherwise it plays the current panel's second
			// tween to send it out and the next panel's first tween to bring it in.
			if(currentDisplay < panelList.Count - 1){
				TweenTransform[] ttlist;
				ttlist = panelList[currentDisplay].GetComponents<TweenTransform>();
				ttlist[1].Play(true);
				currentDisplay++;
				ttlist = panelList[currentDisplay].GetComponents<TweenTransform>();
				ttlist[0].Play(true);
			}
		}else if(btnType == MathsDisplayBtn.BtnType.Previous){
			// Previous mirrors Next by playing the same two tweens in reverse, and does nothing on
			// the first panel.
			if(currentDisplay > 0){
				TweenTransform[] ttlist;
				ttlist = panelList[currentDisplay].GetComponents<TweenTransform>();
				ttlist[0].Play(false);
				currentDisplay--;
				ttlist = panelList[currentDisplay].GetComponents<TweenTransform>();
				ttlist[1].Play(false);
			}
		}
	}
	
	private void genWrongQuestionBtn(){
		// Stays empty outside report mode, so no rows are made there, though Reposition still runs
		// on the grid.
		List<string> wrongQuestions = new List<string>();
		if(type == DisplayType.MathsReport){
			wrongQuestions = GameController.GetInstance().currentWrongAnswerList;
		}
		for(int i = 0; i < wrongQuestions.Count; i++){
			wrongQuestionList.Add (NGUITools.AddChild(wrongQuestionGrid.gameObject, wrongQuestionPrefab));
			// Index i matches the row just added only because the list starts empty.
			wrongQuestionList[i].transform.localScale = Vector3.one;
			
			UIDragPanelContents contents = (UIDragPanelContents) wrongQuestionList[i].transform.GetComponent(typeof(UIDragPanelContents));
			contents.draggablePanel = wrongQuestionPanel;
			
			UILabel label = wrongQuestionList[i].GetComponentInChildren<UILabel>();
			if(label != null){
				// Filled back to front, so the last entry of currentWrongAnswerList appears first.
				label.text = wrongQuestions[wrongQuestions.Count - 1 - i];
			}
		}
		
		wrongQuestionGrid.Reposition();
	}
	
	private void genBest10Btn(){
		// Rank is the position in the list returned by PlayerData, starting at 1.
		List<MathsResult> best10 = PlayerData.getBest10MathsResult();
		for(int i = 0; i < best10.Count; i++){
			GameObject newObj = NGUITools.AddChild(best10Grid.gameObject, bestRunStatsPrefab);
			newObj.transform.localScale = Vector3.one;
			UIDragPanelContents contents = (UIDragPanelContents) newObj.transform.GetComponent(typeof(UIDragPanelContents));
			contents.draggablePanel = best10Panel;
			best10List.Add(newObj);
			UILabel best10Grade = newObj.GetComponent<RunStatBtn>().grade;
			UILabel best10Attempt = newObj.GetComponent<RunStatBtn>().totalAttempt;
			UILabel best10Time = newObj.GetComponent<RunStatBtn>().time;
			UILabel best10Rank = newObj.GetComponent<RunStatBtn>().rank;
			UILabel best10TimeStamp = newObj.GetComponent<RunStatBtn>().timeStamp;
			UILabel best10MathsLabel = newObj.GetComponent<RunStatBtn>().mathsLabel;
			UISprite best10MathsSprite = newObj.GetComponent<RunStatBtn>().mathsSprite;
			best10Grade.text = getGrade(best10[i].correct, best10[i].attempt);
			best10Attempt.text = best10[i].attempt.ToString();
			best10Rank.text = (i + 1).ToString();
			best10TimeStamp.text = best10[i].formattedTimeStamp;
			best10MathsLabel.text = RunStatBtn.characterToMathsType(best10[i].character).ToUpper();
			best10MathsSprite.spriteName = RunStatBtn.characterToIconName(best10[i].character);
			// Times under a minute show seconds only; otherwise minutes and remaining seconds,
			// e.g. 135 gives "2 m 15 sec".
			if(best10[i].time < 60){
				best10Time.text = best10[i].time.ToString() + " sec";
			}else{
				best10Time.text = (best10[i].time/60).ToString() + " m " + (best10[i].time%60).ToString() + " sec";
			}
		}
		
		best10Grid.Reposition();
	}
	
	private void genLast10Btn(){
		List<MathsResult> last10 = PlayerData.getLast10MathsResult();
		for(int i = 0; i < last10.Count; i++){
			GameObject newObj = NGUITools.AddChild(last10Grid.gameObject, lastRunStatsPrefab);
			newObj.transform.localScale = Vector3.one;
			UIDragPanelContents contents = (UIDragPanelContents) newObj.transform.GetComponent(typeof(UIDragPanelContents));
			contents.draggablePanel = last10Panel;
			last10List.Add(newObj);
			UILabel last10Grade = newObj.GetComponent<RunStatBtn>().grade;
			UILabel last10Attempt = newObj.GetComponent<RunStatBtn>().totalAttempt;
			UILabel last10Time = newObj.GetComponent<RunStatBtn>().time;
			UILabel last10Latest = newObj.GetComponent<RunStatBtn>().latest;
			UILabel last10TimeStamp = newObj.GetComponent<RunStatBtn>().timeStamp;
			UILabel last10MathsLabel = newObj.GetComponent<RunStatBtn>().mathsLabel;
			UISprite last10MathsSprite = newObj.GetComponent<RunStatBtn>().mathsSprite;
			last10Grade.text = getGrade(last10[i].correct, last10[i].attempt);
			last10Attempt.text = last10[i].attempt.ToString();
			last10TimeStamp.text = last10[i].formattedTimeStamp;
			last10MathsLabel.text = RunStatBtn.characterToMathsType(last10[i].character).ToUpper();
			last10MathsSprite.spriteName = RunStatBtn.characterToIconName(last10[i].character);
			if(last10[i].time < 60){
				last10Time.text = last10[i].time.ToString() + " sec";
			}else{
				last10Time.text = (last10[i].time/60).ToString() + " m " + (last10[i].time%60).ToString() + " sec";
			}
			// Only the first row shows the latest marker, treating the first entry from PlayerData
			// as the newest run.
			last10Latest.enabled = (i == 0);
		}
		
		last10Grid.Reposition();
	}
}
