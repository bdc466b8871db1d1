using UnityEngine;

/// <summary>
/// Base maths controller. 
/// use for MC, Fill in blank, and other maths controller
/// </summary>
public class MathsQuestionController: MonoBehaviour{
	public MathsQuestionController(){}
}
