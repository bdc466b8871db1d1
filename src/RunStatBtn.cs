/*
 * Holds the label references for one stats row, and maps a character id to its icon sprite name
 * and its localized maths-type name.
 */
using UnityEngine;

public class RunStatBtn : MonoBehaviour {
	public UILabel grade;
	public UILabel totalAttempt;
	
	//last 10
	public UILabel time;
	/// <summary>
	/// Set only by last-ten rows, which enable it on the newest entry; rank is set only by best-ten
	/// rows.
	/// </summary>
	public UILabel latest;
	
	//best 10
	public UILabel rank;
	
	public UILabel timeStamp;
	
	public UILabel mathsLabel;
	public UISprite mathsSprite;
	
	public enum StatType{
		best10,
		last10
	};
	
	public StatType type = StatType.best10;
	void Start () {
		
	}
	
	void Update () {
	}
	
  public static string characterToIconName(string character)
  {
    return character + "_icon";
  }

	/// <summary>
	/// Unknown ids return an empty string, which leaves the label blank.
	/// </summary>
	public static string characterToMathsType(string character){
		switch(character){
		case "panda":
			return Localization.Localize("Baby Math");
		case "lizard":
			return Localization.Localize("Subtraction");
		case "hamster":
			return Localization.Localize("Multiplication");
		case "rabbit":
			return Localization.Localize("Division");
    case "penguin":
      return Localization.Localize("Addition");
		default:
			return "";
		}
  }
}
