/*
 * Generates single-operation arithmetic questions from settings read by XmlSerializer: an operand
 * count, per-operand digit counts and maximums, and a constraint that shapes how numbers are
 * drawn. Each subclass first fills missing settings in place (two operands, one digit each,
 * maximum 10^digits, shorter lists padded with their first entry). It then draws operands with
 * UnityEngine.Random and writes the question text and answer into the shared currentQuestion. The
 * defaults are written back into the fields, so they persist for later calls on the same instance.
 * isLifeWizard moves the blank from the result to an operand, except in the counting form.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public abstract class PerfectArithmeticMathsGenerator : MathsQuestionGenerator
{	
	public enum ArithmeticType{
		[XmlEnum(Name="")]
	    None, 
		[XmlEnum(Name="+")]
		Addition, 
		[XmlEnum(Name="-")]
	    Subtraction, 
		[XmlEnum(Name="*")]
	    Multiplication,
		[XmlEnum(Name="/")]
	    Division
	};
	/// <summary>
	/// Zero means unset and becomes 2 on the first call.
	/// </summary>
	[XmlElement(ElementName="noOperand")]
	public int noOperand;
	[XmlElement(ElementName="digit")]
	public List<int> digitArrayList;
	/// <summary>
	/// Inclusive cap per operand: the draws pass maxList[i]+1 as the exclusive Range bound.
	/// </summary>
	[XmlElement(ElementName="max")]
	public List<int> maxList;
	[XmlElement(ElementName="type")]
	public List<ArithmeticType> typeList = new List<ArithmeticType>();
	
	protected PerfectArithmeticMathsGenerator() {}
	
	/// <summary>
	/// Display symbol for an operator; multiplication shows as x although its XML name is *, and
	/// None gives a single space.
	/// </summary>
	public static string getTypeString(ArithmeticType type){
		switch(type){
		case ArithmeticType.Addition:{
			return "+";
		}
		case ArithmeticType.Subtraction:{
			return "-";
		}
		case ArithmeticType.Multiplication:{
			return "x";
		}
		case ArithmeticType.Division:{
			return "/";
		}
		default:
			return " ";
		}
	}
}

public class PerfectAdditionGenerator : PerfectArithmeticMathsGenerator
{
	public enum Constrain{
		[XmlEnum(Name="")]
	    None, 
		[XmlEnum(Name="commutative")]
	    isCommuntative,
		[XmlEnum(Name="no carry")]
		noCarry
	};
	
	[XmlElement(ElementName="constrain")]
	public Constrain constrain;

	public override MathsMultipleChoiceQuestionAnswer generateQuestion (bool isLifeWizard)
	{
		// generate list of answers
		List<int> listAnswer = new List<int>();

		int total = 0;
		if(noOperand == 0){
			noOperand = 2; // default
		}
		// Pads the digit list to noOperand entries, e.g. digits [2] with three operands becomes
		// [2, 2, 2].
		if(digitArrayList.Count == 0){
			for(int i=0;i<noOperand;i++)
				digitArrayList.Add(1);
		} else if(digitArrayList.Count < noOperand){
			int temp = noOperand - digitArrayList.Count;
			for(int i=0;i<temp;i++)
				digitArrayList.Add(digitArrayList[0]);
		}
		
		// Default max is 10^digits, so with one digit maxList[i]+1 is 11, and the other bound in
		// each draw is what keeps values to one digit.
		if(maxList.Count == 0){
			for(int i=0;i<noOperand;i++)
				maxList.Add((int)Math.Pow(10,digitArrayList[i])); // note: not +1
		} else if(maxList.Count < noOperand){
			int temp = noOperand - maxList.Count;
			for(int i=0;i<temp;i++)
				maxList.Add(maxList[0]);
		}
		
		
		// Longest operand's digit count; it sets the number of columns and, in the default draw,
		// the ceiling 10^maxDigit for the running total.
		int maxDigit = 0;
		for(int i=0;i<noOperand;i++){
			if(digitArrayList[i] > maxDigit){
				maxDigit = digitArrayList[i];
			}
		}
		switch(constrain){
			case Constrain.noCarry:{
			
				// Operands start at 0 and receive one digit value per column below.
				for(int i=0;i<noOperand;i++){
					listAnswer.Add(0);
				}
				
				// Entry d-1 lists the operands that have a digit in column d, e.g. digits [2,1]
				// give [[0,1],[0]], so only operand 0 gets a tens digit.
				List<List<int>> digitWeightOperandList = new List<List<int>>();
				for(int digit = 1;digit<maxDigit+1;digit++){
					List<int> operandList = new List<int>(); //store operands
					for(int i=0;i<noOperand;i++){
						if(digitArrayList[i] >= digit){
							operandList.Add(i);
						}
					}
					digitWeightOperandList.Add(operandList);
				}
				
				// generate list of answer such that sum is generated
				for(int digit=0;digit<maxDigit;digit++){
					if(digit == maxDigit-1){
						// Top column: its sum is at least the number of operands sharing it, so
						// each can get a nonzero leading digit, and below 10, so the column does
						// not carry.
						int digitWeightRandomAns = UnityEngine.Random.Range(digitWeightOperandList[digit].Count, 10);
						total += digitWeightRandomAns*(int)Math.Pow(10, digit);// generate this weighting answer
						
						// random normal distribution of ans distribute to every operand
						for(int i=0;i<digitWeightOperandList[digit].Count-1;i++){
							// Each part here starts at 1 and the remainder goes to the last
							// operand, so the parts always add back to the column sum, e.g. two
							// operands with sum 7 give 1..4 and 6..3.
							int temp = UnityEngine.Random.Range(1, digitWeightRandomAns - (digitWeightOperandList[digit].Count-i));
							listAnswer[digitWeightOperandList[digit][i]] += temp*(int)Math.Pow(10, digit); 
							digitWeightRandomAns -= temp;
						}
						listAnswer[digitWeightOperandList[digit][digitWeightOperandList[digit].Count-1]] += digitWeightRandomAns*(int)Math.Pow(10, digit);
					}else{
						// digit answer
						
						int digitWeightRandomAns = (int) Mathf.Sqrt(UnityEngine.Random.Range(0, 100));
						// Lower columns use the integer square root of 0..99, giving 0..9 weighted
						// toward higher digits, so these columns also sum to at most 9.
						total += digitWeightRandomAns*(int)Math.Pow(10, digit);// generate this weighting answer
						
						// random normal distribution of ans distribute to every operand
						for(int i=0;i<digitWeightOperandList[digit].Count-1;i++){
							// Parts may be 0 here because inner digits can be zero; the last
							// operand again takes the remainder.
							int temp = UnityEngine.Random.Range(0, digitWeightRandomAns);
							listAnswer[digitWeightOperandList[digit][i]] += temp* (int)Math.Pow(10, digit); 
							digitWeightRandomAns -= temp;
						}
						listAnswer[digitWeightOperandList[digit][digitWeightOperandList[digit].Count-1]] += digitWeightRandomAns*(int)Math.Pow(10, digit);
					}
				}	
			break;
			}
		default:{
				for(int i=0;i<noOperand;i++){
					// Keeps the running total below 10^maxDigit with at least 1 left for each operand
					// still to come; e.g. maxDigit 2 with total 80 lets the last operand be at most 19.
					int temp = UnityEngine.Random.Range(1, Math.Min(maxList[i]+1, (int)Math.Pow(10,maxDigit) - total - (noOperand-1-i)));
					listAnswer.Add(temp);
					total+=temp;
				}
			break;
			}
		}

		// QUESTION
		// find which operand is left blank (noOperand: the total)
		int blankIndex = 0;
		// The flag blanks the second operand instead of the sum, e.g. 3 + _ = 8 with answer 5
		// rather than 3 + 5 = _ with answer 8.
		if (isLifeWizard) {
			blankIndex = 1;
		} else {
			blankIndex = noOperand;
		}
		
		// generate question
		if(blankIndex == 0){
			currentQuestion.setQuestion("_");
		}else{
			currentQuestion.setQuestion(listAnswer[0].ToString());
		}
		for(int i=1;i<noOperand;i++){
			if(i == blankIndex){
				currentQuestion.setQuestion(currentQuestion.getQuestion() + " + _");
			}else{
				currentQuestion.setQuestion(currentQuestion.getQuestion() + " + " + listAnswer[i].ToString());
			}
		}
		
		// get answer in setAnswer boundary
		if(blankIndex == noOperand){
			// When the result is blank, the loop above matched no index because it stops below
			// noOperand, so every operand is shown.
			currentQuestion.setQuestion(currentQuestion.getQuestion() + " = _");
			currentQuestion.setAnswer(total.ToString());
		}else{
			currentQuestion.setQuestion(currentQuestion.getQuestion() + " = " + total);
			currentQuestion.setAnswer(listAnswer[blankIndex].ToString());
		
		}

		return currentQuestion;
	}
}

public class PerfectSubtractionGenerator : PerfectArithmeticMathsGenerator
{
	public enum Constrain{
		[XmlEnum(Name="")]
	    None,
		[XmlEnum(Name="no decomposition")]
	    noDecomp
	};
	
	[XmlElement(ElementName="constrain")]
	public Constrain constrain;

	public override MathsMultipleChoiceQuestionAnswer generateQuestion (bool isLifeWizard)
	{
		// generate list of answers
		List<int> listAnswer = new List<int>();
		
		int total = 0;
		if(noOperand == 0){
			noOperand = 2; // default
		}
		if(digitArrayList.Count == 0){
			for(int i=0;i<noOperand;i++)
				digitArrayList.Add(1);
		} else if(digitArrayList.Count < noOperand){
			int temp = noOperand - digitArrayList.Count;
			for(int i=0;i<temp;i++)
				digitArrayList.Add(digitArrayList[0]);
		}
		
		if(maxList.Count == 0){
			for(int i=0;i<noOperand;i++)
				maxList.Add((int)Math.Pow(10,digitArrayList[i])); // note: not +1
		} else if(maxList.Count < noOperand){
			int temp = noOperand - maxList.Count;
			for(int i=0;i<temp;i++)
				maxList.Add(maxList[0]);
		}
		switch(constrain){
		case Constrain.noDecomp:{
				// Builds the first number one column at a time, from the ones column up, for
				// digitArrayList[0] columns.
				for(int i=0;i<digitArrayList[0];i++){
					// Each digit is the integer square root of a float between noOperand² and 100,
					// so it is at least noOperand, leaving every later operand room to take at
					// least 1 from that column.
					total += (int)Mathf.Sqrt(UnityEngine.Random.Range(Mathf.Pow(noOperand,2), Mathf.Pow(10,2))) * (int)Math.Pow(10,i);
				}
				listAnswer.Add(total);
				for(int n=1;n<noOperand;n++){
					int temp = 0;
					for(int i=0;i<digitArrayList[n];i++){
						// Reads column i of the running difference and draws a smaller digit,
						// reserving 1 for each operand still to come, so no column borrows; e.g.
						// 57 with two operands gives ones 1..6 and tens 1..4, as in 57 - 34 = 23.
						temp += UnityEngine.Random.Range(1, total % (int)Math.Pow(10,i+1) / (int)Math.Pow(10,i) - (noOperand-n-1))* (int)Math.Pow(10,i);
					}
					listAnswer.Add(temp); // normal
					total -= temp;
				}
			break;
			}
		default:{
				// The first number is at least noOperand, so each later operand can subtract at
				// least 1.
				listAnswer.Add(UnityEngine.Random.Range(noOperand, Math.Min(maxList[0]+1, (int)Math.Pow(10,digitArrayList[0]))));
				total = listAnswer[0];
				for(int i=1;i<noOperand;i++){
					// Reserves 1 for each later operand so the difference stays at least 1; e.g. 7
					// with two operands lets the second be 1..6.
					int temp = UnityEngine.Random.Range(1, Math.Min(Math.Min(maxList[i]+1, (int)Math.Pow(10,digitArrayList[i])), total-(noOperand-i-1)));
					listAnswer.Add(temp);
					total-=temp;
				}
			break;
			}
		}
		// QUESTION
		// find which operand is left blank (noOperand: the total)
		int blankIndex = 0;
		if (isLifeWizard) {
			blankIndex = 1;
		} else {
			blankIndex = noOperand;
		}
		
		// generate question
		if(blankIndex == 0){
			currentQuestion.setQuestion("_");
		}else{
			currentQuestion.setQuestion(listAnswer[0].ToString());
		}
		for(int i=1;i<noOperand;i++){
			if(i == blankIndex){
				currentQuestion.setQuestion(currentQuestion.getQuestion() + " - _");
			}else{
				currentQuestion.setQuestion(currentQuestion.getQuestion() + " - " + listAnswer[i].ToString());
			}
		}
		
		// get answer in setAnswer boundary
		if(blankIndex == noOperand){
			currentQuestion.setQuestion(currentQuestion.getQuestion() + " = _");
			currentQuestion.setAnswer(total.ToString());
		}else{
			currentQuestion.setQuestion(currentQuestion.getQuestion() + " = " + total);
			currentQuestion.setAnswer(listAnswer[blankIndex].ToString());
		}
		
		return currentQuestion;
	}
}

public class PerfectMultiplicationGenerator : PerfectArithmeticMathsGenerator
{
	public enum Constrain{
		[XmlEnum(Name="")]
	    None,
		[XmlEnum(Name="counting")]
	    counting,
		[XmlEnum(Name="limit multiplier")]
	    multiplier
	};
	
	[XmlElement(ElementName="constrain")]
	public Constrain constrain;
	[XmlElement(ElementName="multiplier")]
	public List<int> multiplierList;
	
	public override MathsMultipleChoiceQuestionAnswer generateQuestion (bool isLifeWizard)
	{
		List<int> list = new List<int>();
		// Starts at 1 so that factors can be multiplied into it.
		int total = 1; // identity
		
		if(noOperand == 0){
			noOperand = 2; // default
		}
		if(digitArrayList.Count == 0){
			for(int i=0;i<noOperand;i++)
				digitArrayList.Add(1);
		} else if(digitArrayList.Count < noOperand){
			int temp = noOperand - digitArrayList.Count;
			for(int i=0;i<temp;i++)
				digitArrayList.Add(digitArrayList[0]);
		}
		
		if(maxList.Count == 0){
			for(int i=0;i<noOperand;i++)
				maxList.Add((int)Math.Pow(10,digitArrayList[i])); // note: not +1
		} else if(maxList.Count < noOperand){
			int temp = noOperand - maxList.Count;
			for(int i=0;i<temp;i++)
				maxList.Add(maxList[0]);
		}
		
		switch(constrain){
		case Constrain.multiplier:{
				// times tables
				total = UnityEngine.Random.Range(2, Math.Min(maxList[0]+1, (int)Math.Pow(10,digitArrayList[0])));
				list.Add(total); // random first number
				int multiplier = multiplierList[UnityEngine.Random.Range(0,multiplierList.Count)];
				list.Add(multiplier);
				total*=multiplier;
			break;
			}
		default:{
				for(int i=0;i<noOperand;i++){
					// Each factor is at least 2, so one-digit factors range over 2..9.
					int temp = UnityEngine.Random.Range(2, Math.Min(maxList[i]+1, (int)Math.Pow(10, digitArrayList[i])));
					list.Add(temp);
					total *= temp;
				}
			break;
			}
		}
		
		switch(constrain){
		case Constrain.counting:{
				currentQuestion.setQuestion(list[0].ToString());
				// Writes the first number list[1] times as a sum, e.g. 4 and 3 give 4 + 4 + 4 = 4
				// x _ with answer 3; isLifeWizard has no effect in this form.
				for(int i=1; i<list[1]; i++){
					currentQuestion.setQuestion(currentQuestion.getQuestion() + " + " + list[0].ToString());
				}
				currentQuestion.setQuestion(currentQuestion.getQuestion() + " = " + list[0].ToString() + " x _");
				currentQuestion.setAnswer(list[1].ToString());
				break;
			}
		default:{
				// QUESTION
				// find which operand is left blank (noOperand: the total)
				int blankIndex = 0;
				// Here the flag blanks the first factor, e.g. _ x 3 = 12 with answer 4.
				if (isLifeWizard) {
					blankIndex = 0;
				} else {
					blankIndex = noOperand;
				}
				
				// generate question
				if(blankIndex == 0){
					currentQuestion.setQuestion("_");
				}else{
					currentQuestion.setQuestion(list[0].ToString());
				}
				for(int i=1;i<noOperand;i++){
					if(i == blankIndex){
						currentQuestion.setQuestion(currentQuestion.getQuestion() + " x _");
					}else{
						currentQuestion.setQuestion(currentQuestion.getQuestion() + " x " + list[i].ToString());
					}
				}
				
				// get answer in setAnswer boundary
				if(blankIndex == noOperand){
					currentQuestion.setQuestion(currentQuestion.getQuestion() + " = _");
					currentQuestion.setAnswer(total.ToString());
				}else{
					currentQuestion.setQuestion(currentQuestion.getQuestion() + " = " + total);
					currentQuestion.setAnswer(list[blankIndex].ToString());
				}
				break;
			}
		}
		
		return currentQuestion;
	}
}

public class PerfectDivisionGenerator : PerfectArithmeticMathsGenerator
{	
	[XmlElement(ElementName="divisor")]
	public List<int> divisorList;

	public override MathsMultipleChoiceQuestionAnswer generateQuestion (bool isLifeWizard)
	{
		List<int> list = new List<int>();
		int total = 0;
		
		if(noOperand == 0){
			noOperand = 2; // default
		}
		if(digitArrayList.Count == 0){
			for(int i=0;i<noOperand;i++)
				digitArrayList.Add(1);
		} else if(digitArrayList.Count < noOperand){
			int temp = noOperand - digitArrayList.Count;
			for(int i=0;i<temp;i++)
				digitArrayList.Add(digitArrayList[0]);
		}
		
		if(maxList.Count == 0){
			for(int i=0;i<noOperand;i++)
				maxList.Add((int)Math.Pow(10,digitArrayList[i])); // note: not +1
		} else if(maxList.Count < noOperand){
			int temp = noOperand - maxList.Count;
			for(int i=0;i<temp;i++)
				maxList.Add(maxList[0]);
		}

		// Draws the quotient first and multiplies it by the divisor, so the division is always
		// exact; e.g. quotient 6 and divisor 4 give 24 / 4 = _ with answer 6.
		total = UnityEngine.Random.Range(2, Math.Min(maxList[0]+1, (int)Math.Pow(10,digitArrayList[0]))); // baby steps
		int divisor = divisorList[UnityEngine.Random.Range(0,divisorList.Count)];
		int dividend = divisor*total;
		
		list.Add(dividend); // random first number
		list.Add(divisor);
		
		// QUESTION
		// find which operand is left blank (noOperand: the total)
		int blankIndex = 0;
		// The flag blanks the dividend, giving _ / 4 = 6 with answer 24.
		if (isLifeWizard) {
			blankIndex = 0;
		} else {
			blankIndex = noOperand;
		}
		
		// generate question
		if(blankIndex == 0){
			currentQuestion.setQuestion("_");
		}else{
			currentQuestion.setQuestion(list[0].ToString());
		}
		for(int i=1;i<noOperand;i++){
			if(i == blankIndex){
				currentQuestion.setQuestion(currentQuestion.getQuestion() + " / _");
			}else{
				currentQuestion.setQuestion(currentQuestion.getQuestion() + " / " + list[i].ToString());
			}
		}
		
		// get answer in setAnswer boundary
		if(blankIndex == noOperand){
			currentQuestion.setQuestion(currentQuestion.getQuestion() + " = _");
			currentQuestion.setAnswer(total.ToString());
		}else{
			currentQuestion.setQuestion(currentQuestion.getQuestion() + " = " + total);
			currentQuestion.setAnswer(list[blankIndex].ToString());
		}

		return currentQuestion;
	}
	
}
