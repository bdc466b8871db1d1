/*
 * Holds the action and social network chosen in the inspector for one button.
 */
using UnityEngine;

public class SocialBtn : MonoBehaviour
{
    public enum ActionType : int
    {
        post = 0,
    }

    public enum SocialType : int
    {
        Twitter = 0,
        Weibo = 1,
    }

    public ActionType actionType;
    public SocialType socialType;

    void OnClick()
    {
    }
}
