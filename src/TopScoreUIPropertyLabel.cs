/*
 * Shows the top score for the current camera mode. Each time the label is enabled, it swaps its
 * first bound property to the matching top-score key and re-runs the base init.
 */
using UnityEngine;
using GalrorixExtensions;

[RequireComponent(typeof(UILabel))]
public class TopScoreUIPropertyLabel : UIPropertyLabel
{
    /// <summary>
    /// Set in the inspector. Inside this class, the name GameController refers to this field, not
    /// the type.
    /// </summary>
    public GameController GameController;

    protected override void OnEnable()
    {
        base.OnEnable();

        UpdateProperty();
    }

    /// <summary>
    /// Swing, ReleaseMode and SelfRotation select the swing, spin and twirl scores; any other mode
    /// selects the overall top score.
    /// </summary>
    private void UpdateProperty()
    {
        switch(GameController.cameracontroller.runningCameraMode)
        {
            case CameraController.RunningCameraMode.Swing:
                Debug.Log("string_TopScoreWithSwing");               
                parameters[0] = UIPropertyType.string_TopScoreWithSwing;
                break;
            case CameraController.RunningCameraMode.ReleaseMode:
                parameters[0] = UIPropertyType.string_TopScoreWithSpin;
                Debug.Log("string_TopScoreWithSpin");
                break;
            case CameraController.RunningCameraMode.SelfRotation:
                parameters[0] = UIPropertyType.string_TopScoreWithTwirl;
                Debug.Log("string_TopScoreWithTwirl");
                break;
            default:
                parameters[0] = UIPropertyType.string_TopScore;
                Debug.Log("string_TopScore");
                break;
        }        
        init();
    }
}
