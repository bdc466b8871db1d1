/// <summary>
/// Holds question text, its answer string and a time limit in seconds.
/// </summary>
public class MathsQuestion{
	public string question;
	public string answerID;
	public float timeOut;
	public MathsQuestion(){

	}
}
