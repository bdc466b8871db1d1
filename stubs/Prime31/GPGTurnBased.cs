// Stand-in for Prime31's Google Play turn-based multiplayer (GPGTurnBasedMultiplayer, GPGTurnBasedManager and the
// match types): matches live in memory with their data and whose turn it is. The player selector makes a match
// with one other player; that player's turns are played only by a test's own call (PlayOtherTurn). Answers arrive
// as GPGTurnBasedManager events a second after the call, as on the device.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GPGTurnBasedMatchStatus { AutoMatching, Active, Complete, Canceled, Deleted }
public enum GPGTurnBasedUserMatchStatus { Invited, YourTurn, TheirTurn, DidComplete }
public enum GPGTurnBasedParticipantResultStatus { GPGWin, GPGLost, GPGDraw }

public class GPGTurnBasedParticipant
{
	public string participantId { get; private set; }
	internal GPGTurnBasedParticipant(string participantId) { this.participantId = participantId; }
}

public class GPGTurnBasedParticipantResult
{
	public string participantId { get; private set; }
	public GPGTurnBasedParticipantResultStatus result { get; private set; }
	public GPGTurnBasedParticipantResult(string participantId, GPGTurnBasedParticipantResultStatus result)
	{
		this.participantId = participantId;
		this.result = result;
	}
}

/// <summary>An invitation to someone else's match; nobody else can invite on this device.</summary>
public class GPGTurnBasedInvitation { }

/// <summary>A match as the device reports it: a copy, which later turns do not change.</summary>
public class GPGTurnBasedMatch
{
	public string matchId { get; internal set; }
	public GPGTurnBasedMatchStatus status { get; internal set; }
	public byte[] matchData { get; internal set; }
	public int availableAutoMatchSlots { get; internal set; }
	public List<GPGTurnBasedParticipant> players { get; internal set; }
	public string localParticipantId { get; internal set; }
	public string pendingParticipantId { get; internal set; }
	public bool isLocalPlayersTurn { get { return status == GPGTurnBasedMatchStatus.Active && pendingParticipantId == localParticipantId; } }
	public GPGTurnBasedUserMatchStatus userMatchStatus
	{
		get
		{
			if (status != GPGTurnBasedMatchStatus.Active) return GPGTurnBasedUserMatchStatus.DidComplete;
			return isLocalPlayersTurn ? GPGTurnBasedUserMatchStatus.YourTurn : GPGTurnBasedUserMatchStatus.TheirTurn;
		}
	}

	internal GPGTurnBasedMatch Copy()
	{
		var copy = (GPGTurnBasedMatch)MemberwiseClone();
		copy.matchData = matchData == null ? null : (byte[])matchData.Clone();
		copy.players = new List<GPGTurnBasedParticipant>(players);
		return copy;
	}

	public override string ToString() { return matchId + " (" + status + ", " + userMatchStatus + ")"; }
}

public static class GPGTurnBasedManager
{
	public static event Action<GPGTurnBasedMatch> matchChangedEvent;
	public static event Action<bool, string> dismissMatchCompletedEvent;
	public static event Action<bool, string> takeTurnCompletedEvent;
	public static event Action<bool, string, List<GPGTurnBasedMatch>> loadMatchesCompletedEvent;
	public static event Action<GPGTurnBasedInvitation> invitationReceivedEvent;
	public static event Action<string> onInvitationReceivedEvent;

	internal static void RaiseMatchChanged(GPGTurnBasedMatch match)
	{
		GPGManager.Post(() => { if (matchChangedEvent != null) matchChangedEvent(match); });
	}

	internal static void RaiseTakeTurnCompleted(bool succeeded, string error)
	{
		GPGManager.Post(() => { if (takeTurnCompletedEvent != null) takeTurnCompletedEvent(succeeded, error); });
	}

	internal static void RaiseLoadMatchesCompleted(bool succeeded, string error, List<GPGTurnBasedMatch> matches)
	{
		GPGManager.Post(() => { if (loadMatchesCompletedEvent != null) loadMatchesCompletedEvent(succeeded, error, matches); });
	}
}

public static class GPGTurnBasedMultiplayer
{
	const string LocalParticipant = "p_1", OtherParticipant = "p_2";
	static readonly List<GPGTurnBasedMatch> _matches = new List<GPGTurnBasedMatch>();
	static GPGTurnBasedMultiplayer() { Host.Resetting += () => _matches.Clear(); }

	static GPGTurnBasedMatch Find(string matchId) { return _matches.FirstOrDefault(m => m.matchId == matchId); }

	public static void loadAllMatches()
	{
		if (!PlayGameServices.isSignedIn())
			GPGTurnBasedManager.RaiseLoadMatchesCompleted(false, "Not signed in", new List<GPGTurnBasedMatch>());
		else
			GPGTurnBasedManager.RaiseLoadMatchesCompleted(true, null, _matches.Select(m => m.Copy()).ToList());
	}

	/// <summary>The device checks for invitations and matches the app was opened from: nobody else is here.</summary>
	public static void checkForInvitesAndMatches()
	{
		Debug.Log("[Play Games] No invitations");
	}

	/// <summary>The player picks one other player; the new match starts on the local player's turn.</summary>
	public static void showPlayerSelector(int minPlayersToPick, int maxPlayersToPick)
	{
		if (!PlayGameServices.isSignedIn())
		{
			Debug.Log("[Play Games] Player selector: not signed in");
			return;
		}
		var match = new GPGTurnBasedMatch {
			matchId = "match-" + (_matches.Count + 1),
			status = GPGTurnBasedMatchStatus.Active,
			players = new List<GPGTurnBasedParticipant> { new GPGTurnBasedParticipant(LocalParticipant), new GPGTurnBasedParticipant(OtherParticipant) },
			localParticipantId = LocalParticipant,
			pendingParticipantId = LocalParticipant };
		_matches.Add(match);
		Debug.Log("[Play Games] Player selector: new match " + match);
		GPGTurnBasedManager.RaiseMatchChanged(match.Copy());
	}

	/// <summary>The player picks the first match on their turn, which the device hands back as a changed match.</summary>
	public static void showInbox()
	{
		Debug.Log("[Play Games] Inbox: " + (_matches.Count == 0 ? "no matches" : string.Join(", ", _matches)));
		GPGTurnBasedMatch pick = _matches.FirstOrDefault(m => m.isLocalPlayersTurn);
		if (pick != null) GPGTurnBasedManager.RaiseMatchChanged(pick.Copy());
	}

	public static void takeTurn(string matchId, byte[] matchData, string pendingParticipantId)
	{
		GPGTurnBasedMatch match = Find(matchId);
		string error = match == null ? "No match " + matchId
			: !match.isLocalPlayersTurn ? "Not your turn in " + matchId
			: !match.players.Any(p => p.participantId == pendingParticipantId) ? "No participant " + pendingParticipantId : null;
		if (error == null)
		{
			match.matchData = matchData;
			match.pendingParticipantId = pendingParticipantId;
		}
		GPGTurnBasedManager.RaiseTakeTurnCompleted(error == null, error);
	}

	public static void finishMatchWithData(string matchId, byte[] matchData, List<GPGTurnBasedParticipantResult> results)
	{
		GPGTurnBasedMatch match = Find(matchId);
		if (match == null || !match.isLocalPlayersTurn)
		{
			Debug.Log("[Play Games] Cannot finish " + matchId + ": not your turn");
			return;
		}
		match.matchData = matchData;
		match.status = GPGTurnBasedMatchStatus.Complete;
		match.pendingParticipantId = null;
		Debug.Log("[Play Games] Finished " + matchId + ": " + string.Join(", ", results.Select(r => r.participantId + " " + r.result)));
	}

	public static void leaveOutOfTurn(string matchId)
	{
		GPGTurnBasedMatch match = Find(matchId);
		if (match == null || match.status != GPGTurnBasedMatchStatus.Active) return;
		match.status = GPGTurnBasedMatchStatus.Canceled;
		match.pendingParticipantId = null;
		Debug.Log("[Play Games] Left " + matchId);
	}

	/// <summary>Test side: the other player takes their turn, leaving this data, and passes the turn back to the local
	/// player; the device reports the changed match a second later.</summary>
	public static void PlayOtherTurn(string matchId, byte[] matchData)
	{
		GPGTurnBasedMatch match = Find(matchId);
		if (match == null || match.status != GPGTurnBasedMatchStatus.Active || match.isLocalPlayersTurn)
			throw new InvalidOperationException("It is not the other player's turn in " + matchId);
		match.matchData = matchData;
		match.pendingParticipantId = LocalParticipant;
		GPGTurnBasedManager.RaiseMatchChanged(match.Copy());
	}
}
