using System;

/// <summary>
/// The road tutorial steps (0 start, 1 jump, 2 duck, 3 turn), each shown once and only after the
/// one before it, and the turn hints. Progress is kept in PlayerData when a run is prepared.
/// </summary>
public static class RoadTutorialController
{
	public const int LastTutorialIndex = 3;

	public static event Action<int, RoadCell.cellDirection> OnRoadTutorialTriggered;
	public static event Action<RoadCell.cellType, RoadCell.cellDirection> OnRoadHintTriggered;

	static int _latestTutorialTriggered = PlayerData.currentRoadTutorialProgress;

	public static int LatestTutorialTriggered {
		get {
			return _latestTutorialTriggered;
		}
		set {
			_latestTutorialTriggered = value;
		}
	}

	public static void TriggerTutorialIfNotShownYet(int step, RoadCell.cellDirection direction)
	{
		if(step!=_latestTutorialTriggered+1 || step>LastTutorialIndex)
		{
			return;
		}
		_latestTutorialTriggered = step;
		if(OnRoadTutorialTriggered!=null)
		{
			OnRoadTutorialTriggered(step, direction);
		}
	}

	public static void TriggerRoadHint(RoadCell.cellType type, RoadCell.cellDirection direction)
	{
		if(OnRoadHintTriggered!=null)
		{
			OnRoadHintTriggered(type, direction);
		}
	}

	public static void SaveTutorialsDone()
	{
		PlayerData.currentRoadTutorialProgress = _latestTutorialTriggered;
	}
}
