/*
 * Places pooled bomb prefabs on road cells and takes them back. Awake registers the single shared
 * instance, Start builds one StaticModel_Pool per prefab, and getPool maps a cell's type to its
 * pool, with left and right variants sharing one. attachbombsToCell rolls a chance, fetches an
 * item from the matching pool and records its instance on the cell. releasebombs later uses that
 * recorded instance and the cell's type to find the item and return it.
 */
using UnityEngine;

public class BombsController : MonoBehaviour {
	static BombsController _instance;
	/// <summary>
	/// Number of instances each pool is initialised with; all thirteen pools use this same count.
	/// </summary>
	public int poolInstanceCount;
	
	/// <summary>
	/// Prefabs assigned in the inspector, one per pool; createPools hands each to its matching
	/// pool.
	/// </summary>
	public GameObject bombTile_Switch;
	public GameObject bombTile_I;
	public GameObject bombTile_I_Half;
	public GameObject bombTile_I_Half_Front;
	public GameObject bombTile_I_Half_Rear;
	public GameObject bombTile_I_Half_Both;
	public GameObject bombTile_I_Half_Wide;
	public GameObject bombTile_I_Broken;
	public GameObject bombTile_I_Jump;
	public GameObject bombTile_I_JumpDuck;
    public GameObject bombTile_I_Duck;
	public GameObject bombTile_L;
	public GameObject bombTile_T;
	
	/// <summary>
	/// These stay null until Start runs createPools, so getPool returns null for every type before
	/// then.
	/// </summary>
	StaticModel_Pool _bombTiles_Switch;
	StaticModel_Pool _bombTiles_I;
	StaticModel_Pool _bombTiles_I_Half;
	StaticModel_Pool _bombTiles_I_Half_Front;
	StaticModel_Pool _bombTiles_I_Half_Rear;
	StaticModel_Pool _bombTiles_I_Half_Both;
	StaticModel_Pool _bombTiles_I_Half_Wide;
	StaticModel_Pool _bombTiles_I_Broken;
	StaticModel_Pool _bombTiles_I_Jump;
	StaticModel_Pool _bombTiles_I_JumpDuck;
    StaticModel_Pool _bombTiles_I_Duck;
	StaticModel_Pool _bombTiles_L;
	StaticModel_Pool _bombTiles_T;
	
	public StaticModel_Pool bombTiles_Switch { get { return _bombTiles_Switch; } }
	public StaticModel_Pool bombTiles_I { get { return _bombTiles_I; } }
	public StaticModel_Pool bombTiles_I_Half { get { return _bombTiles_I_Half; } }
	public StaticModel_Pool bombTiles_I_Half_Front { get { return _bombTiles_I_Half_Front; } }
	public StaticModel_Pool bombTiles_I_Half_Rear { get { return _bombTiles_I_Half_Rear; } }
	public StaticModel_Pool bombTiles_I_Half_Both { get { return _bombTiles_I_Half_Both; } }
	public StaticModel_Pool bombTiles_I_Half_Wide { get { return _bombTiles_I_Half_Wide; } }
	public StaticModel_Pool bombTiles_I_Broken { get { return _bombTiles_I_Broken; } }
	public StaticModel_Pool bombTiles_I_Jump { get { return _bombTiles_I_Jump; } }
	public StaticModel_Pool bombTiles_I_JumpDuck { get { return _bombTiles_I_JumpDuck; } }
    public StaticModel_Pool bombTiles_I_Duck { get { return _bombTiles_I_Duck; } }
	public StaticModel_Pool bombTiles_L { get { return _bombTiles_L; } }
	public StaticModel_Pool bombTiles_T { get { return _bombTiles_T; } }
	
	
	// Singleton
	public static BombsController GetInstance ()
	{
		// Logs when called before any Awake has set the instance, and still returns null in that
		// case.
		if (_instance == null)
		{
			Debug.LogError("BombsController uninitialized");
		}
		
		return _instance;
	}
	
	void Awake ()
	{
		// Set in Awake, so other objects can reach it from their Start, while the pools themselves
		// only exist after this object's Start.
		_instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		createPools ();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Random.Range(0f, 1f) is compared with half of obstacleAppearChance: with a chance of 0.6 the
	/// threshold is 0.3, so about three eligible cells in ten get a bomb. A cell type with no pool,
	/// including any call made before the pools are built, returns before the roll.
	/// </summary>
	public void attachbombsToCell (RoadCell cell)
	{
		// Only on coin-free cells, at half the obstacle chance, so power-ups and incidents still find free cells.
		if (cell.coinObject != null || getPool (cell.type) == null || Random.Range (0f, 1f) > GlobalSettings.GetInstance ().obstacleAppearChance * 0.5f)
			return;
		// The item's instance is moved onto the cell mesh's position and rotation and stored on
		// cell.bombObject, which is what releasebombs later matches on; a null item leaves the
		// cell without a bomb.
		StaticModel_PoolItem i = fetchTile (cell.type);
		if (i == null)
			return;
		i.prefabInstance.transform.position = cell.mesh.transform.position;
		i.prefabInstance.transform.rotation = cell.mesh.transform.rotation;
		cell.bombObject = i.prefabInstance;
	}
	
	/// <summary>
	/// Looks the pool up again from cell.type, so the cell must keep the type it had when the bomb
	/// was attached for the item to be found; with no matching item nothing is released.
	/// </summary>
	public void releasebombs (RoadCell cell)
	{
		StaticModel_Pool pool;
		pool = getPool(cell.type);
		
		IPoolItem i = pool.items.Find(delegate(IPoolItem inst){ return inst.prefabInstance == cell.bombObject; });
		if (i != null)
		{
			pool.release (i);
		}
	}
	
	/// <summary>
	/// Builds a fresh pool for each prefab with poolInstanceCount items; calling it again replaces
	/// every pool reference.
	/// </summary>
	public void createPools ()
	{
		_bombTiles_Switch = new StaticModel_Pool ();
		_bombTiles_Switch.initialise (poolInstanceCount, bombTile_Switch);
		_bombTiles_I = new StaticModel_Pool ();
		_bombTiles_I.initialise (poolInstanceCount, bombTile_I);
		_bombTiles_I_Half = new StaticModel_Pool ();
		_bombTiles_I_Half.initialise (poolInstanceCount, bombTile_I_Half);
		_bombTiles_I_Half_Front = new StaticModel_Pool ();
		_bombTiles_I_Half_Front.initialise (poolInstanceCount, bombTile_I_Half_Front);
		_bombTiles_I_Half_Rear = new StaticModel_Pool ();
		_bombTiles_I_Half_Rear.initialise (poolInstanceCount, bombTile_I_Half_Rear);
		_bombTiles_I_Half_Both = new StaticModel_Pool ();
		_bombTiles_I_Half_Both.initialise (poolInstanceCount, bombTile_I_Half_Both);
		_bombTiles_I_Half_Wide = new StaticModel_Pool ();
		_bombTiles_I_Half_Wide.initialise (poolInstanceCount, bombTile_I_Half_Wide);
		_bombTiles_I_Broken = new StaticModel_Pool ();
		_bombTiles_I_Broken.initialise (poolInstanceCount, bombTile_I_Broken);
		_bombTiles_I_Jump = new StaticModel_Pool ();
		_bombTiles_I_Jump.initialise (poolInstanceCount, bombTile_I_Jump);
		_bombTiles_I_JumpDuck = new StaticModel_Pool ();
		_bombTiles_I_JumpDuck.initialise (poolInstanceCount, bombTile_I_JumpDuck);
        _bombTiles_I_Duck = new StaticModel_Pool ();
		_bombTiles_I_Duck.initialise (poolInstanceCount, bombTile_I_Duck);		
		_bombTiles_L = new StaticModel_Pool ();
		_bombTiles_L.initialise (poolInstanceCount, bombTile_L);
		_bombTiles_T = new StaticModel_Pool ();
		_bombTiles_T.initialise (poolInstanceCount, bombTile_T);
	}
	
	/// <summary>
	/// Returns whatever the cell type's pool hands out, cast to StaticModel_PoolItem;
	/// attachbombsToCell checks the result for null.
	/// </summary>
	public StaticModel_PoolItem fetchTile (RoadCell.cellType cellType)
	{
		StaticModel_Pool pool = getPool (cellType);
		
		return (StaticModel_PoolItem) pool.fetch();
	}
	
	/// <summary>
	/// Left and right variants of each half tile share one pool, for example I_Tile_Half_L and
	/// I_Tile_Half_R both map to bombTiles_I_Half. Any type not listed returns null, which
	/// attachbombsToCell treats as a cell that never gets a bomb.
	/// </summary>
	StaticModel_Pool getPool (RoadCell.cellType cellType)
	{
		switch (cellType)
		{
		case RoadCell.cellType.I_Tile_Switch:	
			return bombTiles_Switch;
		case RoadCell.cellType.I_Tile:	
			return bombTiles_I;
		case RoadCell.cellType.I_Tile_Half_L:	
			return bombTiles_I_Half;
		case RoadCell.cellType.I_Tile_Half_R:	
			return bombTiles_I_Half;
		case RoadCell.cellType.I_Tile_Half_Front_L:	
			return bombTiles_I_Half_Front;
		case RoadCell.cellType.I_Tile_Half_Front_R:	
			return bombTiles_I_Half_Front;
		case RoadCell.cellType.I_Tile_Half_Rear_L:	
			return bombTiles_I_Half_Rear;
		case RoadCell.cellType.I_Tile_Half_Rear_R:	
			return bombTiles_I_Half_Rear;
		case RoadCell.cellType.I_Tile_Half_Both_L:	
			return bombTiles_I_Half_Both;
		case RoadCell.cellType.I_Tile_Half_Both_R:	
			return bombTiles_I_Half_Both;
		case RoadCell.cellType.I_Tile_Half_Wide_L:	
			return bombTiles_I_Half_Wide;
		case RoadCell.cellType.I_Tile_Half_Wide_R:	
			return bombTiles_I_Half_Wide;
		case RoadCell.cellType.I_Tile_Broken:	
			return bombTiles_I_Broken;
		case RoadCell.cellType.I_Tile_Jump:	
			return bombTiles_I_Jump;
		case RoadCell.cellType.I_Tile_JumpDuck:	
			return bombTiles_I_JumpDuck;
		case RoadCell.cellType.I_Tile_Duck:	
			return bombTiles_I_Duck;
		case RoadCell.cellType.L_Tile:	
			return bombTiles_L;
		case RoadCell.cellType.T_Tile:	
			return bombTiles_T;
		}
		return null;
	}
}
