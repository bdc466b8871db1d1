/*
 * Keeps a UILabel's text in step with MenuController properties. On Start, init reads each listed
 * property into _derivedParameters and setText renders them. After that, each OnPropertyChanged
 * for a listed type replaces that slot and renders again. setText turns every value into a string,
 * using the matching formats entry for float or int values. It then either feeds all the strings
 * to string.Format with the stored text as the pattern, or shows only the first string.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UILabel))]
public class UIPropertyLabel : MonoBehaviour {

	[HideInInspector][SerializeField]private string _text = string.Empty;
	public string text
	{
		set
		{
			// Null and empty input both store string.Empty, so once set the getter never returns
			// null.
			if( string.IsNullOrEmpty( value ) )
			{
				if( !string.IsNullOrEmpty(_text) )
				{
					_text = string.Empty;	
				}
			}
			else if( _text != value )
			{
					_text = value;
			}
		}
		get
		{
			return _text;	
		}
	}
	
	public bool formatEntireText;
	
	//Use localization
	public bool useLocalization    = false;
	public string localizationKey;
	public List<UIPropertyType> parameters;
	private List<object> _derivedParameters;
	public List<string> formats;
	private List<object> _formatParameters;
	
	
	private UILabel _uiLabel;


	
	void Start()
	{
		init();
		addListener();
	}
	
	protected virtual void OnEnable()
	{

	}
	
	void OnDestroy()
	{
		removeListener();
	}
	
	private void addListener()
	{
		MenuController.OnPropertyChanged += onPropertyChanged;
	}
	
	private void removeListener()
	{
		MenuController.OnPropertyChanged -= onPropertyChanged;
	}
	
	protected virtual void init()
	{
		_uiLabel = GetComponent<UILabel>();
		_formatParameters = new List<object>();
		_derivedParameters = new List<object>();
		
		
		// Both lists are padded to parameters.Count so their indices line up with parameters for
		// setText and onPropertyChanged.
		for( int i = 0; i < parameters.Count; i++)
		{
			_formatParameters.Add(null);
			_derivedParameters.Add(null);
		}
		
		
		for( int i = 0; i < parameters.Count; i++)
		{
			_derivedParameters[i] = MenuController.GetInstance().GetProperty( parameters[i] );
		}
		
		
		setText();
	}
	
	private void setText()
	{
		
		//Convert
		for( int i = 0; i < _derivedParameters.Count; i++)
		{
			
			// formats may be shorter than parameters; a missing or empty entry falls back to plain
			// ToString. With formats {"0.0"}, a float 3.14159 gives "3.1" and a second parameter
			// stays unformatted.
			if( formats.Count < (i + 1) || string.IsNullOrEmpty(formats[i] ) )
			{
				_formatParameters[i] = _derivedParameters[i].ToString();
				continue;
			}	
			
			if( _derivedParameters[i] is float )
			{
				_formatParameters[i] = ((float)_derivedParameters[i]).ToString( formats[i] );
			}
			else if( _derivedParameters[i] is int )
			{
				_formatParameters[i] = ((int)_derivedParameters[i]).ToString( formats[i] );	
			}
			else
			{
				Debug.LogWarning( "Formatting not supported for : " + _derivedParameters[i].ToString() );	
				_formatParameters[i] = _derivedParameters[i].ToString();
			}
		}
		
		
		if( formatEntireText )
		{
			// Here _text is the composite pattern: "{0}/{1}" with "3" and "10" shows "3/10".
			_uiLabel.text = string.Format(_text, _formatParameters.ToArray());
		}
		else
		{			
			_uiLabel.text = _derivedParameters.Count > 0 ? _formatParameters[0].ToString() : string.Empty;
			
		}
	}
	
	private void onPropertyChanged( UIPropertyType type , object val)
	{
		
		for( int i = 0; i < parameters.Count; i++)
		{
			// There is no break, so a type listed twice updates every matching slot and renders
			// once per match.
			if( type == parameters[i])
			{
				_derivedParameters[i] = val;
				setText();
			}
		}
		
	}
	
	void Update()
	{

	}	
}
