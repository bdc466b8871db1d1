/*
 * Base for the quiz wizards, each of which supplies questions, decides whether the round
 * continues, describes results and applies rewards. timer holds the round's seconds, which
 * subclasses set.
 */
using UnityEngine;

public abstract class Wizard : MonoBehaviour
{
	protected int timer;
	
	public abstract void reset();
	
	public abstract void init();
	
	public abstract void ready();
	
	public abstract bool canContinue(bool isCorrect);
	
	public abstract MathsQuestion getQuestion();
	
	public abstract void receiveAnswer(bool isCorrect);
	
	public abstract string getDescription(bool isCorrect);
	
	public virtual void getReward()
	{
	}
	
	public virtual void receivePenalty()
	{
	}
	
	public virtual int getTimer()
	{
		return timer;
	}
}
