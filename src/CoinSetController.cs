/*
 * Assigns one road cell to every coin listed in the set.
 */
using UnityEngine;
using SelvaRenCore;

public class CoinSetController : MonoBehaviour
{
	public CoinController[] coins;

	public void init(RoadCell cell)
	{
		foreach (CoinController coinController in coins)
		{
			coinController.init(cell);
		}
	}
}
