/*
 * Shows short tutorial prompts (icon, localized text and background) when RoadTutorialController
 * raises its tutorial and hint events. Tutorial steps pick an entry by road index from the swipe
 * or button data and also animate a fingerprint swipe or an arrow pulse. Hints appear only in
 * swipe mode, as a half-size turn icon. Each prompt is hidden two seconds later by a restartable
 * Invoke of disableTutor, and also when GameController raises OnPrepareRun. Handlers are
 * subscribed in Awake and removed in OnDestroy, so these events never call back into a destroyed
 * component.
 */
using UnityEngine;
using System;

public class InGameTutorController : MonoBehaviour {
    [Serializable]
    public class InGameTutorData {
        public string[] iconSpriteName;
        public string descriptionKey;
    }

    public InGameTutorData[] inGameTutorData;    
    /// <summary>
    /// Used instead of inGameTutorData when the control type is not Swipe, but only if this array
    /// is non-empty.
    /// </summary>
    public InGameTutorData[] inGameTutorData_Btn;
    public UISprite uis_Icon, uis_fingerPrint;
    public UISlicedSprite uiss_Bg;
    public UILabel uiLabel_Desc;
    public TweenTransform tt_FingerPrint;
    public TweenScale ts_arrow;
    public Transform trans_Left, trans_Right, trans_Top, trans_Bot;
    UILocalizeWithFont _UILocalizeWithFont_tutorialDescSwipe;

    // Use this for initialization
    void Awake () {
        _UILocalizeWithFont_tutorialDescSwipe = this.uiLabel_Desc.GetComponent<UILocalizeWithFont>();       
        addListener();
	}

    void OnDestroy() {
        removeListener();
    }
		
	void addListener () {
		RoadTutorialController.OnRoadHintTriggered += onRoadHintTriggered;
		RoadTutorialController.OnRoadTutorialTriggered += onRoadTutorTriggered;
        GameController.OnPrepareRun += HandleOnPrepareRun;
	}
	
	void removeListener () {
		RoadTutorialController.OnRoadHintTriggered -= onRoadHintTriggered;
		RoadTutorialController.OnRoadTutorialTriggered -= onRoadTutorTriggered;
        GameController.OnPrepareRun -= HandleOnPrepareRun;
	}
	
	void onRoadTutorTriggered (int roadIndex, RoadCell.cellDirection direction) {
        updateTutor(roadIndex, direction);
        updateTutorAnimation(roadIndex, direction);
	}

    void updateTutor (int index, RoadCell.cellDirection direction) {
        // The bound is the swipe array's length, and any higher index hides the prompt instead.
        if (index >= inGameTutorData.Length) {
            disableTutor();
            return;
        }        
        GameControlType gameControlType = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType;
        InGameTutorData[] tutorData = inGameTutorData;
        if (inGameTutorData_Btn.Length > 0) {
            tutorData = (gameControlType == GameControlType.Swipe) ? inGameTutorData : inGameTutorData_Btn;
        }
        
        for (int i = 0; i < tutorData.Length; i++) {            
            if (i == index) {
                // Step 3 is the only direction-dependent icon: north_east uses iconSpriteName[1]
                // and north_west uses [0], while any other direction leaves the previous sprite in
                // place.
                if (i != 3) {                    
                    this.uis_Icon.spriteName = tutorData[i].iconSpriteName[0];
                }
                else {
                    if (direction == RoadCell.cellDirection.north_east) {
                        this.uis_Icon.spriteName = tutorData[i].iconSpriteName[1];
                    }
                    else if (direction == RoadCell.cellDirection.north_west) {
                        this.uis_Icon.spriteName = tutorData[i].iconSpriteName[0];
                    }
                }
                this._UILocalizeWithFont_tutorialDescSwipe.key = tutorData[i].descriptionKey;
                this._UILocalizeWithFont_tutorialDescSwipe.Localize();
                // Cancelling first restarts the two-second timer, so a new prompt is not cut short
                // by an earlier prompt's pending hide.
                CancelInvoke("disableTutor");
                Invoke("disableTutor", 2.0f);
                break;
            }
        }
        
        // These run after the loop whether or not an entry matched; MakePixelPerfect sizes the
        // icon to its sprite.
        this.uis_Icon.enabled = true;
        this.uis_Icon.MakePixelPerfect();
        this.uiLabel_Desc.enabled = true;
        this.uiss_Bg.enabled = true;
    }

    void updateTutorAnimation (int roadIndex, RoadCell.cellDirection direction) {
        // Only road indices 1 to 3 animate, and every other step shows just the icon and text.
        if (roadIndex == 0) return;
        if (roadIndex > 3) return;

        if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.Swipe) {
            tt_FingerPrint.Reset();
            this.uis_fingerPrint.enabled = true;
            // The swipe path is bottom to top for step 1 and top to bottom for step 2; for step 3
            // it moves toward the turn, left to right for north_east and right to left for
            // north_west.
            if (roadIndex == 3) {
                switch (direction) {
                case RoadCell.cellDirection.north_east:
                    tt_FingerPrint.from = this.trans_Left;
                    tt_FingerPrint.to = this.trans_Right;
                    break;
                case RoadCell.cellDirection.north_west:
                    tt_FingerPrint.from = this.trans_Right;
                    tt_FingerPrint.to = this.trans_Left;
                    break;
                }
            }
            else if (roadIndex == 1) {
                tt_FingerPrint.from = this.trans_Bot;
                tt_FingerPrint.to = this.trans_Top;
            }
            else if (roadIndex == 2) {
                tt_FingerPrint.from = this.trans_Top;
                tt_FingerPrint.to = this.trans_Bot;
            }                        
            
            tt_FingerPrint.Play(true);
            return;
        }
        // Tutor Arrow
        if (ts_arrow == null) return;
        ts_arrow.Reset();
        ts_arrow.Play(true);
        return;
    }

    /// <summary>
    /// Called by name through Invoke, so this name must match the strings passed to Invoke and
    /// CancelInvoke.
    /// </summary>
    void disableTutor () {
        this.uis_Icon.enabled = false;		
        this.uiLabel_Desc.enabled = false;
		this.uiss_Bg.enabled = false;
		this.uiLabel_Desc.text = string.Empty;
        this.uis_fingerPrint.enabled = false;
        tt_FingerPrint.Reset();
        if (ts_arrow == null) return;
        ts_arrow.enabled = false;
        ts_arrow.Reset();
    }
    
    public void onRoadHintTriggered (RoadCell.cellType type, RoadCell.cellDirection direction) {
        if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.Swipe) {
            tt_FingerPrint.Reset();
            // Only L tiles give a hint; north_west, south_east, east_north and west_south map to a
            // left turn, and the other four directions map to a right turn.
            if (type == RoadCell.cellType.L_Tile) {
                switch (direction) {
                case RoadCell.cellDirection.north_west:
                case RoadCell.cellDirection.south_east:
                case RoadCell.cellDirection.east_north:
                case RoadCell.cellDirection.west_south:
                    tt_FingerPrint.from = this.trans_Right;
                    tt_FingerPrint.to = this.trans_Left;
                    this.uis_Icon.spriteName = "LeftTurnAhead";
                    break;
                case RoadCell.cellDirection.north_east:
                case RoadCell.cellDirection.south_west:
                case RoadCell.cellDirection.east_south:
                case RoadCell.cellDirection.west_north:
                    tt_FingerPrint.from = this.trans_Left;
                    tt_FingerPrint.to = this.trans_Right;
                    this.uis_Icon.spriteName = "RightTurnAhead";
                    break;
                }
                showHint();
            }
        }
    }

    void showHint () {        
        this.uis_Icon.enabled = true;
        this.uis_Icon.MakePixelPerfect();
        // Applied after pixel-perfect sizing, so the hint icon ends at half its sprite's size on x
        // and y.
        this.uis_Icon.transform.localScale = Vector3.Scale(this.uis_Icon.transform.localScale, new Vector3(0.5f, 0.5f, 1.0f));
        CancelInvoke("disableTutor");
        Invoke("disableTutor", 2.0f);
    }
    
    void HandleOnPrepareRun () {
        disableTutor();
    }
}
