/*
 * Scene test harness for StaticModel_Pool. Start initialises a pool with 10 and the prefab, and
 * OnGUI shows the pool's max, used and free counts. GET fetches an item, skips a null result, and
 * places it at a random x and z between -5 and 5 with y at 0.
 */
using UnityEngine;


public class Test_Pool : MonoBehaviour {
	public GameObject prefab;
	private StaticModel_Pool _pool;
	
	void Start () {
		_pool = new StaticModel_Pool ();
		_pool.initialise (10, prefab);
	}
	

	void OnGUI () {
		GUI.Label (new Rect (10, 10, 400, 20), "MAX:" + _pool.itemsMax);
		GUI.Label (new Rect (10, 30, 400, 20), "USE:" + _pool.itemsUsed);
		GUI.Label (new Rect (10, 50, 400, 20), "FRE:" + _pool.itemsFree);

		if (GUI.Button (new Rect (10, 100, 100, 20), "GET")) {
			StaticModel_PoolItem _item = (StaticModel_PoolItem)_pool.fetch ();
			if(_item != null){
				_item.prefabInstance.transform.position = new Vector3(Random.Range(-5.0f,5.0f),0,Random.Range(-5.0f,5.0f));
				
			}
		}
		if (GUI.Button (new Rect (10, 130, 100, 20), "REL")) {
			// REL releases only the first in-use item it finds in the pool's list, then stops.
			foreach(StaticModel_PoolItem item in _pool.items){
				if(item.inUse){
					_pool.release(item);
					break;
				}
			}
		}
	}
	


}
namespace Assets.Game.Scripts.Test
{
	public class PlayerPrefTools {
	
	}
}
