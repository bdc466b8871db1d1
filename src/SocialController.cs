using Sellevan;
using UnityEngine;
using GalrorixExtensions;

public class SocialController : MonoBehaviour
{
    public GameObject IOSGroup;
    public GameObject twitterButton;
    public GameObject weiboButton;

    public Texture2D _logo;

#if UNITY_EDITOR||UNITY_ANDROID
    private AndroidJavaObject _twitter = null;
    private AndroidJavaObject _requestToken = null;
    private AndroidJavaObject _accessToken = null;
#endif
    private static SocialController _Instance;

    public static SocialController GetInstance(){
        return _Instance;
    }

    void Awake(){
        _Instance = this;
    }

    void Start(){
        GameController.OnPrepareRun += reset;
    }

    void OnDestroy(){
        GameController.OnPrepareRun -= reset;
    }

    void reset(){
        weiboButton.SetActive(true);
        twitterButton.SetActive(true);
    }

    public void buttonClicked(SocialBtn.ActionType aType, SocialBtn.SocialType sType){

        switch (aType) {
        case SocialBtn.ActionType.post:
            
            break;
        default:
            break;
        }
    }
}
