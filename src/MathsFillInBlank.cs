using UnityEngine;

/// <summary>
/// Maths fill in blank.
/// Currently use for addition and subtraction
/// Example: 3 + _ = 5
/// </summary>
public class MathsFillInBlank: MathsQuestion {	
	/// <summary>
	/// Holds the expected fill-in value as text.
	/// </summary>
	public string answer;
	public float timeOut;
	public MathsFillInBlank () {				
	}
}
