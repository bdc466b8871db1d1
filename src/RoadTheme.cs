using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One look of the road: the pooled tiles, arches and side decoration it lays, and the colours,
/// floor, skybox, particles and music shown while it is current.
/// </summary>
public class RoadTheme : MonoBehaviour
{
	public enum roadThemeSubSet
	{
		A=0,
		B=1
	}

	/// <summary>
	/// The prefab laid for one tile type in one subset. A type with no entry is never placed.
	/// </summary>
	[System.Serializable]
	public class TilePrefab
	{
		public RoadCell.cellType type;
		public roadThemeSubSet subSet;
		public GameObject prefab;
	}

	public int themeIndex;
	public string themeName;
	public string BGM;
	public Color backGroundColor;
	public bool needShowFloor;
	public Material floorMaterial;
	public Texture t_skybox;
	public GameObject particlesOnCam;

	public List<TilePrefab> tilePrefabs = new List<TilePrefab>();
	public List<GameObject> archPrefabs = new List<GameObject>();
	public List<GameObject> decoPrefabs = new List<GameObject>();
	public int poolInstanceCount=8;
	public int poolInstanceCountI=30;

	public roadThemeSubSet subSet;

	private List<StaticModel_Pool> _tiles = new List<StaticModel_Pool>();
	private List<StaticModel_Pool> _arches = new List<StaticModel_Pool>();
	private List<StaticModel_Pool> _decos = new List<StaticModel_Pool>();
	private bool _themeReady;

	public bool themeReady {
		get {
			return _themeReady;
		}
	}

	/// <summary>
	/// Builds every pool at once, so tiles can be fetched straight after. On a theme switch it
	/// then starts RoadController.finishThemeChange, which shows the new theme and lets the
	/// tunnel exit be laid.
	/// </summary>
	public void createPools(bool isSwitch)
	{
		cleanUp();
		foreach(TilePrefab t in tilePrefabs)
		{
			_tiles.Add(newPool(t.type==RoadCell.cellType.I_Tile?poolInstanceCountI:poolInstanceCount,t.prefab));
		}
		foreach(GameObject g in archPrefabs)
		{
			_arches.Add(newPool(poolInstanceCount,g));
		}
		foreach(GameObject g in decoPrefabs)
		{
			_decos.Add(newPool(poolInstanceCount,g));
		}
		subSet=roadThemeSubSet.A;
		_themeReady=true;

		if(isSwitch)
		{
			RoadController.GetInstance().StartCoroutine(RoadController.GetInstance().finishThemeChange());
		}
	}

	/// <summary>
	/// Destroys the pooled objects; the theme is not ready again until createPools runs.
	/// </summary>
	public void cleanUp()
	{
		_themeReady=false;
		foreach(StaticModel_Pool p in allPools())
		{
			p.destroy();
		}
		_tiles.Clear();
		_arches.Clear();
		_decos.Clear();
	}

	public bool canFetchTile(RoadCell.cellType cellType)
	{
		StaticModel_Pool pool=getTilePool(cellType,subSet);
		return pool!=null && pool.itemsFree>0;
	}

	/// <summary>
	/// A junction lays its 10 branch tiles at once, none of them a junction or switch, so it needs
	/// 10 free tiles of the types unlocked so far and 11 free road cells with the junction.
	/// </summary>
	public bool hasEnoughCellsForTJunction(int maxCellType)
	{
		int freeTiles=0;
		for(int i=0;i<=maxCellType;i++)
		{
			StaticModel_Pool pool=getTilePool((RoadCell.cellType)i,subSet);
			if(pool!=null && i!=(int)RoadCell.cellType.T_Tile && i!=(int)RoadCell.cellType.I_Tile_Switch)
			{
				freeTiles+=pool.itemsFree;
			}
		}
		return freeTiles>=10 && RoadController.GetInstance().roadCells.FindAll(c => !c.inUse).Count>=11;
	}

	public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType)
	{
		StaticModel_Pool pool=getTilePool(cellType,subSet);
		return pool==null?null:(StaticModel_PoolItem)pool.fetch();
	}

	public StaticModel_PoolItem fetchArch()
	{
		return _arches.Count==0?null:(StaticModel_PoolItem)_arches[Random.Range(0,_arches.Count)].fetch();
	}

	/// <summary>
	/// -1 when the theme has no decoration; fetchDeco then returns null.
	/// </summary>
	public int getRandomDecoPoolIndex()
	{
		return _decos.Count==0?-1:Random.Range(0,_decos.Count);
	}

	public StaticModel_PoolItem fetchDeco(int index)
	{
		return (index<0 || index>=_decos.Count)?null:(StaticModel_PoolItem)_decos[index].fetch();
	}

	/// <summary>
	/// Returns the cell's tile, arch and decoration to their pools (RoadCell.reset then drops
	/// them). Objects of a theme already cleaned up are not found and are left alone.
	/// </summary>
	public void releaseTile(RoadCell cell)
	{
		release(_tiles,cell.mesh);
		release(_arches,cell.decoArch);
		foreach(GameObject g in cell.decoObject)
		{
			release(_decos,g);
		}
	}

	/// <summary>
	/// Parks everything for a new road, which starts again on subset A.
	/// </summary>
	public void releaseAllTiles()
	{
		foreach(StaticModel_Pool p in allPools())
		{
			p.releaseAll();
		}
		subSet=roadThemeSubSet.A;
	}

	StaticModel_Pool getTilePool(RoadCell.cellType cellType, roadThemeSubSet set)
	{
		int i=tilePrefabs.FindIndex(t => t.type==cellType && t.subSet==set);
		return (i<0 || i>=_tiles.Count)?null:_tiles[i];
	}

	static StaticModel_Pool newPool(int count, GameObject prefab)
	{
		StaticModel_Pool pool=new StaticModel_Pool();
		pool.initialise(count,prefab);
		return pool;
	}

	List<StaticModel_Pool> allPools()
	{
		List<StaticModel_Pool> all=new List<StaticModel_Pool>(_tiles);
		all.AddRange(_arches);
		all.AddRange(_decos);
		return all;
	}

	static void release(List<StaticModel_Pool> pools, GameObject obj)
	{
		if(obj==null)
		{
			return;
		}
		foreach(StaticModel_Pool pool in pools)
		{
			IPoolItem item=pool.items.Find(i => i.prefabInstance==obj);
			if(item!=null)
			{
				pool.release(item);
				return;
			}
		}
	}
}
