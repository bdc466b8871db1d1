/*
 * Builds the list of maths topics for the current character and level each time the panel is
 * enabled, marking each topic cleared or not. Old rows are destroyed first, then new rows are
 * spawned from go_ReportBtn and filled by MathsReportBtn. It then picks one of three layouts
 * beside the list. A premium scene shows nothing there. Once the player has visited the character
 * store and a character is still locked, it shows that character's description and picture.
 * Otherwise it shows the full set of character sprites. In the second case the chosen character is
 * also written to PlayerData.nextCharacter.
 */
using UnityEngine;
using System.Collections.Generic;

public class MathsReportDisplay : MonoBehaviour
{
  /// <summary>
  /// One topic row: localization keys for the title and description, and whether the player's level
  /// reaches the topic.
  /// </summary>
  public class Display
  {
    public string title;
    public string description;
    public bool isClear;
    public Display(string t, string d, bool c)
    {
      title = t;
      description = d;
      isClear = c;
    }
  }
  public GameObject go_ReportBtn;
  public UIDraggablePanel uiDragPanel;
    
  public GameObject ui_grid;

  public UISprite characterSprite;

  public GameObject characterSprites;

  /// <summary>
  /// Rows spawned on the last enable, destroyed by reset on the next one.
  /// </summary>
  public List<GameObject> reportBtnList = new List<GameObject>();
  
  public UILabel ui_label_description;

  void OnEnable()
  {
    // The drag panel is reset before and after building, so it starts at the top with the new
    // content in place.
    uiDragPanel.ResetPosition ();
    // Clearing first stops rows piling up across repeated enables and keeps list indices aligned
    // with i below.
    reset();
    int level = GameController.GetInstance().getMathsLevel();
    string currentCharacter = GameController.GetInstance().playerController.playerCharacter;
    List<Display> dlist = getDisplayListByCharacterAndLevel(currentCharacter, level);
    
    for(int i = 0; i < dlist.Count; i++){
      reportBtnList.Add(NGUITools.AddChild(ui_grid.gameObject, go_ReportBtn));
      // Rows are placed by hand 100 units apart rather than by a grid reposition.
      reportBtnList[i].transform.localPosition = new Vector3(0, -i * 100, 0);
      MathsReportBtn mrb = reportBtnList[i].GetComponent<MathsReportBtn>();
      mrb.init(dlist[i]);
      UIDragPanelContents contents = (UIDragPanelContents) reportBtnList[i].transform.GetComponent(typeof(UIDragPanelContents));
      contents.draggablePanel = uiDragPanel;
    }
    
    string characterToBeUnlocked = getNextLockedCharacter(currentCharacter);
    
    if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().isPremium)
    { 	// if the current character is premium, no description is required
      ui_label_description.transform.parent.gameObject.SetActive(false);
      characterSprites.SetActive(false);
    }
    else if (!PlayerData.isFirstTimeInCharStore && characterToBeUnlocked != string.Empty)
    { 	// if the player already browsed the character store and still has some characters remain locked
      PlayerData.nextCharacter = characterToBeUnlocked;
      ui_label_description.transform.parent.gameObject.SetActive(true);
      characterSprites.SetActive(false);
      ui_label_description.text = getPackageDescriptionByCharacter( characterToBeUnlocked );
      // The sprite name is the character id plus "_full".
      characterSprite.spriteName = characterToBeUnlocked + "_full";
      characterSprite.MakePixelPerfect();
      // Halved after MakePixelPerfect, which sets the sprite to its native size, so the picture
      // shows at half that size.
      characterSprite.transform.localScale *= 0.5f;
    }
    else 
    { 	// otherwise displays all characters so that the player can make his choice
      ui_label_description.transform.parent.gameObject.SetActive(false);
      characterSprites.SetActive(true);
    }
    
    uiDragPanel.ResetPosition ();
  }
  
  private void reset()
  {
    if(reportBtnList.Count <= 0)
      return;
    for (int i = reportBtnList.Count - 1; i >= 0; i--)
    {
      NGUITools.DestroyImmediate(reportBtnList[i]);
      reportBtnList.RemoveAt(i);
    }
  }

  /// <summary>
  /// Each character has a fixed order, and the first locked entry is returned. An unknown
  /// character or an all-unlocked list returns an empty string.
  /// </summary>
  public string getNextLockedCharacter(string character)   // returns the first character of this list that is still locked
  {                                                        // please update this list if a new character has been introduced to the game
    List<string> list = new List<string>();
    switch (character)
    {
      case "panda":
        list.Add("penguin");
        list.Add("lizard");
        list.Add("hamster");
        list.Add("rabbit");
        break;
      case "penguin":
        list.Add("lizard");
        list.Add("hamster");
        list.Add("rabbit");
        break;
      case "lizard":
        list.Add("hamster");
        list.Add("rabbit");
        list.Add("penguin");
        break;
      case "hamster":
        list.Add("rabbit");
        list.Add("penguin");
        list.Add("lizard");
        break;
      case "rabbit":
        list.Add("hamster");
        list.Add("lizard");
        list.Add("penguin");
        break;
    }

    foreach (string candidate in list)
    {
      // The first candidate PlayerData reports as locked wins, so list order decides which
      // character is offered.
      if (!PlayerData.getCharacterUnlocked(candidate))
        return candidate;
    }
    return string.Empty;
  }

  public string getPackageDescriptionByCharacter(string character)
  {
    // Looks up the localization key formed from the character id plus "_package_description".
    return Localization.Localize( character + "_package_description" );
  }
  
  /// <summary>
  /// Six topics per known character, each marked clear when the level reaches its threshold: a
  /// panda at level 2 has the first four clear and the last two not. An unknown character gets an
  /// empty list, so no rows are built.
  /// </summary>
  public static List<Display> getDisplayListByCharacterAndLevel(string character, int level){
    List<Display> displayList = new List<Display>();
    switch(character){
    case "panda":
      displayList.Add(new Display("Addition", "within 10", level >= 1));
      displayList.Add(new Display("Subtraction", "within 10", level >= 1));
      displayList.Add(new Display("Addition", "within 18", level >= 2));
      displayList.Add(new Display("Subtraction", "within 18", level >= 2));
      displayList.Add(new Display("Addition", "three numbers", level >= 3));
      displayList.Add(new Display("Subtraction", "three numbers", level >= 3));
      break;
    case "penguin":
      displayList.Add(new Display("Addition (no carrying)", "adding 1 digit numbers to 2 digit numbers", level >= 1));
      displayList.Add(new Display("Addition (no carrying)", "adding 2 digit numbers to 2 digit numbers", level >= 1));
      displayList.Add(new Display("Addition with 1 carrying", "adding 1 digit numbers to 2 digit numbers", level >= 2));
      displayList.Add(new Display("Addition with 1 carrying", "adding 2 digit numbers to 2 digit numbers", level >= 2));
      displayList.Add(new Display("Addition with 2 carrying", "adding 2 digit numbers to 3 digit numbers", level >= 3));
      displayList.Add(new Display("Addition", "three 2 digit numbers", level >= 3));
      break;
    case "lizard":
      displayList.Add(new Display("Subtraction (no borrowing)", "subtracting 1 digit numbers from 2 digit numbers", level >= 1));
      displayList.Add(new Display("Subtraction (no borrowing)", "subtracting 2 digit numbers from 2 digit numbers", level >= 1));
      displayList.Add(new Display("Subtraction with 1 borrowing", "subtracting 1 digit numbers from 2 digit numbers", level >= 2));
      displayList.Add(new Display("Subtraction with 1 borrowing", "subtracting 2 digit numbers from 2 digit numbers", level >= 2));
      displayList.Add(new Display("Subtraction with 2 borrowing", "subtracting 2 digit numbers from 3 digit numbers", level >= 3));
      displayList.Add(new Display("Subtraction", "three 2 digit numbers", level >= 3));
      break;
    case "hamster":
      displayList.Add(new Display("Basic multiplication", "develop the concept of multiplication", level >= 1));
      displayList.Add(new Display("Multiplication", "multiply by 2, 5, and 10", level >= 2));
      displayList.Add(new Display("Multiplication", "multiply by 4 and 8", level >= 2));
      displayList.Add(new Display("Multiplication", "multiply by 3 and 6", level >= 2));
      displayList.Add(new Display("Multiplication", "multiply by 7, 9, and 1", level >= 2));
      displayList.Add(new Display("Multiplication", "2 digit numbers", level >= 3));
      break;
    case "rabbit":
      displayList.Add(new Display("Division", "divided by 2", level >= 1));
      displayList.Add(new Display("Division", "divided by 5 and 10", level >= 1));
      displayList.Add(new Display("Division", "divided by 4 and 8", level >= 2));
      displayList.Add(new Display("Division", "divided by 3 and 6", level >= 2));
      displayList.Add(new Display("Division", "divided by 7, 9, and 1", level >= 3));
      displayList.Add(new Display("Division", "3 digit numbers", level >= 3));
      break;
    default:
      break;
    }
    return displayList;
  }
}
