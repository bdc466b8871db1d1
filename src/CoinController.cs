/*
 * Runs a single coin on the road: it spins while visible and, when the player on its cell is close
 * enough, hides itself and raises CoinEvent with its value and world position. Collection checks
 * run on player state-change events for the cell set by init. CoinsController events put the coin
 * back at the local position recorded in Start.
 */
using System;
using UnityEngine;
using SelvaRenCore;

public class CoinController : MonoBehaviour
{
	public enum CoinValue
	{
		One,
		Two,
		Three
	}

	public delegate void CoinEventHandler(CoinValue coinValue, Vector3 worldPos);

	public static CoinEventHandler CoinEvent;

	public CoinValue coinValue;

	public GameObject shadow;

	private RoadCell _belongedTo;

	private Vector3 _originalPos;

	private void Start()
	{
		base.transform.rotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f);
		_originalPos = base.transform.localPosition;
		PlayerController.PlayerEvent = (PlayerController.PlayerEventHandler)Delegate.Combine(PlayerController.PlayerEvent, new PlayerController.PlayerEventHandler(playerEvent));
		CoinsController.CoinControllerEvent = (CoinsController.CoinControllerEventHandler)Delegate.Combine(CoinsController.CoinControllerEvent, new CoinsController.CoinControllerEventHandler(CoinControllerEvent));
	}

	private void OnDestroy()
	{
		PlayerController.PlayerEvent = (PlayerController.PlayerEventHandler)Delegate.Remove(PlayerController.PlayerEvent, new PlayerController.PlayerEventHandler(playerEvent));
		CoinsController.CoinControllerEvent = (CoinsController.CoinControllerEventHandler)Delegate.Remove(CoinsController.CoinControllerEvent, new CoinsController.CoinControllerEventHandler(CoinControllerEvent));
	}

	private void Update()
	{
		if (base.renderer.isVisible)
		{
			base.transform.RotateAround(Vector3.up, Time.deltaTime * 5f);
		}
	}

	public void init(RoadCell cell)
	{
		_belongedTo = cell;
	}

	public void CoinControllerEvent()
	{
		base.transform.localPosition = _originalPos;
	}

	public void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
	{
		// Coins with a disabled renderer are skipped, so a coin is collected at most once until
		// its renderer is enabled again.
		if (player.currentCell != _belongedTo || eventType != PlayerController.playerEventType.stateChange || !base.renderer.enabled)
		{
			return;
		}
		if (shadow && !shadow.active)
		{
			shadow.active = true;
		}
		// The limit is compared with a squared distance. Magnet doubles the magnet distance;
		// boosting without magnet scales the normal distance by 1.16, e.g. 1 becomes 1.16.
		float collectLimit = ((!player.magnetActive) ? GlobalSettings.GetInstance().coinCollectDistance : GlobalSettings.GetInstance().coinMagnetCollectDistance);
		if (player.magnetActive)
		{
			collectLimit *= 2f;
		}
		else if (player.isBoosting)
		{
			collectLimit *= 1.16f;
		}
		float behind = 0f;
		// The index runs from 1 to 3, so the points checked are the player root and a point 0.5
		// behind it along its facing; the third pass repeats 0.5.
		for (int i = 1; i < 4; i++)
		{
			if (i == 0)
			{
				behind = -0.3f;
			}
			else if (i == 1)
			{
				behind = 0f;
			}
			else if (i == 2)
			{
				behind = 0.5f;
			}
			Vector3 point = player.rootTransform.position - player.transform.forward * behind;
			float sqrDistance = Vector3.SqrMagnitude(base.transform.position - point);
			// With magnet on, coins within a squared distance of 8 slide toward the player before
			// the limit check.
			if (player.magnetActive && sqrDistance < 8f)
			{
				base.transform.position = Vector3.Slerp(base.transform.position, player.rootTransform.position, Time.deltaTime * 18f);
			}
			if (sqrDistance < collectLimit)
			{
				base.renderer.enabled = false;
				if (shadow && shadow.active)
				{
					shadow.active = false;
				}
				// Restores any local offset from a magnet pull before the world position is
				// reported.
				base.transform.localPosition = _originalPos;
				if (CoinEvent != null)
				{
					CoinEvent(coinValue, base.transform.position);
				}
				break;
			}
		}
	}
}
