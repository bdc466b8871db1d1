/*
 * Sets a UISlider to the ratio of two MenuController float properties, valueProperty divided by
 * divisorProperty. Start reads both once; afterwards each change to either one updates its field
 * and recomputes the ratio. With a value of 30 and a divisor of 120, the slider shows 0.25.
 */
using UnityEngine;


[RequireComponent(typeof(UISlider))]
public class UIPropertySilder : MonoBehaviour {
	
	public UIPropertyType valueProperty;
	public UIPropertyType divisorProperty;
	

	float _val;
	float _divisorVal;
	private UISlider _slider;
	
	void Start(){
		init();
		addListener();
	}
	
	void OnDestroy(){
		removeListener();
	}
	
	private void addListener(){
		
		MenuController.OnPropertyChanged += onPropertyChanged;
		
	}
	
	private void removeListener(){
		
		MenuController.OnPropertyChanged -= onPropertyChanged;
		
	}
	
	private void init(){
		
		object val = MenuController.GetInstance().GetProperty( valueProperty );
		object divVal = MenuController.GetInstance().GetProperty( divisorProperty );
		_slider = GetComponent<UISlider>();
		
		// Both properties must be floats; otherwise the slider stays at its scene value until a
		// change arrives.
		if( val is float == false || divVal is float == false )
		{
			Debug.LogError( "Properties are not floats" );	
			return;
		}
		
		
		_val = (float)val;
		_divisorVal = (float)divVal;
		
		_slider.sliderValue = _val / _divisorVal;
	}
	
	private void onPropertyChanged( UIPropertyType type , object val)
	{
		
		if( type != valueProperty && type != divisorProperty)
		{
			return;	
		}
		
		// A non-float change for either property is logged and leaves the slider unchanged.
		if( val is float == false )
		{
			Debug.LogError( "value mismatch for type: " + type.ToString() + ", expecting float" );	
			return;
		}
		
		
		if( type == valueProperty)
		{
			_val = (float)val;
		}
		// When both fields name the same property, both are updated, so the ratio is 1 for any
		// nonzero value.
		if( type == divisorProperty )
		{
			_divisorVal = (float)val;	
		}
		
		
		_slider.sliderValue = _val / _divisorVal;
		
	}
	
	
}
