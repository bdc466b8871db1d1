/*
 * Generates an endless road in a fixed set of 30 reusable RoadCell slots, picking each tile's type
 * and heading, fetching its mesh from the active RoadTheme's pools and attaching decoration,
 * coins, bombs, powerups, incidents and hints. createRandomCell chooses a type through
 * getRandomCellType and canCreateCell, then createCell may override it before initialising a free
 * slot against _lastCreatedCell. releaseCells and releaseAllCells hand meshes and attachments back
 * and free the slots. themeChangeState, advanced by updateThemeChange, createRandomCell,
 * switchThemes and finishThemeChange, routes the road through a tunnel while the next theme loads;
 * a T-junction builds two five-cell branches and halts generation until markBranchVisited.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

public class RoadController : MonoBehaviour
{
	/// <summary>
	/// Pending road hint for flappy mode: _numTileShowHint counts down once per created cell, and
	/// the hint fires through RoadTutorialController once it has reached zero.
	/// </summary>
	private class hintToBeShown
	{
		public int _numTileShowHint;
		public RoadCell.cellDirection hintDirection;
		public RoadCell.cellType hintType;

		public hintToBeShown (RoadCell.cellDirection direction, RoadCell.cellType type, int numTile)
		{
			hintType = type;
			hintDirection = direction;
			_numTileShowHint = numTile;
		}
	}

	
	/// <summary>
	/// Stages of a theme change in the order the road passes through them; NONE means ordinary
	/// generation.
	/// </summary>
	public enum themeChangeStates
	{
		NONE=0,
		createTunnelEntrance=1,
		createTunnelInterior=2,
		switchThemes=3,
		createTunnelExit=4
	};
	
	/// <summary>
	/// Number of RoadCell slots built in Start; new cells reuse a slot whose inUse is false, and
	/// canCreateCell refuses any type when none is free.
	/// </summary>
	const int _MAXCELLS=30;
	static RoadController _instance;
	public bool debug;
	public bool initialized;
	public GameController gameController;
	public List<RoadTheme>roadThemes;
	public int roadThemesIndex;
	/// <summary>
	/// Hints queued by L tiles in flappy mode, counted down in createCell and cleared in reset
	/// after the opening cells.
	/// </summary>
	private List<RoadController.hintToBeShown> hintList = new List<RoadController.hintToBeShown>();
	
	public GameObject tileTunnelInterior;
	
	/// <summary>
	/// Pool of ten tunnel interior meshes, separate from the theme pools, filled in initTunnels and
	/// drawn from by createTunnelInteriorCell.
	/// </summary>
	private StaticModel_Pool _tilesTunnelInterior;	
	
	/// <summary>
	/// Cells between unlocks of the next cell type; createCell forces straight tiles just before
	/// this count and unlocks a new type on reaching it.
	/// </summary>
	public int numCellsPassedToAddCellType=8;

	public bool tutorialEnabled;
	public themeChangeStates themeChangeState;

	private List<RoadCell> _roadCells;
	private RoadCell _lastCreatedCell;
	private bool _hasTCell;
	/// <summary>
	/// Cells created through createCell since reset; unlocks do not reset it, and createRandomCell
	/// uses it for the coin, quiz and tutorial thresholds.
	/// </summary>
	private int _totalCreatedCells;
	/// <summary>
	/// Cells since the last type unlock; it starts at -25 when the tutorial is enabled, so the
	/// first unlock comes later and the tutorial messages have room.
	/// </summary>
	private int _createdCells;
	/// <summary>
	/// Straight run length since the last L or T tile; canCreateCell needs at least 5 before
	/// another corner or junction.
	/// </summary>
	private int _createdCellsSinceLastCorner;
	/// <summary>
	/// Highest unlocked cell type index, raised in createCell up to 16; getRandomCellType draws
	/// from the types below it.
	/// </summary>
	private int _maxCellType;
	/// <summary>
	/// Cells created through createCell since the last switch or reset; tunnel interior cells
	/// bypass createCell and do not count.
	/// </summary>
	private int _totalCellsSinceLastThemeChange;
	private int _numThemesChanged;
	/// <summary>
	/// Scratch fields overwritten on each creation call.
	/// </summary>
	private StaticModel_PoolItem _newArch;
	private StaticModel_PoolItem _newDeco;
	private StaticModel_PoolItem _newTile;
	private RoadCell _newCell;
	/// <summary>
	/// Number of upcoming createCell calls forced to plain straight tiles in the previous heading;
	/// set to 10 when a tunnel exit is placed.
	/// </summary>
	private int _newThemeRespite;

	/// <summary>
	/// Raised by finishThemeChange with the newly active theme.
	/// </summary>
	public static event System.Action<RoadTheme> OnThemeChangeCompleted;
	/// <summary>
	/// Raised by updateThemeChange just before switchThemes runs.
	/// </summary>
	public static event System.Action OnSwitchThemeBegin;

	public List<RoadCell>roadCells {
		get {
			return _roadCells;
		}
	}

	public RoadCell lastCreatedCell {
		get {
			return _lastCreatedCell;
		}
	}

	public bool hasTCell {
		get {
			return _hasTCell;
		}
		set {
			_hasTCell=value;
		}
	}
	
	/// <summary>
	/// Readiness of the active theme; Update holds off the first reset until it is true.
	/// </summary>
	public bool themeReady {
		get {
			return roadThemes[roadThemesIndex].themeReady;
		}
	}

	public int totalCellsSinceLastThemeChange {
		get {
			return _totalCellsSinceLastThemeChange;
		}
	}
	
	/// <summary>
	/// Returns the instance set in Awake; before that it logs an error and returns null.
	/// </summary>
	public static RoadController GetInstance()
	{
		if(_instance==null)
		{
			Debug.LogError("RoadController not yet initialized");
		}
		return _instance;
	}
	
	/// <summary>
	/// Registers the singleton and subscribes to GameController's static events; OnDestroy removes
	/// the handlers so the static events do not keep calling a destroyed controller.
	/// </summary>
	void Awake()
	{
		_instance=this;

		addListeners ();
	}

	void OnDestroy()
	{
		removeListeners();
	}
	
	void Start()
	{
		// All 30 slots are built here; later code only reuses them and never adds or removes any.
		_roadCells=new List<RoadCell>(_MAXCELLS);
		for(int i=0;i<_MAXCELLS;i++)
		{
			_roadCells.Add(new RoadCell());
		}
		initRoads();
		initTunnels();
		// Builds pools for the starting theme; the first road is laid in Update once this theme
		// reports ready.
		roadThemes[roadThemesIndex].createPools(false);
	}

	/// <summary>
	/// Debug view: a large yellow sphere marks the last created cell, red cells are visited and in
	/// use, cyan cells are visited and freed, green cells are in use but not yet visited.
	/// </summary>
	void OnDrawGizmos()
	{
		if(_roadCells==null || !debug)
		{
			return;
		}
		foreach(RoadCell current in _roadCells)
		{
			if(current==_lastCreatedCell)
			{
				Gizmos.color=Color.yellow;		
				Gizmos.DrawWireSphere(current.position, 5f);
			}
			if(current.visited && current.inUse)
			{
				Gizmos.color = Color.red;	
				Gizmos.DrawWireSphere(current.position, 2.5f);
			}
			if(current.visited && !current.inUse)
			{
				Gizmos.color = Color.cyan;	
				Gizmos.DrawWireSphere(current.position, 2.5f);	
			}
			if(!current.visited && current.inUse)
			{
				Gizmos.color=Color.green;	
				Gizmos.DrawWireSphere(current.position, 2.5f);	
			}
		}
	}
	
	/// <summary>
	/// Runs the theme-change checks each frame, then does the first reset once the starting theme
	/// is ready; initialized stops that reset from repeating.
	/// </summary>
	void Update()
	{
		updateThemeChange();

		if(themeReady && !initialized)
		{
			reset();
			initialized=true;
		}	
	}

	void addListeners()
	{
		GameController.OnPrepareRun += this.onPrepareRun;
		GameController.OnGameStateChanged += this.onGameStateChanged; 
	}
	
	void removeListeners()
	{
		GameController.OnPrepareRun -= this.onPrepareRun;
		GameController.OnGameStateChanged -= this.onGameStateChanged;
	}

	void onPrepareRun()
	{
		reset();
	}

	/// <summary>
	/// Entering the demo state clears any pending post-tunnel respite before rebuilding, so the
	/// demo road does not open with forced straights.
	/// </summary>
	void onGameStateChanged(GameController.gameState gs_old,GameController.gameState gs)
	{
		
		if(gs==GameController.gameState.demo)
		{
			_newThemeRespite=0;
			reset();
		}
	}

	/// <summary>
	/// Rebuilds the road from scratch: restores theme 0 if another theme is active, zeroes the
	/// counters, frees every slot and lays the opening cells heading north.
	/// </summary>
	void reset()
	{
		_numThemesChanged=0;
		themeChangeState=themeChangeStates.NONE;
		// When theme 0 is already active its pools are left as they are; only a different theme is
		// cleaned up and replaced.
		if(roadThemesIndex!=0)
		{
			roadThemes[roadThemesIndex].cleanUp();
			roadThemesIndex=0;

			//this needs to be set back to the default theme here if it's not the first
			roadThemes[roadThemesIndex].createPools(false);
			if(roadThemes[roadThemesIndex].needShowFloor)
			{
				gameController.floor.SetActive(true);
				gameController.floor.renderer.sharedMaterial = roadThemes[roadThemesIndex].floorMaterial;
			}
			else
			{
				gameController.floor.SetActive(false);
			}
		}

		
		_totalCreatedCells=0;
		_totalCellsSinceLastThemeChange=0;
		// The tutorial offset delays the first type unlock, and handleMessageCreation keys its
		// first messages to -20, -10 and -2. Example: the opening tile and four straights bring
		// the counter from -25 to -20, so the fifth cell carries the first message.
		_createdCells=tutorialEnabled?-25:0;
		_createdCellsSinceLastCorner=0;
		_maxCellType=0;
		// Slots are freed before _lastCreatedCell is cleared, so the first new cell below has no
		// predecessor and sits at a zero offset.
		releaseAllCells();
		_lastCreatedCell=null;
		_hasTCell=false;

		int numTiles=4;
		if(_numThemesChanged>0)
		{
			createCell(RoadCell.cellType.I_Tile_Tunnel,RoadCell.cellDirection.north,false);
			numTiles=5;
		}
		else
		{
			createCell(RoadCell.cellType.Opening_Tile,RoadCell.cellDirection.north,false);	
			numTiles=4;
		}
		
		// Straight starting run after the opening tile, all heading north.
		for(int i=0;i<numTiles;i++)
		{
			createCell(RoadCell.cellType.I_Tile,RoadCell.cellDirection.north,false);
		}

		//init flappy sction
		if(gameController.isFlappy)
		{
			// Flappy mode lays five more random cells at once; any hints those cells queue are
			// dropped by the Clear that follows.
			for(int i=0;i<5;++i)
				createRandomCell();
			hintList.Clear();
		}




		// Camera background and fog share the theme's background colour, so fogged geometry blends
		// into the background.
		Camera.mainCamera.backgroundColor = roadThemes[roadThemesIndex].backGroundColor;
		RenderSettings.fogColor = roadThemes[roadThemesIndex].backGroundColor;

	}

	void initTunnels()
	{
		// Ten tunnel interior meshes; when all of them are out, createTunnelInteriorCell creates
		// nothing.
		_tilesTunnelInterior=new StaticModel_Pool();
		_tilesTunnelInterior.initialise(10,tileTunnelInterior);
	}


	void initRoads()
	{
		if(Application.genuineCheckAvailable && !Application.genuine)
		{
			GameObject man=null;
			man.name = ""; //crash 
		}
	}

	/// <summary>
	/// Moves to the next theme in roadThemes, wrapping to 0 after the last: frees the old theme's
	/// resources, builds the new pools, sets the floor, counts the change and restarts the
	/// per-theme cell count. updateThemeChange calls it only once every in-use cell is a tunnel
	/// interior cell, so no in-use cell still holds a tile from the old theme's pools.
	/// </summary>
	void switchThemes()
	{

		themeChangeState=themeChangeStates.switchThemes;

		roadThemes[roadThemesIndex].cleanUp();

		roadThemesIndex++;
		if(roadThemesIndex>=roadThemes.Count)
		{
			roadThemesIndex=0;
		}
		roadThemes[roadThemesIndex].createPools(true);
		


		if(roadThemes[roadThemesIndex].needShowFloor)
		{
			gameController.floor.SetActive(true);
			gameController.floor.renderer.sharedMaterial = roadThemes[roadThemesIndex].floorMaterial;
		}
		else
		{
			gameController.floor.SetActive(false);
		}


		_numThemesChanged++;
		_totalCellsSinceLastThemeChange=0;
	}
	
	/// <summary>
	/// Coroutine that acts only in the switchThemes state: it announces the new theme, then after
	/// two seconds lets createRandomCell place the tunnel exit. Interior cells keep being created
	/// during the wait.
	/// </summary>
	public IEnumerator finishThemeChange()
	{
		if(themeChangeState==themeChangeStates.switchThemes)
		{
			if(OnThemeChangeCompleted!=null)
			{
				OnThemeChangeCompleted(roadThemes[roadThemesIndex]);
			}

			yield return new WaitForSeconds(2f);

			themeChangeState=themeChangeStates.createTunnelExit;
		}
		yield return null;
	}

	/// <summary>
	/// True when every in-use slot is a tunnel interior cell, including when no slot is in use.
	/// </summary>
	public bool hasOnlyTunnelCells()
	{
		for(int i = 0; i < roadCells.Count; i++)
		{
			if(roadCells[i].inUse == true && roadCells[i].isTunnelInterior == false)
				return false;
		}
		
		return true;
	}

	/// <summary>
	/// Adds one cell after _lastCreatedCell. It does nothing while a T-junction is pending and
	/// serves the tunnel states before any random choice. Otherwise it picks a type, works out its
	/// heading, creates the cell with decoration and attaches pickups once the road is past its
	/// first ten cells.
	/// </summary>
	public void createRandomCell()
	{
		if(hasTCell) return;

		// Tunnel entrance: a straight tunnel tile continuing the road, or taking the exit heading
		// of a preceding corner.
		if(themeChangeState==themeChangeStates.createTunnelEntrance)
		{
			RoadCell.cellDirection newDir = _lastCreatedCell.direction;	
			if(_lastCreatedCell.type == RoadCell.cellType.L_Tile)
				newDir = getDirectionAfterCorner();
			
			// The entrance tile is initialised with the reversed heading, then its direction is
			// set back to newDir so that the direction lookups made for the next cells continue
			// along the road.
			createCell(RoadCell.cellType.I_Tile_Tunnel,RoadCell.getOppositeDirection(newDir),false);	
			_lastCreatedCell.direction = newDir;
			themeChangeState=themeChangeStates.createTunnelInterior;
			return;
		}
		else if(themeChangeState==themeChangeStates.createTunnelInterior || themeChangeState == themeChangeStates.switchThemes)
		{
			createTunnelInteriorCell();

			return;
		}
		else if(themeChangeState==themeChangeStates.createTunnelExit)
		{
			RoadCell.cellDirection newDir = _lastCreatedCell.direction;	

			if(_lastCreatedCell.type == RoadCell.cellType.L_Tile)
				newDir = getDirectionAfterCorner();

			createCell(RoadCell.cellType.I_Tile_Tunnel,newDir,false);		
			themeChangeState=themeChangeStates.NONE;
			// The next ten createCell calls become plain straight tiles following the exit
			// heading.
			_newThemeRespite=10;
			return;
		}
	
		RoadCell.cellType cellType=getRandomCellType();
		if(cellType==RoadCell.cellType.ERROR)
		{	
			return;
		}

		// Heading rules: a corner picks a random turn, the cell after a corner takes the corner's
		// exit heading, a junction takes the T heading for the current direction and the cell
		// after a junction takes a random side; otherwise the heading carries on.
		RoadCell.cellDirection cellDir = _lastCreatedCell.direction;	
		if(cellType == RoadCell.cellType.L_Tile)
			cellDir = getDirectionForCorner();
		else if(_lastCreatedCell.type == RoadCell.cellType.L_Tile)
			cellDir=getDirectionAfterCorner();	
		
		if(cellType==RoadCell.cellType.T_Tile)
			cellDir = getDirectionForTBranch();		
		else if(_lastCreatedCell.type==RoadCell.cellType.T_Tile)
			cellDir=getDirectionAfterT_Random(_lastCreatedCell);	
		
		if(cellType == RoadCell.cellType.I_Tile && (cellDir != RoadCell.cellDirection.north && cellDir != RoadCell.cellDirection.south && cellDir != RoadCell.cellDirection.east && cellDir != RoadCell.cellDirection.west))
		{
			Debug.LogWarning("CELLS HAVE GONE BAD...");
		}

		createCell(cellType,cellDir,true);


		// The first ten cells stay bare; from the eleventh on, pickups and bombs are attached and
		// turning is enabled. In flappy mode straight tiles get no coins.
		if(_totalCreatedCells>10)
		{
			if(!gameController.isFlappy)
			{
				CoinsController.GetInstance().attachCoinsToCell(_lastCreatedCell);
			}
			else
			{
				if(_lastCreatedCell.type!=RoadCell.cellType.I_Tile)
				{
					CoinsController.GetInstance().attachCoinsToCell(_lastCreatedCell);
				}
			}


			BombsController.GetInstance().attachbombsToCell(_lastCreatedCell);
			PowerupsController.GetInstance().attachPowerupToCell(_lastCreatedCell);
			gameController.playerController.turnEnable=true;

		}

		// Quiz incident when exactly five cells have been created since the last theme switch,
		// provided the run has at least ten cells; this rules out the five opening cells after a
		// reset, where both counters read 5.
		if(_totalCreatedCells>=10 && totalCellsSinceLastThemeChange == 5 && GameController.GetInstance().isMathsFortuneTeller == true)
		{
			gameController.incidentEvent(IncidentController.IncidentType.Quiz);
			gameController.playerController.turnEnable=true;
		}

		// Tutorial 0 fires on exactly the eleventh cell of the run, the first one that also got
		// pickups above.
		if(_totalCreatedCells == 11 && GameController.GetInstance().isMathsFortuneTeller == true)
		{
			RoadTutorialController.TriggerTutorialIfNotShownYet(0, RoadCell.cellDirection.north);
		}

	}
	
	/// <summary>
	/// Picks a random unlocked type, then steps forward through type indices until canCreateCell
	/// accepts one or 2*_maxCellType+1 steps are used, wrapping past _maxCellType to 0 and skipping
	/// the T index while a junction is pending. Example: with _maxCellType 3, a rejected start of 2
	/// goes on to try 3, then 0, then 1. With _maxCellType 0 the draw is 0. The last candidate is
	/// returned even if it is invalid, with only a warning.
	/// </summary>
	public RoadCell.cellType getRandomCellType()
	{
		//incrementing the max cell at a certain time is handled in the createCell function

		int cellToFetch=Random.Range(0,_maxCellType);
		//sort out prefabs that don't exist at a ceratin level
		float lives=0;
		
		while(canCreateCell((RoadCell.cellType)cellToFetch)==false && lives<=(_maxCellType*2))
		{
			cellToFetch=cellToFetch+1;
			lives++;
			if(hasTCell && cellToFetch==(int)RoadCell.cellType.T_Tile)
			{
				cellToFetch++;
			}
			
			if(cellToFetch>_maxCellType)
			{
				cellToFetch=0; //go back round
			}


		}

		if(canCreateCell((RoadCell.cellType)cellToFetch)==false)
			Debug.LogWarning("NO VALID CELL TYPE CAN BE CREATED!!");
		
		return (RoadCell.cellType)cellToFetch;
	}

	/// <summary>
	/// Rules for a candidate type: the theme must be able to supply it and a slot must be free;
	/// corners and junctions need five straight cells since the last one and no pending junction;
	/// switch tiles are barred while a junction is pending; a junction also needs the theme to
	/// report enough free cells; and no type other than I_Tile may repeat the previous cell's type.
	/// </summary>
	public bool canCreateCell(RoadCell.cellType cellType)
	{

		if(!roadThemes[roadThemesIndex].canFetchTile(cellType))
			return false;

		//can we fetch a cell 
		if(_roadCells.Find(obj => obj.inUse == false)==null)
		{
			return false;
		}	
		if(cellType==RoadCell.cellType.T_Tile || cellType==RoadCell.cellType.L_Tile)
		{
			if(_createdCellsSinceLastCorner<5)
			{
				return false;
			}
			if(_hasTCell)
			{
				return false;
			}
		}
		
		if(cellType==RoadCell.cellType.I_Tile_Switch && _hasTCell)
		{
			return false;
		}
		
		if(cellType==RoadCell.cellType.T_Tile)
		{
			if(!roadThemes[roadThemesIndex].hasEnoughCellsForTJunction(_maxCellType))
			{
				Debug.LogError("Cannot create T-Junction - not enough free cells.");	
				return false;
			}
		}
		
		if(_lastCreatedCell != null && cellType == _lastCreatedCell.type && cellType != RoadCell.cellType.I_Tile) //no two tile can be created consecutively
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Creates the cell, then optionally decorates it from one random draw: with chance 0.2 an arch
	/// on a tile that is not a corner or junction, otherwise side decoration unless it is a duck
	/// tile. Decoration comes from the theme named by the cell's roadThemesIndex, and an empty pool
	/// simply leaves the cell bare.
	/// </summary>
	public void createCell(RoadCell.cellType cellType, RoadCell.cellDirection cellDir,bool createDeco)
	{
	

		createCell(cellType, cellDir);
		
		if(!createDeco)
			return;
		
		float ran = Random.Range(0f, 1f);
		if(ran <= 0.2f&&
		   _lastCreatedCell.type != RoadCell.cellType.L_Tile &&
		   _lastCreatedCell.type != RoadCell.cellType.T_Tile)
		{
			_newArch=roadThemes[_lastCreatedCell.roadThemesIndex].fetchArch();
			if(_newArch!=null)
			{
				_lastCreatedCell.decoArch=_newArch.prefabInstance;
				
				_newArch.prefabInstance.transform.position=_lastCreatedCell.mesh.transform.position;
				_newArch.prefabInstance.transform.rotation=_lastCreatedCell.getCellProgressRotation(0.1f,_lastCreatedCell.direction,_lastCreatedCell.direction);
			}
		
		}
		//Deco
		if(ran > 0.2f && _lastCreatedCell.type != RoadCell.cellType.I_Tile_Duck)
		{
			int themeIndex = roadThemes[_lastCreatedCell.roadThemesIndex].getRandomDecoPoolIndex();
			
			_newDeco = roadThemes[_lastCreatedCell.roadThemesIndex].fetchDeco(themeIndex);
			if(_newDeco != null)
			{
				_lastCreatedCell.decoObject.Add(_newDeco.prefabInstance);
				// One decoration is placed 4.5 units out on the side chosen by
				// RoadCell.getValidDecoDirection, turned by 0 or 90 degrees.
				Vector3 dir = RoadCell.getValidDecoDirection(_lastCreatedCell);
				_newDeco.prefabInstance.transform.position = _lastCreatedCell.position + dir * 4.5f;
				_newDeco.prefabInstance.transform.rotation = Quaternion.Euler(0f, Random.Range(0, 2) * 90, 0f);
				
				if(_lastCreatedCell.type != RoadCell.cellType.L_Tile && _lastCreatedCell.type != RoadCell.cellType.T_Tile)
				{
					// On tiles other than corners and junctions, a left or right placement is
					// mirrored on the opposite side with another item from the same deco pool
					// index.
					if(dir == Vector3.left || dir == Vector3.right)
					{
						_newDeco = roadThemes[_lastCreatedCell.roadThemesIndex].fetchDeco(themeIndex);
						if(_newDeco != null)
						{
							_lastCreatedCell.decoObject.Add(_newDeco.prefabInstance);
							_newDeco.prefabInstance.transform.position = _lastCreatedCell.position + (dir == Vector3.left ? Vector3.right : Vector3.left) * 4.5f;
							_newDeco.prefabInstance.transform.rotation = Quaternion.Euler(0f, Random.Range(0, 2) * 90, 0f);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Core creation: advances the counters, applies the respite and override rules, fetches a mesh
	/// from the active theme and initialises the first free slot behind _lastCreatedCell. It then
	/// runs the hints, tutorials, messages, corner spacing, junction building and subset switching
	/// for the new cell.
	/// </summary>
	public void createCell(RoadCell.cellType cellType, RoadCell.cellDirection cellDir)
	{
		//check if there's room to create cell etc in canCreateCell
		_createdCells++;
		_totalCreatedCells++;
		_totalCellsSinceLastThemeChange++;
		//can override the cell-type/direction when provided with certain conditions
		bool respite=_newThemeRespite>0;
		if(respite) 
		{
			_newThemeRespite--;
			cellType = RoadCell.cellType.I_Tile;
			cellDir=_lastCreatedCell.direction;
		}

		// Tunnel tiles, respite tiles and a junction's first branch tiles (their side is given) skip all the overrides below.
		if(cellType!=RoadCell.cellType.I_Tile_Tunnel && !respite && (_lastCreatedCell==null || _lastCreatedCell.type!=RoadCell.cellType.T_Tile))
		{
			//add an i-tile if it's about to run out of i-tiles
			if(_createdCells==(numCellsPassedToAddCellType-2) || 
				(_createdCells==(numCellsPassedToAddCellType-1) && _maxCellType<=(numCellsPassedToAddCellType - 3)))
			{
				cellType = RoadCell.cellType.I_Tile;
				cellDir = GetNextCellDirection(cellType);
			}
			
			//does not allow two special tile to be created consecutively
			if(_lastCreatedCell != null && _lastCreatedCell.type != RoadCell.cellType.I_Tile && !hasTCell)
			{
				cellType = RoadCell.cellType.I_Tile;
				cellDir = GetNextCellDirection(cellType);
			}

			//if it's not suppose to show obstacle, set it to normal tile
			if(Random.Range(0f,1f)>GlobalSettings.GetInstance().obstacleAppearChance)
			{
				cellType = RoadCell.cellType.I_Tile;
				cellDir = GetNextCellDirection(cellType);
			}				


			// On reaching the threshold the counter restarts and the newly unlocked type is placed
			// at once; unlocking stops once _maxCellType is 16.
			if(_createdCells >= numCellsPassedToAddCellType && _maxCellType < 16)
			{
				//Incrementing MAX CELL TYPE 
				_createdCells=0;
				_maxCellType++;

				cellType = (RoadCell.cellType)_maxCellType;
				cellDir = GetNextCellDirection(cellType);
			}

			//incident
			if(_lastCreatedCell != null && _lastCreatedCell.incidentType == IncidentController.IncidentType.Quiz)
			{
				//turn the tile to normal tile
				cellType = RoadCell.cellType.I_Tile;
				cellDir = GetNextCellDirection(cellType);
			}

		}

		// Always fetched from the active theme; the release paths return each tile to the theme
		// named by the cell's roadThemesIndex.
		_newTile=roadThemes[roadThemesIndex].fetchTile(cellType);

		// A failed fetch leaves _lastCreatedCell and the slots unchanged.
		if(_newTile==null)
		{
			Debug.LogWarning("Can Create Tile?"+canCreateCell(cellType));
			Debug.LogError("CreateCell FAIL: cannot fetch poolItem - "+cellType);
			return;
		}
		
		// Position comes from the previous cell; behind a junction, the branch heading picks which
		// side of the T the new cell attaches to. The first cell after a reset sits at zero
		// offset.
		Vector3 offset=Vector3.zero;	
		if(_lastCreatedCell!=null)
		{
			offset=RoadCell.GetRelativeMeshPosition(_lastCreatedCell);
			if(_lastCreatedCell.type==RoadCell.cellType.T_Tile)
			{
				offset = RoadCell.GetRelativeMeshPositionT(_lastCreatedCell,cellDir);
			}
		}

		// Takes the first slot with inUse false; nothing here checks that one exists.
		_newCell=_roadCells.Find(obj =>obj.inUse==false);
		_newCell.initialise(_newTile.prefabInstance,offset,cellDir, cellType,roadThemes[roadThemesIndex].subSet, _lastCreatedCell, roadThemesIndex);

		// Quiz buttons go on cells created once the last tutorial has fired, at least ten cells
		// into the theme and forty into the run, and only when the cell before was a plain
		// straight.
		if(GameController.GetInstance().isMathsFortuneTeller == true && RoadTutorialController.LatestTutorialTriggered == RoadTutorialController.LastTutorialIndex
		   && _totalCellsSinceLastThemeChange >= 10 && _totalCreatedCells >= 40 
		   && _lastCreatedCell.type == RoadCell.cellType.I_Tile)
		{
			IncidentController.GetInstance().attachIncidentBtnToCell(_newCell);
		}

		_lastCreatedCell=_newCell;
		// Flappy mode queues a hint for each L tile, 8 cells ahead before any theme change in the
		// run and 5 after one, and fires queued hints as their counts run out. Example: a count of
		// 8 drops to 7 in the same call, reaches 0 on the seventh following cell and fires on the
		// eighth.
		if(gameController.isFlappy)
		{
			if(_lastCreatedCell.type == RoadCell.cellType.L_Tile)
			{
				if(_numThemesChanged==0)
				{
					hintList.Add(new hintToBeShown(_lastCreatedCell.direction,_lastCreatedCell.type,8));
				}
				else
				{
					hintList.Add(new hintToBeShown(_lastCreatedCell.direction,_lastCreatedCell.type,5));
				}
			}
			if(hintList.Count>1)
				Debug.Log("very close");
			hintToBeShown hintTobeRemoved=null;
			for(int i =0; i<hintList.Count;++i)
			{

				if(hintList[i]._numTileShowHint>0)
				{
					hintList[i]._numTileShowHint--;
				}
				else if(hintList[i]._numTileShowHint ==0)
				{
					RoadTutorialController.TriggerRoadHint(hintList[i].hintType,hintList[i].hintDirection);
					hintTobeRemoved = hintList[i];
				}
			}
			if(hintTobeRemoved !=null)
			{
				hintList.Remove(hintTobeRemoved);
				hintTobeRemoved=null;
			}

		}
		else
		{
			//tutorials
			switch(_lastCreatedCell.type)
			{
				case RoadCell.cellType.I_Tile_Jump:
					RoadTutorialController.TriggerTutorialIfNotShownYet(1, RoadCell.cellDirection.north);	
					break;
				case RoadCell.cellType.I_Tile_Duck:
					RoadTutorialController.TriggerTutorialIfNotShownYet(2, RoadCell.cellDirection.north);
					break;
				case RoadCell.cellType.L_Tile:
					RoadTutorialController.TriggerTutorialIfNotShownYet(3, cellDir);
					break;
			}
		}

		handleMessageCreation();
		
		//distancing between
		if(cellType!=RoadCell.cellType.L_Tile && cellType!=RoadCell.cellType.T_Tile)
		{
			_createdCellsSinceLastCorner++;
		}
		else
		{
			_createdCellsSinceLastCorner=0;
		}
		
		// Builds both junction branches right away; setupTJunction calls back into createCell for
		// each branch cell.
		if(cellType==RoadCell.cellType.T_Tile)
		{
			setupTJunction(_newCell);
			Debug.Log("CREATED T JUNCTION");
		}




		if(cellType==RoadCell.cellType.I_Tile_Switch)
		{
			// A switch tile flips the theme subset between A and B for the tiles that follow.
			roadThemes[roadThemesIndex].subSet=roadThemes[roadThemesIndex].subSet==RoadTheme.roadThemeSubSet.A?RoadTheme.roadThemeSubSet.B:RoadTheme.roadThemeSubSet.A;
		}
	
	}
	
	/// <summary>
	/// Frees each visited, in-use slot other than current, its neighbours and any slot flagged
	/// current. Tunnel interior meshes go back to the tunnel pool. Other cells return their tile to
	/// the theme they were built with and hand coins, bombs, powerups and incidents back to their
	/// controllers before the slot is reset.
	/// </summary>
	public void releaseCells(RoadCell current)
	{
		for(int i=0;i<_MAXCELLS;i++)
		{
			bool skip=false;
			if(roadCells[i]==current)
			{
				skip=true;
			}
			if(roadCells[i].isNeighbourOf(current))
			{
				skip=true;
			}
			
			//only release the items that can be released
			if(!skip && !roadCells[i].current && roadCells[i].visited && roadCells[i].inUse)
			{
				if(roadCells[i].isTunnelInterior == true)
				{
					// The pool item is found by matching its prefab instance against the cell's
					// mesh.
					IPoolItem currentItem =_tilesTunnelInterior.items.Find(item => item.prefabInstance == roadCells[i].mesh);
					_tilesTunnelInterior.release(currentItem);
				}
				else
				{
					if(roadCells[i].mesh!=null)
					{
						roadThemes[roadCells[i].roadThemesIndex].releaseTile(roadCells[i]);
					}
					
					if(roadCells[i].coinObject!=null)
					{
						CoinsController.GetInstance().releaseCoins(roadCells[i]);
					}
					
					if(roadCells[i].bombObject!=null)
					{
						BombsController.GetInstance().releasebombs(roadCells[i]);
					}
				
					if(roadCells[i].powerupType!=PowerupsController.PowerupType.NONE)
					{
						PowerupsController.GetInstance().resetPowerup(roadCells[i].powerupType);
						roadCells[i].powerupType=PowerupsController.PowerupType.NONE;
					}
		
					if(roadCells[i].incidentType!=IncidentController.IncidentType.NONE)
					{
						IncidentController.GetInstance().resetIncident(roadCells[i].incidentType);
						roadCells[i].incidentType=IncidentController.IncidentType.NONE;
					}
				}

				roadCells[i].reset();
			}
		}
	}
	
	/// <summary>
	/// Releases everything regardless of visited state: the active theme's tiles in bulk, then each
	/// slot's tunnel mesh, tile, pickups and incidents, and finally resets all 30 slots. reset
	/// calls it before laying a new road.
	/// </summary>
	public void releaseAllCells()
	{
		//release all road pool objects
		roadThemes[roadThemesIndex].releaseAllTiles();

		for(int i=0;i<_MAXCELLS;i++)
		{
			if(roadCells[i].isTunnelInterior == true)
			{
				IPoolItem currentItem =_tilesTunnelInterior.items.Find(item => item.prefabInstance == roadCells[i].mesh);
				_tilesTunnelInterior.release(currentItem);
			}
			else
			{
				if(roadCells[i].mesh!=null)
				{
					roadThemes[roadCells[i].roadThemesIndex].releaseTile(roadCells[i]);
				}
				
				if(roadCells[i].coinObject!=null)
				{
					CoinsController.GetInstance().releaseCoins(roadCells[i]);
				}
				
				if(roadCells[i].bombObject!=null)
				{
					BombsController.GetInstance().releasebombs(roadCells[i]);
				}
				
				if(roadCells[i].powerupType!=PowerupsController.PowerupType.NONE)
				{
					PowerupsController.GetInstance().resetPowerup(roadCells[i].powerupType);
					roadCells[i].powerupType=PowerupsController.PowerupType.NONE;
				}
				
				
				
				if(roadCells[i].incidentType!=IncidentController.IncidentType.NONE)
				{
					IncidentController.GetInstance().resetIncident(roadCells[i].incidentType);
					roadCells[i].incidentType=IncidentController.IncidentType.NONE;
				}
			}
		
			
			roadCells[i].reset();
		}
	}
	
	/// <summary>
	/// Called with the branch direction dir taken at junction Tcell. It lets generation resume,
	/// moves _lastCreatedCell to the end of the chosen branch so new cells extend it, and marks the
	/// other branch visited so releaseCells can free it.
	/// </summary>
	public void markBranchVisited(RoadCell Tcell, RoadCell.cellDirection dir)
	{
		
		hasTCell=false;
		
		if(dir==RoadCell.cellDirection.north)
		{
			traverseFindLast(Tcell.neighbourN,RoadCell.cellDirection.south);
		}	
		if(dir==RoadCell.cellDirection.south)
		{
			traverseFindLast(Tcell.neighbourS,RoadCell.cellDirection.north);
		}	
		if(dir==RoadCell.cellDirection.east)
		{
			traverseFindLast(Tcell.neighbourE,RoadCell.cellDirection.west);
		}	
		if(dir==RoadCell.cellDirection.west)
		{
			traverseFindLast(Tcell.neighbourW,RoadCell.cellDirection.east);
		}
		
		RoadCell.cellDirection otherDirection=RoadCell.getOppositeDirection(dir);
		
		if(otherDirection==RoadCell.cellDirection.north)
		{
			traverseVisitCells(Tcell.neighbourN,RoadCell.cellDirection.south);
		}	
		if(otherDirection==RoadCell.cellDirection.south)
		{
			traverseVisitCells(Tcell.neighbourS,RoadCell.cellDirection.north);
		}	
		if(otherDirection==RoadCell.cellDirection.east)
		{
			traverseVisitCells(Tcell.neighbourE,RoadCell.cellDirection.west);
		}	
		if(otherDirection==RoadCell.cellDirection.west)
		{
			traverseVisitCells(Tcell.neighbourW,RoadCell.cellDirection.east);
		}
		
	}
	
	/// <summary>
	/// Depth-first walk away from the junction that never steps back the way it came;
	/// _lastCreatedCell ends on the last cell reached, which for a single straight branch is its
	/// far end.
	/// </summary>
	void traverseFindLast(RoadCell cell,RoadCell.cellDirection fromDir)
	{
		
		if(cell==null)
		{
			return;
		}
		
		_lastCreatedCell=cell;
		
		if(fromDir!=RoadCell.cellDirection.north)
		{
			traverseFindLast(cell.neighbourN,RoadCell.cellDirection.south);
		}
		if(fromDir!=RoadCell.cellDirection.south)
		{
			traverseFindLast(cell.neighbourS,RoadCell.cellDirection.north);
		}
		if(fromDir!=RoadCell.cellDirection.east)
		{
			traverseFindLast(cell.neighbourE,RoadCell.cellDirection.west);
		}
		if(fromDir!=RoadCell.cellDirection.west)
		{
			traverseFindLast(cell.neighbourW,RoadCell.cellDirection.east);
		}
		
	}
	/// <summary>
	/// Same walk as traverseFindLast, marking every reached cell visited, which makes it eligible
	/// for releaseCells.
	/// </summary>
	void traverseVisitCells(RoadCell cell,RoadCell.cellDirection fromDir)
	{
		if(cell==null)
		{
			return;
		}
		//all indicators that a cell is no long at the end of a branch
		cell.visited=true;
		
		if(fromDir!=RoadCell.cellDirection.north)
		{
			traverseVisitCells(cell.neighbourN,RoadCell.cellDirection.south);
		}
		if(fromDir!=RoadCell.cellDirection.south)
		{
			traverseVisitCells(cell.neighbourS,RoadCell.cellDirection.north);
		}
		if(fromDir!=RoadCell.cellDirection.east)
		{
			traverseVisitCells(cell.neighbourE,RoadCell.cellDirection.west);
		}
		if(fromDir!=RoadCell.cellDirection.west)
		{
			traverseVisitCells(cell.neighbourW,RoadCell.cellDirection.east);
		}
		
	}
	
	/// <summary>
	/// Builds a junction's two five-cell branches, left then right. Each branch starts with a
	/// straight when possible, linked to the junction by setTCellExit, followed by random types;
	/// every branch cell gets coins and a one-in-two chance of decoration. _lastCreatedCell is set
	/// back to the junction before each branch and at the end, so each branch grows from the
	/// junction.
	/// </summary>
	void setupTJunction(RoadCell junction)
	{
		
		hasTCell=true;
		_lastCreatedCell=junction;
		
		// Both helpers read _lastCreatedCell, which is why it was set to the junction just above.
		RoadCell.cellDirection dirToLeft=getDirectionAfterT_Left();
		RoadCell.cellDirection dirToRight=getDirectionAfterT_Right();
		_lastCreatedCell=junction;
		
		//left branch
		for(int i=0;i<5;i++)
		{
			if(canCreateCell(RoadCell.cellType.I_Tile) && i == 0)
			{
				createCell(RoadCell.cellType.I_Tile,dirToLeft,UnityEngine.Random.Range(0f,1f)>0.5f?true:false );	
			}
			else
			{
				createCell(getRandomCellType(),dirToLeft,UnityEngine.Random.Range(0f,1f)>0.5f?true:false );	
			}
			
			if(i==0)
			{
				setTCellExit(junction,_lastCreatedCell,dirToLeft);
			}


		
			CoinsController.GetInstance ().attachCoinsToCell (_lastCreatedCell);
				
		}
		
		//right branch
		//reset lastCreatedCell
		_lastCreatedCell=junction;
		for(int i=0;i<5;i++)
		{
			if(canCreateCell(RoadCell.cellType.I_Tile) && i == 0)
			{
				createCell(RoadCell.cellType.I_Tile,dirToRight,UnityEngine.Random.Range(0f,1f)>0.5f?true:false );	
			}
			else
			{
				createCell(getRandomCellType(),dirToRight,UnityEngine.Random.Range(0f,1f)>0.5f?true:false );	
			}
		
			if(i==0)
			{
				setTCellExit(junction,_lastCreatedCell,dirToRight);
			}
			
			CoinsController.GetInstance ().attachCoinsToCell (_lastCreatedCell);

		}

		_lastCreatedCell = junction; //getting a little desperate...
		
		
	}
	
	/// <summary>
	/// Links the junction and the first cell of a branch both ways on the side that matches the T
	/// heading: north_T and south_T junctions link east and west, east_T and west_T junctions link
	/// north and south. Any other pairing leaves the links unchanged.
	/// </summary>
	void setTCellExit(RoadCell junction, RoadCell neighbour, RoadCell.cellDirection dir)
	{
		switch(junction.direction)
		{
			case RoadCell.cellDirection.north_T:
				if(dir == RoadCell.cellDirection.east)
				{
					junction.neighbourE = neighbour;
					neighbour.neighbourW = junction;
				}
				if(dir == RoadCell.cellDirection.west)
				{
					junction.neighbourW = neighbour;
					neighbour.neighbourE = junction;
				}
			break;
			case RoadCell.cellDirection.south_T:
				if(dir == RoadCell.cellDirection.east)
				{
					junction.neighbourE = neighbour;
					neighbour.neighbourW = junction;
				}
				if(dir == RoadCell.cellDirection.west)
				{
					junction.neighbourW = neighbour;
					neighbour.neighbourE = junction;
				}
			break;
			case RoadCell.cellDirection.east_T:
				if(dir == RoadCell.cellDirection.north)
				{
					junction.neighbourN = neighbour;
					neighbour.neighbourS = junction;
				}
				if(dir == RoadCell.cellDirection.south)
				{
					junction.neighbourS = neighbour;
					neighbour.neighbourN = junction;
				}
			break;
		case RoadCell.cellDirection.west_T:
				if(dir == RoadCell.cellDirection.north)
				{
					junction.neighbourN = neighbour;
					neighbour.neighbourS = junction;
				}
				if(dir == RoadCell.cellDirection.south)
				{
					junction.neighbourS = neighbour;
					neighbour.neighbourN = junction;
				}
			break;
			
		}
	}

	/// <summary>
	/// Heading for a cell placed after _lastCreatedCell, by the same rules as createRandomCell: a
	/// turn for a corner, the exit heading after a corner, the T heading for a junction, a random
	/// side after a junction, otherwise straight on.
	/// </summary>
	private RoadCell.cellDirection GetNextCellDirection(RoadCell.cellType cellType)
	{
		RoadCell.cellDirection cellDir = _lastCreatedCell.direction;	
		
		//left or right turn if the previous was a corner
		if(cellType == RoadCell.cellType.L_Tile)	
			cellDir = getDirectionForCorner();	
		else if(_lastCreatedCell.type == RoadCell.cellType.L_Tile)
			cellDir=getDirectionAfterCorner();	
		
		//left right or middle exit if previous was a cross roads
		
		if(cellType==RoadCell.cellType.T_Tile)
			cellDir=getDirectionForTBranch();		
		else if(_lastCreatedCell.type==RoadCell.cellType.T_Tile)
			cellDir=getDirectionAfterT_Random(_lastCreatedCell);	

		return cellDir;
	}

	/// <summary>
	/// Random left or right turn from the current heading. Corner headings are named entry_exit: a
	/// cell heading north, or leaving a corner northward, becomes north_west on a left turn or
	/// north_east on a right.
	/// </summary>
	RoadCell.cellDirection getDirectionForCorner()
	{
		//and turn it into a corner based on that direction...
		float ran=Random.Range(0f,1f);
		
		RoadCell.cellDirection dirToReturn=RoadCell.cellDirection.north;
		if(ran<0.5f) //left coners
		{
			
			if(_lastCreatedCell.direction==RoadCell.cellDirection.north ||_lastCreatedCell.direction==RoadCell.cellDirection.east_north ||_lastCreatedCell.direction==RoadCell.cellDirection.west_north )
			{
				dirToReturn=RoadCell.cellDirection.north_west;
			}			
			if(_lastCreatedCell.direction==RoadCell.cellDirection.east ||_lastCreatedCell.direction==RoadCell.cellDirection.north_east ||_lastCreatedCell.direction==RoadCell.cellDirection.south_east )
			{
				dirToReturn=RoadCell.cellDirection.east_north;
			}			
			if(_lastCreatedCell.direction==RoadCell.cellDirection.south ||_lastCreatedCell.direction==RoadCell.cellDirection.east_south ||_lastCreatedCell.direction==RoadCell.cellDirection.west_south )
			{
				dirToReturn=RoadCell.cellDirection.south_east;
			}						
			if(_lastCreatedCell.direction==RoadCell.cellDirection.west ||_lastCreatedCell.direction==RoadCell.cellDirection.north_west ||_lastCreatedCell.direction==RoadCell.cellDirection.south_west )
			{
				dirToReturn=RoadCell.cellDirection.west_south;
			}	
			
			
		}
		else //right corners
		{
			if(_lastCreatedCell.direction==RoadCell.cellDirection.north ||_lastCreatedCell.direction==RoadCell.cellDirection.east_north||_lastCreatedCell.direction==RoadCell.cellDirection.west_north )
			{
				dirToReturn=RoadCell.cellDirection.north_east;
			}			
			if(_lastCreatedCell.direction==RoadCell.cellDirection.east ||_lastCreatedCell.direction==RoadCell.cellDirection.north_east ||_lastCreatedCell.direction==RoadCell.cellDirection.south_east )
			{
				dirToReturn=RoadCell.cellDirection.east_south;
			}			
			if(_lastCreatedCell.direction==RoadCell.cellDirection.south ||_lastCreatedCell.direction==RoadCell.cellDirection.east_south ||_lastCreatedCell.direction==RoadCell.cellDirection.west_south )
			{
				dirToReturn=RoadCell.cellDirection.south_west;
			}						
			if(_lastCreatedCell.direction==RoadCell.cellDirection.west ||_lastCreatedCell.direction==RoadCell.cellDirection.north_west ||_lastCreatedCell.direction==RoadCell.cellDirection.south_west )
			{
				dirToReturn=RoadCell.cellDirection.west_north;
			}	
			
		}
		
		return dirToReturn;
	}

	/// <summary>
	/// Takes the exit half of a corner heading: east_north and west_north give north, and so on.
	/// Any heading that is not a corner gives north.
	/// </summary>
	RoadCell.cellDirection getDirectionAfterCorner()
	{
		RoadCell.cellDirection dirToReturn=RoadCell.cellDirection.north;
		
		if(_lastCreatedCell.direction==RoadCell.cellDirection.east_north|| _lastCreatedCell.direction==RoadCell.cellDirection.west_north)
		{
			dirToReturn=RoadCell.cellDirection.north;
		}				
		if(_lastCreatedCell.direction==RoadCell.cellDirection.east_south|| _lastCreatedCell.direction==RoadCell.cellDirection.west_south)
		{
			dirToReturn=RoadCell.cellDirection.south;
		}				
		if(_lastCreatedCell.direction==RoadCell.cellDirection.north_east|| _lastCreatedCell.direction==RoadCell.cellDirection.south_east)
		{
			dirToReturn=RoadCell.cellDirection.east;
		}				
		if(_lastCreatedCell.direction==RoadCell.cellDirection.north_west|| _lastCreatedCell.direction==RoadCell.cellDirection.south_west)
		{
			dirToReturn=RoadCell.cellDirection.west;
		}
		
		return dirToReturn;
	}



	/// <summary>
	/// Junction heading that matches the current travel direction, or north_T when none matches.
	/// </summary>
	RoadCell.cellDirection getDirectionForTBranch()
	{
		RoadCell.cellDirection dirToReturn=RoadCell.cellDirection.north_T;
		
		if(_lastCreatedCell.direction==RoadCell.cellDirection.north ||_lastCreatedCell.direction==RoadCell.cellDirection.east_north||_lastCreatedCell.direction==RoadCell.cellDirection.west_north )
		{
			dirToReturn=RoadCell.cellDirection.north_T;
		}			
		if(_lastCreatedCell.direction==RoadCell.cellDirection.east ||_lastCreatedCell.direction==RoadCell.cellDirection.north_east ||_lastCreatedCell.direction==RoadCell.cellDirection.south_east )
		{
			dirToReturn=RoadCell.cellDirection.east_T;
		}			
		if(_lastCreatedCell.direction==RoadCell.cellDirection.south ||_lastCreatedCell.direction==RoadCell.cellDirection.east_south ||_lastCreatedCell.direction==RoadCell.cellDirection.west_south )
		{
			dirToReturn=RoadCell.cellDirection.south_T;
		}						
		if(_lastCreatedCell.direction==RoadCell.cellDirection.west ||_lastCreatedCell.direction==RoadCell.cellDirection.north_west ||_lastCreatedCell.direction==RoadCell.cellDirection.south_west )
		{
			dirToReturn=RoadCell.cellDirection.west_T;
		}	
		
		return dirToReturn;
	}
	
	/// <summary>
	/// Picks either side branch after a junction with chance one half each; a cell that is not a
	/// junction gives north.
	/// </summary>
	public RoadCell.cellDirection getDirectionAfterT_Random(RoadCell cell)
	{
		float ran=Random.Range(0f,1f);
		RoadCell.cellDirection dirToReturn=RoadCell.cellDirection.north;
		if(cell.direction==RoadCell.cellDirection.north_T)
		{
			dirToReturn=ran<0.5f?RoadCell.cellDirection.west:RoadCell.cellDirection.east;
		}
		if(cell.direction==RoadCell.cellDirection.south_T)
		{
			dirToReturn=ran<0.5f?RoadCell.cellDirection.east:RoadCell.cellDirection.west;
		}
		if(cell.direction==RoadCell.cellDirection.east_T)
		{
			dirToReturn=ran<0.5f?RoadCell.cellDirection.north:RoadCell.cellDirection.south;
		}
		if(cell.direction==RoadCell.cellDirection.west_T)
		{
			dirToReturn=ran<0.5f?RoadCell.cellDirection.south:RoadCell.cellDirection.north;
		}
		return dirToReturn;
	}

	/// <summary>
	/// Left side of the junction relative to its heading: north_T gives west and east_T gives
	/// north. getDirectionAfterT_Right returns the opposite side in each case.
	/// </summary>
	RoadCell.cellDirection getDirectionAfterT_Left()
	{
		RoadCell.cellDirection dirToReturn=RoadCell.cellDirection.north;
		
		if(_lastCreatedCell.direction==RoadCell.cellDirection.north_T)
		{
			dirToReturn=RoadCell.cellDirection.west;
		}				
		if(_lastCreatedCell.direction==RoadCell.cellDirection.south_T)
		{
			dirToReturn=RoadCell.cellDirection.east;
		}				
		if(_lastCreatedCell.direction==RoadCell.cellDirection.east_T)
		{
			dirToReturn=RoadCell.cellDirection.north;
		}				
		if(_lastCreatedCell.direction==RoadCell.cellDirection.west_T)
		{
			dirToReturn=RoadCell.cellDirection.south;
		}
		
		return dirToReturn;
	}	

	RoadCell.cellDirection getDirectionAfterT_Right()
	{
		RoadCell.cellDirection dirToReturn=RoadCell.cellDirection.north;
		
		if(_lastCreatedCell.direction==RoadCell.cellDirection.north_T)
		{
			dirToReturn=RoadCell.cellDirection.east;
		}				
		if(_lastCreatedCell.direction==RoadCell.cellDirection.south_T)
		{
			dirToReturn=RoadCell.cellDirection.west;
		}				
		if(_lastCreatedCell.direction==RoadCell.cellDirection.east_T)
		{
			dirToReturn=RoadCell.cellDirection.south;
		}				
		if(_lastCreatedCell.direction==RoadCell.cellDirection.west_T)
		{
			dirToReturn=RoadCell.cellDirection.north;
		}
		
		return dirToReturn;
	}
	
	/// <summary>
	/// Tutorial messages keyed to the unlock counter. Its negative values occur only in the opening
	/// cells of a tutorial run, and the value 18 combined with the unlocked level picks the move
	/// being introduced.
	/// </summary>
	void handleMessageCreation()
	{
		if(tutorialEnabled)
		{
			if(_createdCells==-20)
			{
				_lastCreatedCell.cellMessage="TILT LEFT AND RIGHT TO COLLECT COINS!";
			}
			if(_createdCells==-10)
			{
				_lastCreatedCell.cellMessage="TILT LEFT AND RIGHT AVOID BOMBS!";
			}
			if(_createdCells==-2)
			{
				_lastCreatedCell.cellMessage="SWIPE UP TO JUMP OVER BOMBS!";
			}
			if(_createdCells==18 && _maxCellType+1==6)
			{
				_lastCreatedCell.cellMessage="SWIPE UP TO JUMP OVER GAPS!";
			}
			if(_createdCells==18 && _maxCellType+1==2)
			{
				_lastCreatedCell.cellMessage="SWIPE DOWN TO SLIDE UNDER OBSTACLES!";
			}
			if(_createdCells==18 && _maxCellType+1==3)
			{
				// The left message goes with the left-turn headings produced by
				// getDirectionForCorner, the right message otherwise.
				_lastCreatedCell.cellMessage=(_lastCreatedCell.direction==RoadCell.cellDirection.north_west || _lastCreatedCell.direction==RoadCell.cellDirection.east_north || _lastCreatedCell.direction==RoadCell.cellDirection.south_east || _lastCreatedCell.direction==RoadCell.cellDirection.west_south)?"SWIPE LEFT TO MAKE A TURN!":"SWIPE RIGHT TO MAKE A TURN!";
			}
			if(_createdCells==18 && (_maxCellType+1)==19)
			{
				_lastCreatedCell.cellMessage="SWIPE LEFT OR RIGHT TO MAKE A TURN!";
			}
		}
	}

	/// <summary>
	/// Adds one tunnel interior cell straight on from _lastCreatedCell, using the separate tunnel
	/// pool. It bypasses createCell, so no counters, overrides, hints or pickups apply. Theme index
	/// -1 and isTunnelInterior send it down the tunnel-specific release path.
	/// </summary>
	void createTunnelInteriorCell()
	{
		_newTile=(StaticModel_PoolItem)_tilesTunnelInterior.fetch();
		
		if(_newTile==null)
		{
			return;
		}
		
		Vector3 offset=RoadCell.GetRelativeMeshPosition(_lastCreatedCell);
		
		_newCell=_roadCells.Find(obj =>obj.inUse==false);
        _newCell.initialise(_newTile.prefabInstance, offset, _lastCreatedCell.direction, RoadCell.cellType.I_Tile_TunnelInterior,RoadTheme.roadThemeSubSet.A, _lastCreatedCell,-1);
		_newCell.isTunnelInterior = true;
		_lastCreatedCell=_newCell;

	}
	
	/// <summary>
	/// Works only during play: it starts the tunnel once enough cells have passed in the current
	/// theme, and switches themes once every in-use cell is a tunnel interior cell.
	/// </summary>
	void updateThemeChange()
	{	
		if(GameController.GetCurrentGameState()==GameController.gameState.playing)
		{
			if(themeChangeState==themeChangeStates.NONE)
			{
				if(totalCellsSinceLastThemeChange>=GlobalSettings.GetInstance().numCellsToSwitchTheme)
				{
					themeChangeState=themeChangeStates.createTunnelEntrance;
				}
			}
			
			if(themeChangeState==themeChangeStates.createTunnelInterior)
			{
				if(hasOnlyTunnelCells())
				{
					if(OnSwitchThemeBegin!=null)
					{
						OnSwitchThemeBegin();
					}
					switchThemes();
				}
			}
		}
	}
}
