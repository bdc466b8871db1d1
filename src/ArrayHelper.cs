using System;

/// <summary>
/// Helpers that work on any System.Array through its element type.
/// </summary>
public static class ArrayHelper
{
	/// <summary>
	/// Compares by ToString, so 1 and "1" count as equal. A null array or element throws.
	/// </summary>
	public   static  bool                     AreEqual                       (object[] A, object[] B)
	{
		//-----------------------------------------------------
		// Returns TRUE if the passed arrays are identical
		//-----------------------------------------------------	
		if (A.Length != B.Length)
		{
			return false;
		}
		
		for (int i = 0; i <= A.Length - 1; i++)
		{
			if (A[i].ToString() != B[i].ToString())
			{
				return false;
			}
		}
		
		return true;
	}

	public   static  System.Array             ReDimPreserve                  (System.Array inputArray, int newSize)
	{
		//-----------------------------------------------------
		// Redimensions a existing array but keeps existing contents intact
		//-----------------------------------------------------	
		
		Type arrayType = inputArray.GetType();
		// Makes a new array of the same element type. Growing fills with default values, e.g.
		// byte[5] to 8 adds three zero bytes; shrinking drops the tail.
		Array outputArray = Array.CreateInstance(arrayType.GetElementType(), newSize);
		Array.Copy(inputArray, outputArray, Math.Min(inputArray.Length, outputArray.Length));
		
		return outputArray;
	}

	/// <summary>
	/// Shifts the input array in place, so the caller's array is changed too, then returns a new
	/// copy one element shorter.
	/// </summary>
	public   static  System.Array             RemoveElement                  (System.Array inputArray, int elementIndex)
	{
		//-----------------------------------------------------
		// Removes the element from the array...post move all elements to the
		// right of the element up one position...then redim array by trimming one element
		//-----------------------------------------------------	
		
		for (int i = elementIndex; i <=inputArray.GetUpperBound(0) - 1; i++)
		{
			inputArray.SetValue(inputArray.GetValue(i + 1), i);
		}
		
		return ArrayHelper.ReDimPreserve(inputArray, inputArray.GetUpperBound(0));
	}

}
