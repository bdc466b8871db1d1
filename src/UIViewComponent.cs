/*
 * Shows and hides a group of UI objects as MenuController changes, adds or removes views. Awake
 * hooks the tween callbacks, records drag-camera momentum, subscribes, then deactivates the
 * object. Entering a listed view activates it, plays the on tweens and marks them ongoing. Leaving
 * one plays the off tweens, or deactivates at once when there are none, and stops the drag
 * cameras. onTweenFinished clears each tween's flag. When every tween of the running direction is
 * done, it restores the cameras or deactivates the object, then raises the matching static event.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a tween with a direction flag; Play(!reverse) plays it forward unless reverse is set.
/// </summary>
[System.Serializable]
public class TweenPlayer
{
	public UITweener tween;
	public bool reverse;	
}

public class UIViewComponent : MonoBehaviour {
	
	/// <summary>
	/// Only disableAll fills this array; enableAll reuses it, so it reaches the components found by
	/// the last Disable All.
	/// </summary>
	public static UIViewComponent[] allComponents;
	public static System.Action< UIViewType > OnTransitionFinished_on;
	public static System.Action< UIViewType > OnTransitionFinished_off;
	
	public List<UIViewType> belongsView;
	public TweenPlayer[] onTweens;
	public TweenPlayer[] offTweens;	
	public GameObject[] onObjects;
	public GameObject[] offObjects;
	
	private List<UIDraggableCamera> dragCameras;
	private List<float> momentumValues;
	
	/// <summary>
	/// Maps each tween to whether it is still playing. Dictionary.Add throws on a duplicate key, so
	/// a tween may appear only once per array.
	/// </summary>
	private Dictionary<UITweener, bool > _onTweensOngoingState 		= new Dictionary<UITweener, bool>();
	private Dictionary<UITweener, bool > _offTweensOngoingState 	= new Dictionary<UITweener, bool>();
	
	/// <summary>
	/// Keys are copied here first because assigning through the indexer while enumerating the same
	/// dictionary throws in .NET.
	/// </summary>
	private List<UITweener> tempKeys								= new List<UITweener>();
		
	[HideInInspector]
	public bool isOn = false;
	
	//Helper
	[ContextMenu("Enable All")]
	private void enableAll()
	{
		foreach(UIViewComponent component in allComponents)
		{
			component.gameObject.SetActive(true);
		}
	}
	
	[ContextMenu("Disable All")]
	private void disableAll()
	{
		allComponents = FindObjectsOfType( typeof(UIViewComponent) ) as UIViewComponent[];	
		foreach(UIViewComponent component in allComponents)
		{
			component.gameObject.SetActive(false);
		}
	}
	
	void Awake()
	{
		init();
		addListeners();
		// Subscribing before deactivating lets the inactive object still receive view events,
		// since listeners stay attached until OnDestroy.
		gameObject.SetActive( false );
	}
	
	void OnDestroy()
	{
		removeListeners();
	}
	
	
	void init()
	{	
		if( onTweens.Length > 0 )
		{	
			foreach( TweenPlayer tween in onTweens )
			{
				tween.tween.onFinished += onTweenFinished;
				_onTweensOngoingState.Add( tween.tween, false  );
			}
		}
		
		
		if( offTweens.Length > 0 )
		{	
			foreach( TweenPlayer tween in offTweens )
			{
				tween.tween.onFinished += onTweenFinished;
				_offTweensOngoingState.Add( tween.tween, false  );
			}
		}
		
		//Drag Cameras
		dragCameras = new List<UIDraggableCamera>();
		
		// Original momentum is saved so it can be restored once the on tweens finish (at once
		// when there are none).
		foreach(UIDraggableCamera cam in gameObject.GetComponentsInChildren<UIDraggableCamera>() )
		{
			dragCameras.Add(cam);
		}
		momentumValues = new List<float>();
		for ( int i = 0 ; i < dragCameras.Count; i++)
		{
			momentumValues.Add( dragCameras[i].momentumAmount );
		}
	}
	
	void addListeners()
	{
		MenuController.OnViewChanged += onViewChanged;
		MenuController.OnViewAdded += onViewAdded;
		MenuController.OnViewRemoved += onViewRemoved;
		
		Debug.Log("-- addListeners,onViewChanged,onViewAdded,onViewRemoved");
	}
	
	void removeListeners()
	{
		MenuController.OnViewChanged -= onViewChanged;
		MenuController.OnViewAdded -= onViewAdded;
		MenuController.OnViewRemoved -= onViewRemoved;
	}
	
	void onViewChanged( UIViewType lastView, UIViewType thisView)
	{
		// With belongsView {A,B}: A to B changes nothing and no tweens replay, C to A adds, A to C
		// removes, and C to D is ignored.
		bool showForThisView = belongsView.Contains(thisView);
		bool hideForLastView = belongsView.Contains(lastView);
		
		if( showForThisView == true && hideForLastView == false )
		{
			onViewAdded( thisView );
		}
		else if( showForThisView == false && hideForLastView == true )
		{
			onViewRemoved( lastView );	
		}
	}	
	
	void onViewAdded( UIViewType thisView)
	{
		bool showForThisView = belongsView.Contains(thisView);
		if( showForThisView == true )
		{	
			gameObject.SetActive( true );
			isOn = true;
			
			foreach( GameObject obj in onObjects )
			{
				obj.SetActive( true );
			}
			
			foreach( TweenPlayer tween in onTweens )
			{
				tween.tween.Play( !tween.reverse );
			}
			
			tempKeys.Clear();
			foreach ( KeyValuePair<UITweener, bool> data in _onTweensOngoingState )
			{
				tempKeys.Add( data.Key );
			}
			
			foreach ( UITweener key in tempKeys )
			{
				_onTweensOngoingState[ key ] = true;
			}
			
			// Without on tweens no tween end restores the drag cameras, so they are restored now.
			if( onTweens.Length == 0 )
			{
				for ( int i = 0 ; i < dragCameras.Count; i++)
				{
					dragCameras[i].momentumAmount = momentumValues[i];
					dragCameras[i].enabled = true;
				}
			}
		}
	}
	
	void onViewRemoved( UIViewType thisView)
	{
		
		bool hideForThisView = belongsView.Contains(thisView);
		if( hideForThisView == true )
		{
			isOn = false;
			
			// With off tweens, the object stays active until the last one finishes in
			// onTweenFinished.
			if( offTweens.Length > 0 )
			{
				foreach( TweenPlayer tween in offTweens )
				{
					tween.tween.Play( !tween.reverse );
				}
			
				tempKeys.Clear();
				foreach ( KeyValuePair<UITweener, bool> data in _offTweensOngoingState )
				{
					tempKeys.Add( data.Key  );
				}
				
				foreach ( UITweener key in tempKeys )
				{
					_offTweensOngoingState[ key] = true;
				}
			}
			else
			{
				
				foreach( GameObject obj in offObjects )
				{
					obj.SetActive( false );
				}
				
				gameObject.SetActive( false );		
			}
			//Disable Spin Momentum
			for ( int i = 0 ; i < dragCameras.Count; i++)
			{
				dragCameras[i].momentumAmount = 0f;
				dragCameras[i].enabled = false;
			}
		}	
	}
	
	
		
	
	void onTweenFinished(UITweener tween)
	{
		// isOn routes a finished tween to the on or off bookkeeping by the running direction. An
		// on tween that finishes after removal keeps its flag set, and onViewAdded overwrites it
		// next time.
		if ( _onTweensOngoingState.ContainsKey( tween ) && isOn == true )
		{
			_onTweensOngoingState[ tween ] = false;
			
			bool hasAllTweenFinished = true;
			
			foreach ( KeyValuePair<UITweener, bool> data in _onTweensOngoingState )
			{
				if ( data.Value == true )
				{
					hasAllTweenFinished = false;	
					break;
				}
			}
			
			
			
			// With three on tweens, this block runs only when the third one finishes.
			if ( hasAllTweenFinished == true )
			{
				//Re-enable spin momentum
				for ( int i = 0 ; i < dragCameras.Count; i++)
				{
					dragCameras[i].momentumAmount = momentumValues[i];
					dragCameras[i].enabled = true;
				}
				
				// The event fires once for each view in belongsView, not only for the view that
				// changed.
				foreach( UIViewType  vType in belongsView)
				{
					if( OnTransitionFinished_on != null ) OnTransitionFinished_on (vType);
				}
				
			}
			
			
		}
		else if( isOn == false && _offTweensOngoingState.ContainsKey( tween ) )
		{	
			_offTweensOngoingState[ tween ] = false;
			
			bool hasAllTweenFinished = true;
			
			foreach ( KeyValuePair<UITweener, bool> data in _offTweensOngoingState )
			{
				if ( data.Value == true )
				{
					hasAllTweenFinished = false;	
					break;
				}
			}
			
			if ( hasAllTweenFinished == true )
			{
				foreach( GameObject obj in offObjects )
				{
					obj.SetActive( false );
				}
				
				// The object is deactivated before the off events are raised.
				gameObject.SetActive( false );

				foreach( UIViewType  vType in belongsView)
				{
				
					if( OnTransitionFinished_off != null )  OnTransitionFinished_off(vType);
				}
			
			}
			
		}
		
	}
	
	
	
}
