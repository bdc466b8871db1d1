using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One square tile of the endless road, CELL_SIZE on a side, with its centre at position. North is
/// +z (Vector3.forward) and east is +x. A runner crosses a cell as progress goes from 0 (entry
/// edge) to 1 (exit edge). On a corner or T-junction it runs straight to the centre and turns there,
/// at progress 0.5. Cells are pooled by RoadController: initialise takes one into use and reset
/// frees it again.
/// </summary>
public class RoadCell
{
	// A corner X_Y is entered heading X and left heading Y; a T X_T is entered heading X and left
	// to either side of X.
	public enum cellDirection
	{
		north = 0,
		east = 1,
		south = 2,
		west = 3,
		north_east = 4,
		north_west = 5,
		east_north = 6,
		east_south = 7,
		south_east = 8,
		south_west = 9,
		west_north = 10,
		west_south = 11,
		north_T = 12,
		east_T = 13,
		south_T = 14,
		west_T = 15,
	}

	// RoadController unlocks the types in this order (it casts 0..16 to this enum): 0 is the plain
	// straight, then jump, duck and corner, as the road tutorial steps 1-3 expect. I_Tile_Half_Wide_R,
	// past the cap of 16, is never laid at random. Opening, tunnel and ERROR types come last.
	public enum cellType
	{
		I_Tile = 0,
		I_Tile_Jump = 1,
		I_Tile_Duck = 2,
		L_Tile = 3,
		I_Tile_Switch = 4,
		I_Tile_JumpDuck = 5,
		I_Tile_Broken = 6,
		I_Tile_Half_L = 7,
		I_Tile_Half_R = 8,
		I_Tile_Half_Front_L = 9,
		I_Tile_Half_Front_R = 10,
		I_Tile_Half_Rear_L = 11,
		I_Tile_Half_Rear_R = 12,
		I_Tile_Half_Both_L = 13,
		I_Tile_Half_Both_R = 14,
		I_Tile_Half_Wide_L = 15,
		T_Tile = 16,
		I_Tile_Half_Wide_R = 17,
		Opening_Tile = 18,
		I_Tile_Tunnel = 19,
		I_Tile_TunnelInterior = 20,
		ERROR = 21,
	}

	const float CELL_SIZE = 6f;

	// [entry heading, exit heading] -> corner; a straight where there is no such corner.
	static readonly cellDirection[,] _corners = {
		{ cellDirection.north, cellDirection.north_east, cellDirection.north, cellDirection.north_west },
		{ cellDirection.east_north, cellDirection.east, cellDirection.east_south, cellDirection.east },
		{ cellDirection.south, cellDirection.south_east, cellDirection.south, cellDirection.south_west },
		{ cellDirection.west_north, cellDirection.west, cellDirection.west_south, cellDirection.west } };
	static readonly cellDirection[] _junctions = { cellDirection.north_T, cellDirection.east_T, cellDirection.south_T, cellDirection.west_T };

	public Vector3 position;
	public cellType type;
	public cellDirection direction;
	public bool visited;
	public bool current;
	public bool inUse;
	public bool isTunnelInterior;
	public string cellMessage = string.Empty;
	public int roadThemesIndex;
	public RoadTheme.roadThemeSubSet roadThemeSubSet;

	public GameObject mesh;
	public GameObject decoArch;
	public List<GameObject> decoObject = new List<GameObject>();
	public GameObject coinObject;
	public GameObject bombObject;
	public PowerupsController.PowerupType powerupType = PowerupsController.PowerupType.NONE;
	public IncidentController.IncidentType incidentType = IncidentController.IncidentType.NONE;

	public RoadCell neighbourN;
	public RoadCell neighbourS;
	public RoadCell neighbourE;
	public RoadCell neighbourW;

	public RoadCellCollider cellCollider;

	/// <summary>
	/// Takes the cell into use offset away from previous (at offset itself when there is none),
	/// links the two on that side and lays the mesh there, turned to fit dir.
	/// </summary>
	public void initialise(GameObject mesh, Vector3 offset, cellDirection dir, cellType type, RoadTheme.roadThemeSubSet subSet, RoadCell previous, int themeIndex)
	{
		this.mesh = mesh;
		this.type = type;
		direction = dir;
		roadThemeSubSet = subSet;
		roadThemesIndex = themeIndex;
		position = offset;
		if(previous!=null)
		{
			position += previous.position;
			cellDirection side = headingOf(offset);
			previous.setNeighbour(side, this);
			setNeighbour(getOppositeDirection(side), previous);
		}
		if(mesh!=null)
		{
			mesh.transform.position = position;
			mesh.transform.rotation = GetMeshOrientation(dir, type, subSet);
		}
		cellCollider = new RoadCellCollider(this);
		inUse = true;
	}

	/// <summary>
	/// Frees the cell: unlinks it from its neighbours and clears what was laid on it. The mesh and
	/// pickups must already have gone back to their pools.
	/// </summary>
	public void reset()
	{
		for (int i = 0; i < 4; i++)
		{
			cellDirection side = (cellDirection)i;
			RoadCell other = getNeighbour(side);
			if(other!=null && other.getNeighbour(getOppositeDirection(side))==this)
			{
				other.setNeighbour(getOppositeDirection(side), null);
			}
			setNeighbour(side, null);
		}
		mesh = null;
		decoArch = null;
		decoObject.Clear();
		coinObject = null;
		bombObject = null;
		powerupType = PowerupsController.PowerupType.NONE;
		incidentType = IncidentController.IncidentType.NONE;
		cellMessage = string.Empty;
		cellCollider = null;
		visited = false;
		current = false;
		isTunnelInterior = false;
		inUse = false;
	}

	public bool isNeighbourOf(RoadCell cell)
	{
		return cell!=null && (neighbourN==cell || neighbourS==cell || neighbourE==cell || neighbourW==cell);
	}

	/// <summary>
	/// The cell a runner reaches leaving this one heading dir. A heading that is no way out (after a
	/// missed turn) takes the cell's own exit, or the branch a T-junction is left by.
	/// </summary>
	public RoadCell getNext(cellDirection dir)
	{
		if(!isValidTurnDirection(dir))
		{
			dir = isJunction(direction) ? takenBranch() : exitOf(direction);
		}
		return getNeighbour(dir);
	}

	/// <summary>
	/// True when dir is a way out of this cell: the straight ahead, the corner's exit, or either
	/// side of a T-junction.
	/// </summary>
	public bool isValidTurnDirection(cellDirection dir)
	{
		if(isJunction(direction))
		{
			return dir==turn(entryOf(direction), -1) || dir==turn(entryOf(direction), 1);
		}
		return dir==exitOf(direction);
	}

	/// <summary>
	/// The heading at progress: the entry heading up to the centre, then the exit. Past the centre
	/// of a T-junction that is pending if it is a branch, else the branch the road goes on by.
	/// </summary>
	public cellDirection getCellProgressDirection(float progress, cellDirection cur, cellDirection pending)
	{
		if(progress<0.5f)
		{
			return entryOf(direction);
		}
		if(!isJunction(direction))
		{
			return exitOf(direction);
		}
		return isValidTurnDirection(pending) ? pending : takenBranch();
	}

	/// <summary>
	/// The point on the road at progress; values below 0 or above 1 carry on straight beyond the
	/// edges (a chaser trailing the player's cell).
	/// </summary>
	public Vector3 getCellProgressPosition(float progress, cellDirection cur, cellDirection pending)
	{
		return position + toVector(getCellProgressDirection(progress, cur, pending)) * ((progress - 0.5f) * CELL_SIZE);
	}

	public Quaternion getCellProgressRotation(float progress, cellDirection cur, cellDirection pending)
	{
		return Quaternion.Euler(0f, 90f * (int)getCellProgressDirection(progress, cur, pending), 0f);
	}

	/// <summary>
	/// The reverse of a direction: a heading turned round, a corner or T-junction travelled the
	/// other way.
	/// </summary>
	public static cellDirection getOppositeDirection(cellDirection dir)
	{
		if(isJunction(dir))
		{
			return _junctions[(int)turn(entryOf(dir), 2)];
		}
		return _corners[(int)turn(exitOf(dir), 2), (int)turn(entryOf(dir), 2)];
	}

	/// <summary>
	/// Where the cell after previous goes, relative to previous: one cell on past its exit (the left
	/// branch of a T-junction; GetRelativeMeshPositionT picks a branch).
	/// </summary>
	public static Vector3 GetRelativeMeshPosition(RoadCell previous)
	{
		return toVector(exitOf(previous.direction)) * CELL_SIZE;
	}

	public static Vector3 GetRelativeMeshPositionT(RoadCell junction, cellDirection branch)
	{
		return toVector(entryOf(branch)) * CELL_SIZE;
	}

	/// <summary>
	/// A side of the cell with room for decoration: left or right of a straight, ahead of a
	/// T-junction, ahead of or outside a corner. Picked at random where there are two.
	/// </summary>
	public static Vector3 getValidDecoDirection(RoadCell cell)
	{
		cellDirection entry = entryOf(cell.direction);
		if(isJunction(cell.direction))
		{
			return toVector(entry);
		}
		if(entry!=exitOf(cell.direction))
		{
			return toVector(Random.Range(0, 2)==0 ? entry : turn(exitOf(cell.direction), 2));
		}
		return toVector(turn(entry, Random.Range(0, 2)==0 ? -1 : 1));
	}

	/// <summary>
	/// Meshes are modelled for a runner heading north: straights and T-junctions along the
	/// heading, a corner turning right (north_east). A left-hand corner is that mesh turned a
	/// quarter further.
	/// </summary>
	public static Quaternion GetMeshOrientation(cellDirection dir, cellType type, RoadTheme.roadThemeSubSet subSet)
	{
		cellDirection entry = entryOf(dir);
		float angle = 90f * (int)entry;
		if(exitOf(dir)==turn(entry, -1) && !isJunction(dir))
		{
			angle += 90f;
		}
		return Quaternion.Euler(0f, angle, 0f);
	}

	// The branch a T-junction is left by: the left one unless it is missing or was given up
	// (RoadController marks the branch not taken visited).
	cellDirection takenBranch()
	{
		cellDirection left = turn(entryOf(direction), -1);
		RoadCell branch = getNeighbour(left);
		return (branch==null || (branch.visited && !branch.current)) ? turn(entryOf(direction), 1) : left;
	}

	RoadCell getNeighbour(cellDirection side)
	{
		switch (side)
		{
		case cellDirection.north: return neighbourN;
		case cellDirection.east: return neighbourE;
		case cellDirection.south: return neighbourS;
		case cellDirection.west: return neighbourW;
		}
		return null;
	}

	void setNeighbour(cellDirection side, RoadCell cell)
	{
		switch (side)
		{
		case cellDirection.north: neighbourN = cell; break;
		case cellDirection.east: neighbourE = cell; break;
		case cellDirection.south: neighbourS = cell; break;
		case cellDirection.west: neighbourW = cell; break;
		}
	}

	static bool isJunction(cellDirection dir)
	{
		return dir>=cellDirection.north_T;
	}

	// Heading on entering the cell.
	static cellDirection entryOf(cellDirection dir)
	{
		switch (dir)
		{
		case cellDirection.north_east: case cellDirection.north_west: case cellDirection.north_T: return cellDirection.north;
		case cellDirection.east_north: case cellDirection.east_south: case cellDirection.east_T: return cellDirection.east;
		case cellDirection.south_east: case cellDirection.south_west: case cellDirection.south_T: return cellDirection.south;
		case cellDirection.west_north: case cellDirection.west_south: case cellDirection.west_T: return cellDirection.west;
		}
		return dir;
	}

	// Heading on leaving the cell; the left branch for a T-junction.
	static cellDirection exitOf(cellDirection dir)
	{
		switch (dir)
		{
		case cellDirection.east_north: case cellDirection.west_north: return cellDirection.north;
		case cellDirection.north_east: case cellDirection.south_east: return cellDirection.east;
		case cellDirection.east_south: case cellDirection.west_south: return cellDirection.south;
		case cellDirection.north_west: case cellDirection.south_west: return cellDirection.west;
		}
		return isJunction(dir) ? turn(entryOf(dir), -1) : dir;
	}

	// A heading turned clockwise by quarters (negative: to the left).
	static cellDirection turn(cellDirection heading, int quarters)
	{
		return (cellDirection)(((int)heading + quarters + 4) % 4);
	}

	static Vector3 toVector(cellDirection heading)
	{
		switch (heading)
		{
		case cellDirection.east: return Vector3.right;
		case cellDirection.south: return Vector3.back;
		case cellDirection.west: return Vector3.left;
		}
		return Vector3.forward;
	}

	static cellDirection headingOf(Vector3 v)
	{
		if(Mathf.Abs(v.x)>Mathf.Abs(v.z))
		{
			return v.x>0f ? cellDirection.east : cellDirection.west;
		}
		return v.z>0f ? cellDirection.north : cellDirection.south;
	}
}
