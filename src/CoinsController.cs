using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out pooled coin sets to road cells and takes them back, one pool per coin-set prefab,
/// each sized by poolInstanceCount.
/// </summary>
public class CoinsController : MonoBehaviour
{
	public delegate void CoinControllerEventHandler();

	/// <summary>
	/// Raised when a set is parked; every coin goes back to its spot in its set.
	/// </summary>
	public static CoinControllerEventHandler CoinControllerEvent;

	static CoinsController _instance;
	public int poolInstanceCount=10;
	public GameObject[] coinSets;

	private List<StaticModel_Pool> _coinSets = new List<StaticModel_Pool>();

	public static CoinsController GetInstance()
	{
		if(_instance==null)
		{
			Debug.LogError("CoinsController uninitialized");
		}
		return _instance;
	}

	/// <summary>
	/// The pools are built here, before RoadController can lay any cell.
	/// </summary>
	void Awake()
	{
		_instance=this;
		foreach(GameObject prefab in coinSets)
		{
			StaticModel_Pool pool=new StaticModel_Pool();
			pool.initialise(poolInstanceCount,prefab);
			_coinSets.Add(pool);
		}
	}

	/// <summary>
	/// Places a random set on the cell, facing the way the cell is entered, in coinAppearChance of
	/// cases. Coins collected in its last use are shown again.
	/// </summary>
	public void attachCoinsToCell(RoadCell cell)
	{
		if(cell.coinObject!=null || _coinSets.Count==0 || Random.Range(0f,1f)>GlobalSettings.GetInstance().coinAppearChance)
		{
			return;
		}
		StaticModel_PoolItem item=(StaticModel_PoolItem)_coinSets[Random.Range(0,_coinSets.Count)].fetch();
		if(item==null)
		{
			return;
		}
		item.prefabInstance.transform.position=cell.mesh.transform.position;
		item.prefabInstance.transform.rotation=cell.getCellProgressRotation(0.1f,cell.direction,cell.direction);
		item.SetRenderers(item.prefabInstance,true);
		cell.coinObject=item.prefabInstance;
		item.prefabInstance.GetComponent<CoinSetController>().init(cell);
	}

	public void releaseCoins(RoadCell cell)
	{
		foreach(StaticModel_Pool pool in _coinSets)
		{
			IPoolItem item=pool.items.Find(i => i.prefabInstance==cell.coinObject);
			if(item!=null)
			{
				pool.release(item);
				break;
			}
		}
		cell.coinObject=null;
		if(CoinControllerEvent!=null)
		{
			CoinControllerEvent();
		}
	}
}
