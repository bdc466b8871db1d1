/*
 * Fills one topic row with a localized title and description, showing exactly one of the done and
 * not-done sprites according to isClear.
 */
using UnityEngine;

public class MathsReportBtn : MonoBehaviour {
  public UILabel missionName;
  public UILabel missionInfo;
  public UISprite spriteDone;
  public UISprite spriteNotDone;

  public void init(MathsReportDisplay.Display d)
  {
    missionName.text = Localization.Localize(d.title); 
    missionInfo.text = Localization.Localize(d.description);
    spriteDone.gameObject.SetActive(d.isClear);
    spriteNotDone.gameObject.SetActive(!d.isClear);
  }
}
