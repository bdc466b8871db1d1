/*
 * Reads an arithmetic expression tree from XML and logs the expression it spells out, then returns
 * the base class's fixed 1+1 question. Each node either has children joined by the operators in
 * typeList, or is a leaf whose XML text gives a digit count. A leaf's number is drawn when that
 * text is set, so each deserialization fixes new values and getQuestionString only reads them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class NewTreeArithmeticQuestionGenerator : MathsQuestionGenerator
{
	[XmlElement(ElementName = "root")]
	public node root;
	
	public NewTreeArithmeticQuestionGenerator() {
		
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
			return string.Empty;
		}
	}
	
	
	
	public override MathsMultipleChoiceQuestionAnswer generateQuestion (bool isLifeWizard)
	{
		Debug.Log (root.getQuestionString()); 
		return base.generateQuestion (isLifeWizard);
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
				// Integer Range excludes its upper bound, so a digit count of 2 draws 10..99.
				answer = UnityEngine.Random.Range((int)Math.Pow(10,digit-1), (int)Math.Pow(10, digit));
			}
		}
		public int answer; //internal use
		
		
		
		
		
		
		
		public int getAnswer(){
			return 0;
		}

		public string getQuestionString(){
			if(children.Count==0){
				return answer.ToString();
			}else{
				string returnString = children[0].getQuestionString();
				for(int i=0; i<typeList.Count; i++)
				{
					// Operator i sits between child i and child i+1, so typeList holds one entry
					// fewer than children.
					returnString += getTypeString(typeList[i]) + children[i+1].getQuestionString();
				}
				if(_hasBracket){
					returnString = "(" + returnString + ")";
				}
				return returnString;
				
			}
		}
		
	}	
}
