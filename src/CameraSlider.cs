/*
 * Turns scroll bar movement into vertical camera drags: Start subscribes and records the bar
 * value, then each change drags by the difference times dragFactor.
 */
using UnityEngine;

public class CameraSlider : MonoBehaviour {

	public UIDraggableCamera 	draggableCamera;
	public UIScrollBar			scrollBar;
	public float				dragFactor = 100f;
	
	private float				_oldValue = 0;

	
	// Use this for initialization
	void Start () {
	
		if ( scrollBar != null )
		{
			scrollBar.onChange += OnChange;
			_oldValue = scrollBar.scrollValue;
		}
	}
	
	
	
	private void OnChange(UIScrollBar sb) {
		
		if ( draggableCamera != null )
		{
			// For example, a value going from 0.20 to 0.25 with factor 100 drags the camera 5
			// units.
			float deltaMove = sb.scrollValue - _oldValue;
			
			draggableCamera.Drag( new Vector2( 0, deltaMove * dragFactor ) );
			
			_oldValue = sb.scrollValue;
		}
		
	}

}
