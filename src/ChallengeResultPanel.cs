/*
 * Shows the per-turn scores of a turn-based challenge match and, once the match ends, the win,
 * loss or draw caption. Awake registers the panel with TurnBaseController, which can then call
 * UpdateRoundUI with the list of turns. That method fills the round slots, colours each round's
 * winner, sets the next button to Play or Quit Match and shows the panel in the challenge game
 * state. Turns alternate between the two players, and even indices belong to whoever played turn
 * 0. The next button hands control back through TurnBaseController.StartGame; the home button or
 * Escape leaves the Rush scene or hides the panel.
 */
using UnityEngine;

public class ChallengeResultPanel : MonoBehaviour {
    public GameObject panel;
	public GameObject ui_challenge;
    public UILabel panelCaptionLabel;
    public Transform[] roundScores;
    public Transform nextButton;
    public UILabel playerLabel1;
    public UILabel playerLabel2;
	/// <summary>
	/// Working totals used only inside UpdateRoundUI's end-of-match branch: even-index turns go
	/// here and odd-index turns to OpponentTotalScore. They are zeroed before and after that
	/// branch, so at other times they read zero.
	/// </summary>
	public int MyTotalScore;
	public int OpponentTotalScore;
	/// <summary>
	/// Set to " " on entering the end-of-match branch, then "Draw", or "Player1Win" whenever the
	/// caption says the local player won and "Player2Win" when they lost.
	/// </summary>
	public string ChallengeResult;


	void Awake(){
		// Runs in Awake, so the static slot is filled before other components' Start methods run.
		TurnBaseController.resultPanel = this;
	}


	void Start(){
		MyTotalScore = 0;
		OpponentTotalScore = 0;
	}

    void Update()
    {
        // Key A fills the panel from the fixed list in GetTestList, treating it as the local
        // player's turn with the match not ended.
        if (Input.GetKeyDown(KeyCode.A))
        {
            GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.ChallengePanel);
            UpdateRoundUI(GetTestList(), true, false);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnHomeButtonPressed();
        }
    }
    public void ShowResultPanel()
    {
		Debug.Log("-- In ShowResultPanel");
		ui_challenge.SetActive(true);
        panel.SetActive(true); 
    }

    public void DismissResultPanel()
    {
        panel.SetActive(false);
    }

    /// <summary>
    /// Four fixed turns alternating between IDs "123" and "234", with scores 1, 1, 33, 1, passed as
    /// player, score, turn number and level.
    /// </summary>
    private System.Collections.Generic.List<Turn> GetTestList()
    {
        System.Collections.Generic.List<Turn> list = new System.Collections.Generic.List<Turn>();
        list.Add(new Turn("123", 1, 1, 1));
        list.Add(new Turn("234", 1, 1, 1));
        list.Add(new Turn("123", 33, 1, 1));
        list.Add(new Turn("234", 1, 1, 1));
        return list;
    }

    public void OnHomeButtonPressed()
    {
        // Inside the Rush scene the home button loads the HomePage scene; in any other scene it
        // only hides the panel.
        if (Application.loadedLevelName == "Rush")
        {
            Application.LoadLevel("HomePage");
        }
        else
        {
            panel.SetActive(false);
        }
        
    }

    public void OnNextButtonPressed()
    {
        TurnBaseController.instance.StartGame();
        
        
    }

    public bool isQuitButton()
    {
        // Compares the displayed label text with the localized "Quit Match" text, which
        // UpdateRoundUI sets whenever it is not the player's turn, so the result follows the last
        // update.
        if (nextButton.FindChild("Label").GetComponent<UILabel>().text == Localization.instance.Get("Quit Match"))
        {
            return true;
        }
        return false;
    }

    public void UpdateRoundUI(System.Collections.Generic.List<Turn> turnList,bool isPlayerTurn,bool isEndedMatch,bool isShowDetail = false)
    {
		Debug.Log("-- UpdateRoundUI");
		GameController.GetInstance().ChallengeRoundNumber = 0;
		Debug.Log("-- ChallengeRoundNumber=0");
		Debug.Log("-- turnlist.count = "+turnList.Count);
		GameController.GetInstance().ChallengeRoundNumber = turnList.Count;
		// The round number is half the turn count rounded down, plus one. For example, 0 turns
		// give 1, 3 turns give floor(1.5)+1 = 2, and 6 turns give 4.
		GameController.GetInstance().ChallengeRoundNumber = (int)(Mathf.Floor (GameController.GetInstance().ChallengeRoundNumber / 2f)+1);
		Debug.Log("-- challengeRoundNumber" + GameController.GetInstance().ChallengeRoundNumber.ToString());
		Debug.Log("-- " + GameController.GetInstance().currentGameState.ToString());
		// The panel is shown only in the challenge game state; in other states the labels are
		// still updated.
		if(GameController.GetInstance().currentGameState == GameController.gameState.challenge)
		{
			Debug.Log("-- ShowResultPanel1");
			ShowResultPanel();
			Debug.Log("-- ShowResultPanel2");
		}

        nextButton.FindChild("Label").GetComponent<UILabel>().text = isPlayerTurn ? Localization.instance.Get("Play"): Localization.instance.Get("Quit Match");

        UISprite nextSprite = nextButton.FindChild("Next").GetComponent<UISprite>();
        nextSprite.spriteName = isPlayerTurn?"ChallenceModeEnd_PlayIcon":"ChallenceModeEnd_QuitIcon";
        // Scales the icon to the inner width and height of the atlas sprite just chosen, so
        // switching between the play and quit icons resizes it.
        nextSprite.transform.localScale = new Vector3(nextSprite.GetAtlasSprite().inner.width, nextSprite.GetAtlasSprite().inner.height);

        int p1Win = 0, p2Win = 0;

        // Column 1 is the player of turn 0. isPlayer1Current records whether that is the local
        // player and decides who "You" is in every caption below. With no turns, the local player
        // is put in column 1.
        bool isPlayer1Current = false;
        if (turnList.Count != 0)
        {
            playerLabel1.text = (turnList[0].playerID == TurnBaseController.playerID) ? "You" : "Opponent";
            playerLabel2.text = (turnList[0].playerID != TurnBaseController.playerID) ? "You" : "Opponent";
            isPlayer1Current = (turnList[0].playerID == TurnBaseController.playerID);
        }
        else
        {
            playerLabel1.text = "You"; playerLabel2.text = "Opponent";
        }

        playerLabel1.text = Localization.instance.Get(playerLabel1.text);
        playerLabel2.text = Localization.instance.Get(playerLabel2.text);
        // Slot i shows turn i. Slots below the turn count show scores, the slot equal to the count
        // is the pending turn, and later slots show "-". For example, 3 turns over 6 slots give
        // scores in slots 0 to 2, the pending label in slot 3 and "-" in slots 4 and 5.
        for (int i = 0; i< roundScores.Length; i++)
        {
            UILabel score = roundScores[i].FindChild("Score").GetComponent<UILabel>();
            score.color = Color.white;
           
            if (turnList.Count == i)
            {
               
				//currently waiting for player
                score.text = isPlayerTurn ? "Your Turn": "Waiting";
                score.text = Localization.instance.Get(score.text);
            }
            else if (turnList.Count < i)
            {
              
                score.text = "-";
              
            }
            else
            {
                score.text = turnList[i].score.ToString();
				if(i/2 == 0){
					score.text += " pts";
				}else{
					score.text += " pts";
				}
                // Odd slots close a round: turn i (column 2) is compared with turn i-1 (column 1).
                // roundWinner 1 means column 1 scored higher and 2 means column 2 did; equal
                // scores leave 0 and both labels white. For example, scores 10 then 20 give
                // roundWinner 2, so slot i turns yellow and slot i-1 white.
                if ((i & 1) == 1)
                {
                    //check who is bigger
                    int roundWinner = 0;
				
                    if(turnList[i].score != turnList[i-1].score)
                    {
                        roundWinner = turnList[i].score < turnList[i-1].score ? 1 : 2;
                    }
					Debug.Log("-- MyTotalScore" + MyTotalScore.ToString());
					Debug.Log("-- OpponentTotalScore" + OpponentTotalScore.ToString());
					Debug.Log("-- MyFirstRoundScore" + turnList[0].score.ToString());
					Debug.Log("-- OpponentFirstRoundScore" + turnList[1].score.ToString());
					if(roundWinner == 1)
					{
						p1Win ++;
					}
					else if (roundWinner == 2)
					{
						p2Win ++;
					}
				
                    if (roundWinner != 0)
                    {
                        score.color = roundWinner == 1 ? Color.white : Color.yellow;
                        roundScores[i - 1].FindChild("Score").GetComponent<UILabel>().color = roundWinner == 1 ? Color.yellow : Color.white;
                    }
                }
            }
        }
        Debug.Log(p1Win + " " + p2Win);
        // Six turns make three rounds. A match ended earlier still comes here, and its totals
        // are of the turns it has.
        if (turnList.Count >= 6 || isEndedMatch)
        {
			ChallengeResult = " ";
            if (p1Win == p2Win)
            {
                panelCaptionLabel.text = "";
            }
            else
            {
                if (p1Win > p2Win)
                {
                    if(isPlayer1Current)
                    {
                        panelCaptionLabel.text = "You win";
                    }
                    else
                    {
                        panelCaptionLabel.text = "You lose";
                    }
                }
                else
                {
                  if(isPlayer1Current)
                  {
                      panelCaptionLabel.text = "You lose";
                  }
                  else
                  {
                      panelCaptionLabel.text = "You win";
                  }
                }
            }
			nextButton.gameObject.SetActive(false);
			MyTotalScore = 0;
			OpponentTotalScore = 0;
			// Sums every turn present, whatever the count, with even indices going to MyTotalScore
			// (column 1) and odd indices to OpponentTotalScore (column 2). For example, turns 10,
			// 20, 30, 5 give 40 and 25.
			for(int i = 0; i < turnList.Count; i++){
				if((i & 1) == 0){
					MyTotalScore += turnList[i].score;
				}else{
					OpponentTotalScore += turnList[i].score;
				}
			}
			if(isPlayer1Current){
				Debug.Log("-- MyTotalScore" + MyTotalScore.ToString());
				Debug.Log("-- OpponentTotalScore" + OpponentTotalScore.ToString());
			}else{
				Debug.Log("-- MyTotalScore" + OpponentTotalScore.ToString());
				Debug.Log("-- OpponentTotalScore" + MyTotalScore.ToString());
			}
			// The totals decide the caption and ChallengeResult, mapped to the local player
			// through isPlayer1Current. With totals 40 and 25, the local player wins if they
			// played turn 0 and loses otherwise; equal totals leave the caption empty.
			if(MyTotalScore == OpponentTotalScore){
				Debug.Log("-- Draw");
				panelCaptionLabel.text = "";
				ChallengeResult = "Draw";
			}else if(MyTotalScore > OpponentTotalScore){
				if(isPlayer1Current){
					Debug.Log("-- You Win");
					panelCaptionLabel.text="You win";
					ChallengeResult = "Player1Win";
				}else{
					Debug.Log("-- You Lose");
					panelCaptionLabel.text="You lose";
					ChallengeResult = "Player2Win";
				}
			}else if(MyTotalScore < OpponentTotalScore){
				if(isPlayer1Current){
					Debug.Log("-- You Lose");
					panelCaptionLabel.text="You lose";
					ChallengeResult = "Player2Win";
				}else{
					Debug.Log("-- You Win");
					panelCaptionLabel.text="You win";
					ChallengeResult = "Player1Win";
				}
			}
			// The totals are cleared again so the fields carry nothing into the next call.
			MyTotalScore = 0;
			OpponentTotalScore = 0;
        }
        else
        {
            // While the match is running, the caption shows whose turn it is and the next button
            // is shown again after an ended match hid it.
            panelCaptionLabel.text = isPlayerTurn ? "Your Turn" : "Waiting";
            nextButton.gameObject.SetActive(true);
        }
        // Every caption path, including the empty draw caption, is passed through Localization as
        // a key.
        panelCaptionLabel.text = Localization.instance.Get(panelCaptionLabel.text);
    }
   
}
