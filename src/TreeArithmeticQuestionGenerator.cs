/*
 * Generates a random arithmetic question from an expression tree read by XmlSerializer and turns
 * it into three numeric choices. node.generateQuestion works depth first: a leaf draws a number
 * with its digit count, and an inner node generates all its children, then folds their results
 * left to right with the operators in typeList. Where subtraction or division needs it, the inner
 * node reorders or rewrites the children's text. Each node keeps its last result in
 * questionAnswer, which a parent's division step reads and edits on its grandchildren; this works
 * because children are generated before the parent adjusts them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class TreeArithmeticQuestionGenerator : MathsQuestionGenerator
{
	[XmlElement(ElementName = "root")] public node root;
	
	/// <summary>
	/// Builds the expression from the tree, puts the real answer at a random slot 0..2 and fills
	/// the other slots with nearby distractors. answerID is the answer's value, as MathsMCGenerator reads it.
	/// </summary>
	public override MathsMultipleChoiceQuestionAnswer generateQuestion (bool isLifeWizard)
	{
		TreeArithmeticQuestion question = root.generateQuestion(isLifeWizard);
		// QUESTION
		currentQuestion.question = question.questionString + "=_";
		// randomize answer position
		int answerSlot = UnityEngine.Random.Range(0, 3);
		currentQuestion.answerID = question.answer.ToString();
		
		// Distractors sit whole steps of about a tenth of the answer away from it, e.g. answer 47
		// in slot 1 gives 43, 47, 51; answers below 20 step by 1.
		int scale = Math.Max(question.answer / 10, 1);
		currentQuestion.choices.Clear();
		for(int i=0;i<3;i++){
			if(i == answerSlot){
				currentQuestion.choices.Add(new MathsMultipleChoiceQuestionAnswer.Choice(i.ToString(), question.answer.ToString()));
			} else {
				currentQuestion.choices.Add(new MathsMultipleChoiceQuestionAnswer.Choice(i.ToString(), (question.answer+(i-answerSlot)*scale).ToString()));
			}
		}
		return currentQuestion;
	}
	
	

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
	
	// contains answer and corresponding question
	public class TreeArithmeticQuestion{
		public string questionString;
		public int answer;
	}
	
	public class node
	{
		[XmlElement(ElementName="node")]
		public List<node> children;
		[XmlElement(ElementName="type")]
		public List<ArithmeticType> typeList;

		private bool _hasBracket;
		[XmlAttribute(AttributeName="bracket")]
		public string hasBracketString{
			get{
				return _hasBracket?"true":"false";
			}
			set{
				// Only the exact text "true" turns the bracket on; any other value, including
				// "True", turns it off.
				_hasBracket = value=="true";
			}
		}

		public int digit; // internal use
		[XmlText]
		public string digitString{
			get{
				return digit.ToString();
			}
			set{
				digit = int.Parse(value);
			}
		}
		
		public TreeArithmeticQuestion questionAnswer;

		/// <summary>
		/// Shows the tree's shape with each leaf's digit count in place of a value, e.g. (2+1)x1.
		/// </summary>
		public string debug(){
			if(children.Count > 0){
				string debugString = children[0].debug();
				for(int i=0; i<typeList.Count; i++)
				{
					debugString += getString(typeList[i]) + children[i+1].debug();

				}
				if(_hasBracket){
					return "(" + debugString + ")";
				}
				return debugString;

			}else{
				return digitString;
			}
		}
		
		public string getString(ArithmeticType type){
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
				return string.Empty;
			}
		}

		public TreeArithmeticQuestion generateQuestion(bool isLifeWizard){
			TreeArithmeticQuestion question = new TreeArithmeticQuestion();

			if(children.Count>0){

				// generate children question and answer
				List<TreeArithmeticQuestion> childrenQuestionAnswer = new List<TreeArithmeticQuestion>();
				for(int i=0;i<children.Count;i++){
					childrenQuestionAnswer.Add(children[i].generateQuestion(isLifeWizard));
				}
				// Left-to-right fold: operator i combines the running result with child i+1's
				// answer.
				question.answer = childrenQuestionAnswer[0].answer;

				#region modify answer
				for(int i=0;i<typeList.Count;i++)
				{
					switch(typeList[i]){
					case ArithmeticType.Addition:{
						question.answer+=childrenQuestionAnswer[i+1].answer;
						break;
					}
					case ArithmeticType.Multiplication:{
						question.answer*=childrenQuestionAnswer[i+1].answer;
						break;
					}
					case ArithmeticType.Subtraction:{
						// If the running result is smaller, the subtraction is flipped to keep the
						// answer non-negative, and child i+1's result is rotated to the front of
						// both result lists while the nodes stay in place; e.g. children 3 and 8
						// give 8-3 with answer 5.
						if(question.answer >= childrenQuestionAnswer[i+1].answer){
							question.answer -= childrenQuestionAnswer[i+1].answer;
						} else {
							Debug.LogError("May cause wrong answer!");
							
							// perform this subtraction last:
							question.answer = childrenQuestionAnswer[i+1].answer - question.answer;
							TreeArithmeticQuestion tempQuestion = childrenQuestionAnswer[i+1];
							TreeArithmeticQuestion tempQuestionAnswer = children[i+1].questionAnswer;
							for(int j=i; j>=0; j--){
								childrenQuestionAnswer[j+1] = childrenQuestionAnswer[j];
								children[j+1].questionAnswer = children[j].questionAnswer;
							}
							childrenQuestionAnswer[0] = tempQuestion;
							children[0].questionAnswer = tempQuestionAnswer;
						}
						break;
					}
					case ArithmeticType.Division:{
						// A zero divisor makes the whole node regenerate with fresh random
						// numbers, discarding the partial result.
						if(childrenQuestionAnswer[i+1].answer == 0){
							Debug.Log("Error: TODO: ZERO DIVISION");
							question = generateQuestion(isLifeWizard);
							return question;
						}else if(question.answer % childrenQuestionAnswer[i+1].answer == 0){
							Debug.Log("divisible!!!");
							question.answer /= childrenQuestionAnswer[i+1].answer;
						} else {
							// Otherwise the left side is raised to the next multiple of the
							// divisor; e.g. 17 divided by 5 gives plusValue 3, so the left side
							// becomes 20.
							int plusValue = childrenQuestionAnswer[i+1].answer - (question.answer % childrenQuestionAnswer[i+1].answer);
							// adjust question!
							childrenQuestionAnswer[i].answer += plusValue;
							
							// A leaf's text is simply replaced by its raised value.
							if(children[i].children.Count == 0)
							{
								Debug.Log("singleton");
								Debug.Log(childrenQuestionAnswer[i].questionString);
								childrenQuestionAnswer[i].questionString = childrenQuestionAnswer[i].answer.ToString();
								Debug.Log(childrenQuestionAnswer[i].questionString);
							}
							else if(children[i]._hasBracket)
							{
								// A bracketed two-term sum or difference starting with a leaf is
								// rebuilt by adding plusValue to that leaf, e.g. (7+10) over 5
								// becomes (10+10); other bracketed forms get +plusValue before the
								// closing bracket, e.g. (3x4) becomes (3x4+3).
								if(children[i].children.Count == 2 && (children[i].typeList[0] == ArithmeticType.Subtraction || children[i].typeList[0] == ArithmeticType.Addition) && children[i].children[0].children.Count == 0)
								{
									Debug.Log("with Bracket");
									children[i].children[0].questionAnswer.answer += plusValue;
									
									childrenQuestionAnswer[i].questionString = "(" + children[i].children[0].questionAnswer.answer.ToString() + getString(children[i].typeList[0]) + children[i].children[1].questionAnswer.answer.ToString() + ")";
									Debug.Log(childrenQuestionAnswer[i].questionString);
									
								}
								else
								{
									Debug.Log("with Bracket");
									childrenQuestionAnswer[i].questionString = childrenQuestionAnswer[i].questionString.Substring(0, childrenQuestionAnswer[i].questionString.Length - 1) +  "+" + plusValue.ToString() + ")";
									Debug.Log(childrenQuestionAnswer[i].questionString);
								}
							} 
							else 
							{
								Debug.Log("No bracket");
								// Without brackets the adjustment is appended as text, e.g. 3x4
								// becomes 3x4+3.
								childrenQuestionAnswer[i].questionString = childrenQuestionAnswer[i].questionString +  "+" + plusValue.ToString();
							}
							// adjust answer
							question.answer = (question.answer / childrenQuestionAnswer[i+1].answer) + 1;
							
							
						}
						break;
					}
					}
				}
				#endregion
				
				question.questionString = childrenQuestionAnswer[0].questionString;
				for(int i=0;i<typeList.Count;i++){
					question.questionString = question.questionString + getString(typeList[i]) + childrenQuestionAnswer[i+1].questionString;
				}
				
			}else{
				// The upper bound is exclusive, so digit 2 draws 10..99.
				question.answer = UnityEngine.Random.Range((int)Math.Pow(10,digit-1), (int)Math.Pow(10, digit));
				question.questionString = question.answer.ToString();
			}
			// Brackets wrap the finished text, for leaves and inner nodes alike.
			if(_hasBracket){
				question.questionString = "(" + question.questionString + ")";
			}
			// Kept so that a parent's division step can read and adjust this node's value.
			questionAnswer = question;
			return question;
		}
		
	}	
}
