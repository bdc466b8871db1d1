/*
 * Holds inspector references to a dialog's hide and display button tweens.
 */
using UnityEngine;

public class DialogInfo : MonoBehaviour{
    public UIButtonTween uib_Hide;
    public UIButtonTween uib_Display;
}
