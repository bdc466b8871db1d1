/*
 * Tracks the local player's turn-based Google Play Games challenge matches. It subscribes to the
 * plugin's events in Start, keeps each match's last finished round in PlayerPrefs, and recounts
 * active and my-turn games after every match load. When a match arrives, matchChanged parses its
 * data into turnList and schedules ViewGame to infer the round and show the challenge panel.
 * StartGame appends a new Turn for the local player. _EndTurnWithScore later fills in that turn's
 * score and either takes a turn or, once six turns exist, finishes the match. Other scripts share
 * the static counters, flags and instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;

public class TurnBaseController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the static EndTurnWithScore forwards through it, so Awake must have run
    /// first.
    /// </summary>
    public static TurnBaseController instance;

    /// <summary>
    /// Set true by StartGame and cleared by _EndTurnWithScore, which also sets isChallengeGameOver
    /// when it was true.
    /// </summary>
    public static bool isInChallengeGame;
    public static bool isChallengeGameOver;
    /// <summary>
    /// Dereferenced by matchChanged's panel branch, DizzyEndMatch, ViewGame, StartGame and
    /// _EndTurnWithScore, so it must be set before they run.
    /// </summary>
    public static ChallengeResultPanel resultPanel;
    
    /// <summary>
    /// myTurnGameNum and activeGameNum are rebuilt from zero on each successful match load.
    /// invitationNum is zeroed by LoadMatches and raised by each invitation event.
    /// </summary>
    public static int myTurnGameNum;
    public static int activeGameNum;
    public static int invitationNum;

    public ContinueBtn ContinueButton;

    /// <summary>
    /// Maps match ID to the round the local player last finished; -1 means unknown until ViewGame
    /// infers it. Stored under the "MatchInfo" key.
    /// </summary>
    Dictionary<string, int> matchInfoDict; //matchID, Round

    /// <summary>
    /// Turns of the current match in parsed order; replaced whenever match data is decoded, and
    /// appended to by StartGame.
    /// </summary>
    public List<Turn> turnList;
    /// <summary>
    /// Called with (activeGameNum, myTurnGameNum) after a load or on request, and with (0, 0) when
    /// an invitation arrives.
    /// </summary>
    public static Action<int, int> onActiveGameNumberChanged;

    /// <summary>
    /// Set by matchChanged and read by ViewGame, StartGame and the end-of-turn methods; EndMatch
    /// clears it after finishing.
    /// </summary>
    public GPGTurnBasedMatch _currentMatch;

	void Awake ()
    {
        // Keeps the event subscriptions and match state alive across scene loads.
        DontDestroyOnLoad(gameObject);

        instance = this;
    }

    public static int totalMyTurnGameNum
    {
        get { return TurnBaseController.invitationNum + TurnBaseController.myTurnGameNum; }
    }
    public static int totalActiveGameNum
    {
        get { return TurnBaseController.invitationNum + TurnBaseController.activeGameNum; }
    }

    public static string playerID
    {
        get { return PlayGameServices.getLocalPlayerInfo().playerId; }
    }

    void Start()
    {
        AddListeners();
        // ReadMatchInfo must run before any match event uses matchInfoDict.
        ReadMatchInfo();

        TurnBaseController.activeGameNum = TurnBaseController.myTurnGameNum = 0;

        turnList = new List<Turn>();   
    }

    void Update()
    {
        
    }

    private void OnApplicationFocus(bool focusStatus) 
    {
        // Reloads only when focus is regained, so turns taken while the app was in the background
        // show up in the counts.
        if (focusStatus == false)
            return;

        if (PlayGameServices.isSignedIn())
            TurnBaseController.LoadMatches();
    }

    #region Event Handling

    void AddListeners()
    {
        // A match load follows sign-in, so the counts fill in once authentication completes.
        GPGManager.authenticationSucceededEvent += delegate(string id)
        {
            Debug.Log("local player authenticated");
            TurnBaseController.LoadMatches();
        };

        GPGTurnBasedManager.matchChangedEvent += new Action<GPGTurnBasedMatch>(matchChanged);
        GPGTurnBasedManager.dismissMatchCompletedEvent += new Action<bool, string>(DismissMatchEvent);

        GPGTurnBasedManager.loadMatchesCompletedEvent += new Action<bool, string, List<GPGTurnBasedMatch>>(OnLoadMatchesEvent);

        GPGTurnBasedManager.takeTurnCompletedEvent += new Action<bool, string>(OnTakeTurnCompletedEvent);
 
        // Both invitation event forms go to overloads that do the same counting.
        GPGTurnBasedManager.invitationReceivedEvent += new Action<GPGTurnBasedInvitation>(OnInvitationReceived);
        GPGTurnBasedManager.onInvitationReceivedEvent += new Action<string>(OnInvitationReceived);
    }

    void DismissMatchEvent(bool didSucceed, string error)
    {
        Debug.Log("-- In DismissMatchEvent");
        if (didSucceed)
        {
            Debug.Log("-- DismissMatchEvent succed");
        }
        else
        {
            Debug.Log("-- DismissMatchEvent failed");
        }
        Debug.Log("-- TotalActiveGameNum:" + TurnBaseController.totalActiveGameNum);
        // The continue button is refreshed whether or not the dismiss succeeded.
        ContinueBtn.getInstance().Updateactivegamenumber();
        Debug.Log("-- TotalActiveGameNum:" + TurnBaseController.totalActiveGameNum);
    }

    void OnLoadMatchesEvent(bool didSucceed, string error, List<GPGTurnBasedMatch> matches)
    {        
        if (didSucceed)
        {
            // The counters restart at zero and the dictionary is re-read, so this load is the only
            // source for the new totals.
            TurnBaseController.activeGameNum = TurnBaseController.myTurnGameNum = 0;
            ReadMatchInfo();

            List<string> removeList = new List<string>();
            // Drops entries whose match is missing from the list or no longer Active/AutoMatching.
            // IDs are collected first because removing from a Dictionary while enumerating it
            // throws.
            foreach (KeyValuePair<string, int> pair in matchInfoDict)
            {
                GPGTurnBasedMatch foundMatch = matches.Find(x => x.matchId == pair.Key);
                if (foundMatch == null || (foundMatch.status != GPGTurnBasedMatchStatus.Active && foundMatch.status != GPGTurnBasedMatchStatus.AutoMatching))
                    removeList.Add(pair.Key);
            }
            foreach(string matchID in removeList)
            {
                matchInfoDict.Remove(matchID);
            }

            // Non-premium players also record active matches not yet tracked with round -1,
            // skipping ones the local user completed or is only invited to.
            if (!GameData.isPremium)
            {
                foreach (GPGTurnBasedMatch match in matches)
                {
                    if (matchInfoDict.Count < 0)
                        break;

                    if (!matchInfoDict.ContainsKey(match.matchId) && match.status == GPGTurnBasedMatchStatus.Active && match.userMatchStatus != GPGTurnBasedUserMatchStatus.DidComplete && match.userMatchStatus != GPGTurnBasedUserMatchStatus.Invited)
                        matchInfoDict.Add(match.matchId, -1);
 
                }                
            }

            // Only Active and AutoMatching matches count. Example: one Active match on the local
            // turn, one AutoMatching match not on it and one Complete match give activeGameNum 2
            // and myTurnGameNum 1.
            foreach (GPGTurnBasedMatch match in matches)
            {
                if (match.status != GPGTurnBasedMatchStatus.Active && match.status != GPGTurnBasedMatchStatus.AutoMatching)
                    continue;

                if (match.isLocalPlayersTurn)
                    TurnBaseController.myTurnGameNum++;

                TurnBaseController.activeGameNum++;
            }

            if (onActiveGameNumberChanged != null)
            {
                onActiveGameNumberChanged(activeGameNum, myTurnGameNum);
            }
            
            // Entries pruned to zero are cleared from PlayerPrefs too.
            SaveMatchInfo();
        }else
        {
            Debug.Log("loadMatchesCompletedEvent. didSucceed: " + didSucceed + ", error: " + error);
        }
    }
    /// <summary>
    /// Re-sends the current counts without reloading matches.
    /// </summary>
    public void updatetotalactivegamenumber()
    {
        Debug.Log("--updatetotalactivegamenumber ");
        if (onActiveGameNumberChanged != null)
        {
            onActiveGameNumberChanged(activeGameNum, myTurnGameNum);
        }
    }
    /// <summary>
    /// Decodes the bytes as UTF-8 and replaces turnList with Turn.ParseToList's result; an empty
    /// array decodes to an empty string.
    /// </summary>
    void OnLoadMatchDataEvent(byte[] bytes)
    {
        Debug.Log("match data " + Encoding.UTF8.GetString(bytes));
        turnList = Turn.ParseToList(Encoding.UTF8.GetString(bytes));

        foreach (Turn t in turnList)
        {
            Debug.Log("Turn: " + t.playerID + " " + t.score + " " + t.turnNum + " " + t.turnLevel);
        }
    }
    #endregion

    #region Encode/decode

    void ReadMatchInfo()
    {
        matchInfoDict = new Dictionary<string, int>();

        // The stored value is "id;round;id;round…", read two fields at a time. Fewer than two
        // fields leaves the dictionary empty. int.Parse throws on a non-numeric round.
        if (PlayerPrefs.HasKey("MatchInfo"))
        {
            string[] details = PlayerPrefs.GetString("MatchInfo").Split(new char[] { ';' });
            if (details.Length < 2)
                return;

            for (int i = 0; i < details.Length; i += 2)
            {
                matchInfoDict.Add(details[i], int.Parse(details[i + 1]));
            }
        }
    }

    void SaveMatchInfo()
    {
        // An empty dictionary deletes the key rather than storing an empty string; ReadMatchInfo
        // then starts with an empty dictionary.
        if (matchInfoDict.Count == 0)
        {
            PlayerPrefs.DeleteKey("MatchInfo");
            return;
        }

        // Example: {"a": 2, "b": -1} builds "a;2;b;-1;", and the trailing separator is removed to
        // give "a;2;b;-1".
        string details = string.Empty;
        foreach (KeyValuePair<string, int> pair in matchInfoDict)
        {
            details += pair.Key + ";" + pair.Value + ";";
        }
        details = details.Remove(details.Length - 1);
        PlayerPrefs.SetString("MatchInfo", details);
    }

    #endregion;

    #region MatchEvent
    
    void matchChanged(GPGTurnBasedMatch match)
    {
        if(match == null)
        {
            Debug.Log("-- match is null");
            return;
        }                
        // The dictionary is only touched when it is the local player's turn.
        if (match.isLocalPlayersTurn)
        {
            if ((match.status == GPGTurnBasedMatchStatus.Active) && !matchInfoDict.ContainsKey(match.matchId) && matchInfoDict.Count < 0 && !GameData.isPremium)
            {
                Debug.Log("-- set _currentMatch to null");
                Debug.Log("-- matchInfoDict.Count:" + matchInfoDict.Count.ToString());
                _currentMatch = null;
                if (GameController.GetCurrentGameState() == GameController.gameState.startMenu)
                {
                    Debug.Log("-- show challenge panel1");
                    resultPanel.ui_challenge.SetActive(true);
                    resultPanel.panel.SetActive(true);
                    Debug.Log("-- show challenge panel1");
                }                
                return;
            }

            // Record a match the first time it reaches the local player while active or still
            // auto-matching, with its round still unknown.
            if ((match.status == GPGTurnBasedMatchStatus.Active || match.status == GPGTurnBasedMatchStatus.AutoMatching) && !matchInfoDict.ContainsKey(match.matchId))
            {
                matchInfoDict.Add(match.matchId, -1);
                SaveMatchInfo();
            }
        }

        // The match's data, or an empty payload that clears turnList for a match with none yet, is
        // decoded before ViewGame reads turnList.
        _currentMatch = match;
        if (_currentMatch == null)
        {
            Debug.Log("--_currentMatch is null in matchChanged 1");
        }
        else
        {
            Debug.Log("--_currentMatch is not null in matchChanged 1");
        }
        if (_currentMatch.matchData != null && _currentMatch.matchData.Length > 0)
        {
            Debug.Log("_currentMatch.matchData.Length " + _currentMatch.matchData.Length);
            OnLoadMatchDataEvent(_currentMatch.matchData);
        }else
        {
            byte[] initialByte = new byte[0];
            initialByte.Initialize();
            OnLoadMatchDataEvent(initialByte);

            if (_currentMatch == null)
            {
                Debug.Log("--_currentMatch is null in matchChanged 2");
            }
            else
            {
                Debug.Log("--_currentMatch is not null in matchChanged 2");
            }
        }
                
        // Invoke calls ViewGame by name after 0.5 s. ViewGame reads _currentMatch at that moment,
        // so another matchChanged inside the delay replaces the match it shows.
        Invoke("ViewGame", .5f);

        if (_currentMatch == null)
        {
            Debug.Log("--_currentMatch is null in matchChanged 3");
        }
        else
        {
            Debug.Log("--_currentMatch is not null in matchChanged 3");
        }
    }

    /// <summary>
    /// Advances the current match's stored round by one, saves, and clears _currentMatch. The match
    /// must already have an entry in matchInfoDict.
    /// </summary>
    void EndTurnWithNextParticipantFinishedEvent()
    {
        Debug.Log("Finished turn " + _currentMatch.matchId + " " + matchInfoDict[_currentMatch.matchId]);
        matchInfoDict[_currentMatch.matchId]++;        
        SaveMatchInfo();       
        _currentMatch = null;
    }

    /// <summary>
    /// Only a successful takeTurn advances the stored round; a failure leaves it unchanged.
    /// </summary>
    void OnTakeTurnCompletedEvent(bool didSucceed, string error)
    {
        if (didSucceed)
        {
            Debug.Log("Finished turn " + _currentMatch.matchId + " " + matchInfoDict[_currentMatch.matchId]);
            matchInfoDict[_currentMatch.matchId]++;
            SaveMatchInfo();
        }
    }
    #endregion

    #region Buttons
    
    public void DebugIDBeforeEndGame()
    {
        string localPlayerID = PlayGameServices.getLocalPlayerInfo().playerId;
        string nextPlayerID = null;
        //try to find pending participant id
        if (_currentMatch.availableAutoMatchSlots == 0)
        {
            GPGTurnBasedParticipant pendingPlayer = _currentMatch.players.Where(p => p.participantId != _currentMatch.localParticipantId).FirstOrDefault();
            if (pendingPlayer != null)
                nextPlayerID = pendingPlayer.participantId;
        }

        Debug.Log("-- Before End Game:");
        Debug.Log("-- _currentMatch.localParticipantId:" + _currentMatch.localParticipantId);
        Debug.Log("-- _currentMatch.pendingParticipantId:" + _currentMatch.pendingParticipantId);
        Debug.Log("-- pendingParticipantId:"+nextPlayerID);
    }

    public void DizzyEndMatch()
    {
        string localPlayerID = PlayGameServices.getLocalPlayerInfo().playerId;
        string nextPlayerID = null;
        //try to find pending participant id
        if (_currentMatch.availableAutoMatchSlots == 0)
        {
            GPGTurnBasedParticipant pendingPlayer = _currentMatch.players.Where(p => p.participantId != _currentMatch.localParticipantId).FirstOrDefault();
            if (pendingPlayer != null)
                nextPlayerID = pendingPlayer.participantId;
        }        

        Debug.Log("End using pendingParticipantId: " + nextPlayerID);
        Debug.Log("-- _currentMatch.localParticipantId:" + _currentMatch.localParticipantId);
        Debug.Log("-- _currentMatch.pendingParticipantId:" + _currentMatch.pendingParticipantId);
        Debug.Log("-- pendingParticipantId:" + nextPlayerID);

        // ChallengeResult is mapped to results for both participants: Draw, Player1Win (local
        // player wins) or Player2Win (opponent wins). Any other value sends an empty list.
        List<GPGTurnBasedParticipantResult> result = new List<GPGTurnBasedParticipantResult>();

        if (resultPanel.ChallengeResult == "Draw")
        {
            Debug.Log("-- GPGDraw");
            result.Add(new GPGTurnBasedParticipantResult(_currentMatch.localParticipantId, GPGTurnBasedParticipantResultStatus.GPGDraw));
            result.Add(new GPGTurnBasedParticipantResult(nextPlayerID, GPGTurnBasedParticipantResultStatus.GPGDraw));
        }
        else if (resultPanel.ChallengeResult == "Player1Win")
        {
            Debug.Log("-- GPGPlayer1win");
            result.Add(new GPGTurnBasedParticipantResult(_currentMatch.localParticipantId, GPGTurnBasedParticipantResultStatus.GPGWin));
            result.Add(new GPGTurnBasedParticipantResult(nextPlayerID, GPGTurnBasedParticipantResultStatus.GPGLost));
        }
        else if (resultPanel.ChallengeResult == "Player2Win")
        {
            Debug.Log("-- GPGPlayer2win");
            result.Add(new GPGTurnBasedParticipantResult(_currentMatch.localParticipantId, GPGTurnBasedParticipantResultStatus.GPGLost));
            result.Add(new GPGTurnBasedParticipantResult(nextPlayerID, GPGTurnBasedParticipantResultStatus.GPGWin));
        }
        Debug.Log("-- finishMatchWithData1");
        // Sends the serialized turnList as the match's final data.
        GPGTurnBasedMultiplayer.finishMatchWithData(_currentMatch.matchId, matchDataStringAsBytes(), result);
        Debug.Log("-- finishMatchWithData2");
    }
    public void EndMatch()
    {        
        Turn highestScoreTurn = null;
        int highestScore = 0;
        Dictionary<string, int> tallyRank = new Dictionary<string, int>();
        // Turns are scored in pairs (i, i+1), one point per pair. When the pair's first turnNum is
        // 0, the lower score takes the point; otherwise the higher does. Ties go to i+1 in round 0
        // and to i otherwise. Example: A=10 and B=20 in round 0 gives A the point; the same scores
        // in round 1 give B the point.
        for(int i = 0; i < turnList.Count; i+= 2)
        {
            if(!tallyRank.ContainsKey(turnList[i].playerID))
                tallyRank.Add(turnList[i].playerID, 0);
            if(!tallyRank.ContainsKey(turnList[i + 1].playerID))
                tallyRank.Add(turnList[i + 1].playerID, 0);

            if(turnList[i].turnNum == 0)
            {
                if(turnList[i].score < turnList[i + 1].score)
                    tallyRank[turnList[i].playerID]++;                
                else
                    tallyRank[turnList[i + 1].playerID]++;
            }
            else
            {
                 if(turnList[i].score < turnList[i + 1].score)
                    tallyRank[turnList[i + 1].playerID]++;                
                else
                    tallyRank[turnList[i].playerID]++;               
            }
        }        

        int finalHighest = 0;
        string winnerID = string.Empty;
        // A player only replaces the winner with a strictly higher tally, so a tie keeps the one
        // met first. If all tallies are zero, winnerID stays empty and the local player is
        // reported as lost.
        foreach(KeyValuePair<string, int> pair in tallyRank)
        {
            if(finalHighest < pair.Value)
            {
                winnerID = pair.Key;
                finalHighest = pair.Value;
            }
        }

        string localPlayerID = PlayGameServices.getLocalPlayerInfo().playerId;
        string nextPlayerID = null;
        //try to find pending participant id
        if(_currentMatch.availableAutoMatchSlots == 0)
        {
            GPGTurnBasedParticipant pendingPlayer = _currentMatch.players.Where(p => p.participantId != _currentMatch.localParticipantId).FirstOrDefault();
            if(pendingPlayer != null)
                nextPlayerID = pendingPlayer.participantId;
        }        
        
        Debug.Log("End using pendingParticipantId: " + nextPlayerID);

        List<GPGTurnBasedParticipantResult> result = new List<GPGTurnBasedParticipantResult>();

        // winnerID is a player ID taken from the turns, so it is compared with the local player
        // ID, not a participant ID.
        if(winnerID == localPlayerID)
        {
            result.Add(new GPGTurnBasedParticipantResult( _currentMatch.localParticipantId, GPGTurnBasedParticipantResultStatus.GPGWin));
            result.Add(new GPGTurnBasedParticipantResult(nextPlayerID, GPGTurnBasedParticipantResultStatus.GPGLost));
        }else
        {
            result.Add(new GPGTurnBasedParticipantResult(_currentMatch.localParticipantId, GPGTurnBasedParticipantResultStatus.GPGLost));
            result.Add(new GPGTurnBasedParticipantResult(nextPlayerID, GPGTurnBasedParticipantResultStatus.GPGWin));
        }
        Debug.Log("-- finishMatchWithData1");
        GPGTurnBasedMultiplayer.finishMatchWithData(_currentMatch.matchId, matchDataStringAsBytes(), result);
        Debug.Log("-- finishMatchWithData2");
        _currentMatch = null;
    }

    public static void LoadMatches()
    {
        Debug.Log("-- loadmatches");
        // Results arrive later through OnLoadMatchesEvent. invitationNum is zeroed before the
        // invite check so invitation events count afresh.
        GPGTurnBasedMultiplayer.loadAllMatches();
        TurnBaseController.invitationNum = 0;
        if (PlayGameServices.isSignedIn())
        {
            GPGTurnBasedMultiplayer.checkForInvitesAndMatches();
        }
    }

    public static void FindChallenge()
    {
        Debug.Log("--showPlayerSelector 1--");
        // Without sign-in this only starts authentication, whose success handler loads matches;
        // the selector needs a second call.
        if (!PlayGameServices.isSignedIn())
        {
            Debug.Log("--authenticate 1--");
            PlayGameServices.authenticate();
            Debug.Log("--authenticate 2--");
        }
        else
        {
            GPGTurnBasedMultiplayer.showPlayerSelector(1, 1); //challenge
            Debug.Log("--showPlayerSelector 2--");
        }
    }

    public static void FindCurrentChallenge()
    {
        if (!PlayGameServices.isSignedIn())
        {
            PlayGameServices.authenticate();            
        }        
        // The inbox is requested even right after authenticate is called.
        GPGTurnBasedMultiplayer.showInbox();
    }
    
    #endregion

    public static void EndTurnWithScore(int score)
    {
        instance._EndTurnWithScore(score);
    }

    void _EndTurnWithScore(int score)
    {        
        Debug.Log("-- in _EndTurnWithScore");
        //update match info
        if (isInChallengeGame)
        {           
            isChallengeGameOver = true;
        }
        isInChallengeGame = false;

        // The score goes to the last turn, the one StartGame appended for this play.
        turnList[turnList.Count - 1].score = score;
        GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.ChallengePanel);
        resultPanel.UpdateRoundUI(turnList, false, false, true);
        Debug.Log("-- turnList.Count:" + turnList.Count.ToString());
        DebugIDBeforeEndGame();
        // Six turns, three rounds of two players, finish the match instead of passing the turn.
        if (turnList.Count >= 6)
        {
            Debug.Log("-- EndMatch1");
            DizzyEndMatch();
            Debug.Log("-- EndMatch2");
            return;
        }            

        //end turn via GPG SDK
        string localPlayerID = PlayGameServices.getLocalPlayerInfo().playerId;
        string nextPlayerID = null;
        //try to find pending participant id
        if (_currentMatch.availableAutoMatchSlots == 0)
        {
            GPGTurnBasedParticipant pendingPlayer = _currentMatch.players.Where(p => p.participantId != _currentMatch.localParticipantId).FirstOrDefault();
            if (pendingPlayer != null)
                nextPlayerID = pendingPlayer.participantId;
        }

        Debug.Log("Take Turn using pendingParticipantId: " + nextPlayerID);

        // With open auto-match slots, nextPlayerID is null when the turn is taken.
        GPGTurnBasedMultiplayer.takeTurn(_currentMatch.matchId, matchDataStringAsBytes(), nextPlayerID); //end turn
        
    }

    byte[] matchDataStringAsBytes()
    {
        string matchDataText = string.Empty;
        foreach(Turn turn in turnList)
        {
            // Each turn becomes "playerID;score;turnNum;turnLevel;", and the final separator is
            // removed before UTF-8 encoding.
            matchDataText += turn.playerID + ";" + turn.score + ";" + turn.turnNum + ";" + turn.turnLevel + ";";
        }
        matchDataText = matchDataText.Remove(matchDataText.Length - 1);
        return UTF8Encoding.UTF8.GetBytes(matchDataText);
    }

    void ViewGame()
    {
        // When the stored round is unknown (-1) and at least two turns exist, it is inferred from
        // the last turnNum. If that turnNum appears once, its round is half played and the stored
        // round is turnNum - 1; otherwise that round is complete. Example: turnNums 1,1,2 store 1,
        // and 1,1,2,2 store 2.
        if (_currentMatch.isLocalPlayersTurn && matchInfoDict.ContainsKey(_currentMatch.matchId) && matchInfoDict[_currentMatch.matchId] == -1 && turnList.Count > 1)
        {
            int lastTurn = turnList[turnList.Count - 1].turnNum;
            int turnCount = turnList.FindAll(x => x.turnNum == lastTurn).Count;
            if (turnCount == 1)
            {
                matchInfoDict[_currentMatch.matchId] = lastTurn - 1;
            }
            else
            {
                matchInfoDict[_currentMatch.matchId] = lastTurn;
            }
            Debug.Log("Set matchInfoDict turn to: " + matchInfoDict[_currentMatch.matchId]);
            SaveMatchInfo();
        }
        GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.ChallengePanel);
        // The panel is told whether it is the local turn and whether the match is over (Complete,
        // Canceled or Deleted).
        resultPanel.UpdateRoundUI(turnList, _currentMatch.isLocalPlayersTurn, _currentMatch.status == GPGTurnBasedMatchStatus.Complete
            || _currentMatch.status == GPGTurnBasedMatchStatus.Canceled || _currentMatch.status == GPGTurnBasedMatchStatus.Deleted, false);
    }

    public void StartGame()
    {
        Debug.Log("-- StartGame");
        if (_currentMatch == null)
        {
            Debug.Log("-- _currentMatch is null");
        }
        // The quit path leaves the match, returns to the main menu, resets the round number and
        // reloads matches.
        if (resultPanel.isQuitButton())
        {
            Debug.Log("--leaveOutOfTurn1--");
            GPGTurnBasedMultiplayer.leaveOutOfTurn(_currentMatch.matchId);
            Debug.Log("--leaveOutOfTurn2--");
            // Quit 
            GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.MainMenu);
            GameController.GetInstance().ChallengeRoundNumber = 0;
            ChallengeBtn.getInstance().ChallengeButtonTweenControl();
            TurnBaseController.LoadMatches();
            return;
        }

        // A new level is rolled when there are no turns or the last turn is not the next round.
        // Otherwise the opponent's level for this round is reused. Example: stored round 1 and
        // last turnNum 2 reuse that turn's level; last turnNum 1 rolls Random.Range(0, 100), which
        // gives 0–99.
        bool generateNewLevel = false;
        if(turnList.Count == 0)
            generateNewLevel = true;
        else if (turnList[turnList.Count - 1].turnNum != matchInfoDict[_currentMatch.matchId] + 1)
            generateNewLevel = true;

        int difficulty = 0;
        if (generateNewLevel)
            difficulty = UnityEngine.Random.Range(0, 100);
        else
            difficulty = turnList[turnList.Count - 1].turnLevel;

        Debug.Log("Start Game with level " + difficulty + " " + matchInfoDict[_currentMatch.matchId]);
        Debug.Log("--Turnlist.Add1--");
        // Adds a score-0 turn for the next round; _EndTurnWithScore fills in the score. PlayMode
        // gets the same round number.
        turnList.Add(new Turn(PlayGameServices.getLocalPlayerInfo().playerId, 0, matchInfoDict[_currentMatch.matchId] + 1, difficulty));
        Debug.Log("--Turnlist.Add2--");
        PlayerPrefs.SetInt("PlayMode", matchInfoDict[_currentMatch.matchId] + 1);
        GameController.GetInstance().TapToStart();
        isInChallengeGame = true;
    }

    void OnInvitationReceived(GPGTurnBasedInvitation invitation)
    {
        // Each invitation raises the count and notifies listeners with zeros rather than the
        // current counts.
        invitationNum++;
        onActiveGameNumberChanged(0, 0);
        Debug.Log("OnInvitationReceived:"+invitationNum);
    }

    void OnInvitationReceived(string invitation)
    {
        invitationNum++;
        onActiveGameNumberChanged(0, 0);
        Debug.Log("OnInvitationReceived string: " + invitationNum);
    }
}
