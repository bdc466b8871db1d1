using UnityEngine;
using Result = PlayerController.playerCollisionResult;

/// <summary>
/// The collisions of one road cell: what a runner crossing it hits, from the cell's type and bomb
/// and what the runner is doing there. Hazards sit across the middle of the cell (progress 0.5).
/// Heights are above the road (a jump peaks at 1); lean is the sideways tilt (at most 0.4, positive
/// to the right).
/// </summary>
public class RoadCellCollider
{
	const float RIDE_HEIGHT = 0.8f;	// runners are lifted this far above the cell
	const float AIRBORNE = 0.05f;	// clears a hole
	const float HURDLE = 0.4f;		// clears a jump obstacle or a bomb
	const float LEAN = 0.2f;		// keeps to the half of the road left standing
	const float LEAN_WIDE = 0.3f;	// the same where the hole is wider
	const float SLIP = 0.1f;		// short of the lean by less than this: a stumble, not a fall
	const float GAP_LIP = 0.62f;	// landing past this in a gap catches the far edge

	RoadCell _cell;
	bool _playerHit;

	public RoadCellCollider(RoadCell cell)
	{
		_cell = cell;
	}

	/// <summary>
	/// Past the centre, a heading that is no way out of the cell is noTurn. Otherwise the first
	/// hazard the player fails on this cell is reported once; the rest of the cell is then clear.
	/// </summary>
	public Result getCollisionResult(PlayerController player)
	{
		if(player.cellProgress>0.5f && !_cell.isValidTurnDirection(player.pendingDirection))
		{
			return Result.noTurn;
		}
		if(_playerHit)
		{
			return Result.none;
		}
		Result result = getResult(player.cellProgress, heightOf(player.transform), player.currentAction==PlayerController.playerAction.sliding, player.tiltEnable ? player.tilt : 0f);
		_playerHit = result!=Result.none;
		return result;
	}

	/// <summary>
	/// The chaser cannot lean; from the start of the cell it jumps the hazard ahead, or ducks under
	/// a duck obstacle (its own jump and duck, reached by message). Returns what it hits.
	/// </summary>
	public Result getCollisionResult(ChaserController chaser)
	{
		Result ahead = getResult(0.5f, 0f, false, 0f);
		if(ahead!=Result.none && chaser.cellProgress>=0f && chaser.cellProgress<0.5f)
		{
			chaser.SendMessage(ahead==Result.noDuck ? "duck" : "jump", SendMessageOptions.DontRequireReceiver);
		}
		return getResult(chaser.cellProgress, heightOf(chaser.transform), chaser.currentAction==ChaserController.chaserAction.sliding, 0f);
	}

	Result getResult(float progress, float height, bool ducking, float lean)
	{
		Result result = Result.none;
		bool atObstacle = progress>=0.4f && progress<=0.6f;
		switch (_cell.type)
		{
		case RoadCell.cellType.I_Tile_Jump:
			if(atObstacle && height<HURDLE) result = Result.noJumpObstacle;
			break;
		case RoadCell.cellType.I_Tile_JumpDuck:
			if(atObstacle && height<HURDLE && !ducking) result = Result.noJumpObstacle;
			break;
		case RoadCell.cellType.I_Tile_Duck:
			if(atObstacle && !ducking) result = Result.noDuck;
			break;
		case RoadCell.cellType.I_Tile_Broken:
			// Still on the ground over the gap: fell in. Coming down in it: hit the far edge, or
			// caught it and stumbled when already near it.
			if(progress>=0.3f && progress<=0.7f && height<AIRBORNE)
			{
				result = Mathf.Abs(height)<0.001f ? Result.noJumpGap : progress>=GAP_LIP ? Result.NoJumpGapOnlyJust : Result.noJumpGapAlmost;
			}
			break;
		// _L / _R: the left / right half of the road is left standing; lean onto it.
		case RoadCell.cellType.I_Tile_Half_L: result = overHole(progress, 0.25f, 0.75f, height, -lean, LEAN); break;
		case RoadCell.cellType.I_Tile_Half_R: result = overHole(progress, 0.25f, 0.75f, height, lean, LEAN); break;
		case RoadCell.cellType.I_Tile_Half_Front_L: result = overHole(progress, 0f, 0.5f, height, -lean, LEAN); break;
		case RoadCell.cellType.I_Tile_Half_Front_R: result = overHole(progress, 0f, 0.5f, height, lean, LEAN); break;
		case RoadCell.cellType.I_Tile_Half_Rear_L: result = overHole(progress, 0.5f, 1f, height, -lean, LEAN); break;
		case RoadCell.cellType.I_Tile_Half_Rear_R: result = overHole(progress, 0.5f, 1f, height, lean, LEAN); break;
		case RoadCell.cellType.I_Tile_Half_Both_L: result = overHole(progress, 0f, 1f, height, -lean, LEAN); break;
		case RoadCell.cellType.I_Tile_Half_Both_R: result = overHole(progress, 0f, 1f, height, lean, LEAN); break;
		case RoadCell.cellType.I_Tile_Half_Wide_L: result = overHole(progress, 0.25f, 0.75f, height, -lean, LEAN_WIDE); break;
		case RoadCell.cellType.I_Tile_Half_Wide_R: result = overHole(progress, 0.25f, 0.75f, height, lean, LEAN_WIDE); break;
		}
		// A bomb on the centre line: jump it or lean past it.
		if(result==Result.none && _cell.bombObject!=null && progress>=0.45f && progress<=0.55f && height<HURDLE && Mathf.Abs(lean)<LEAN)
		{
			result = Result.hitBomb;
		}
		return result;
	}

	static Result overHole(float progress, float from, float to, float height, float leanToRoad, float need)
	{
		if(progress<from || progress>to || height>=AIRBORNE || leanToRoad>=need)
		{
			return Result.none;
		}
		return leanToRoad>=need-SLIP ? Result.noLeanStumble : Result.noLean;
	}

	float heightOf(Transform runner)
	{
		return runner.position.y - _cell.position.y - RIDE_HEIGHT;
	}
}
