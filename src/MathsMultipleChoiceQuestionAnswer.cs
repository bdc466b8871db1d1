/*
 * Holds a question and its list of choices, each with an ID and display text. After
 * MathsMCGenerator runs, answerID names the correct choice's ID.
 */
using System.Collections.Generic;
using System;

public class MathsMultipleChoiceQuestionAnswer : MathsQuestion{
	public List<Choice> choices;
	
	public MathsMultipleChoiceQuestionAnswer(){
		choices = new List<Choice>();
	}
	
	public String getQuestion(){
		return question;
	}
	
	public String getAnswer(){
		return answerID;
	}
	
	public float getTimeOut(){
		return timeOut;
	}
	
	/// <summary>
	/// The setters ignore null strings and non-positive timeouts, keeping the old value.
	/// </summary>
	public void setQuestion(String q){
		if(q != null){
			question = q;
		}
	}
	
	public void setAnswer(String a){
		if(a != null){
			answerID = a;
		}
	}
	
	public void setTimeout(float t){
		if(t > 0){
			timeOut = t;
		}
	}
	
	public void addChoice(Choice c){
		choices.Add(c);
	}
	
	public class Choice{
		public string ID;
		public string text;
		public Choice(){}
		
		public Choice(String id, string text){
			this.ID = id;
			this.text = text;
		}
	}
}
