using UnityEngine;

/// <summary>
/// Maths fill blank controller.
/// Currently use for addition and subtraction
/// Example: 3 + _ = 5
/// </summary>
public class MathsFillBlankController : MathsQuestionController {
}
