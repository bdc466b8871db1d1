/*
 * Builds a friends leaderboard from score lists. Entering the facebookList state runs Init, which
 * shows the login button only when logged out and, when logged in, requests scores and shows a
 * loading label. Each score becomes an instantiated row, and thumbnails that arrive later are
 * placed by id through _facebookUserMap. Returning to the start menu destroys the rows. The row
 * list and _scoreInfo share indices, which the reset relies on.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookRankingController : MonoBehaviour {
	
	public GameObject facebookLoginBtn;
	
	public Transform facebookBtnGenTran;
	public GameObject go_FacebookBtn;
	public UIDraggableCamera uiDragCam;
	public Material userMaterial;
	
	public float btnDistance = -125f;
	
	/// <summary>
	/// Rows in score order; row i belongs to _scoreInfo[i].
	/// </summary>
	private List<GameObject> _go_GenedBtn = new List<GameObject>();
	
	/// <summary>
	/// Maps an id to its first row so thumbnails can find their picture.
	/// </summary>
	private Dictionary<string, FacebookBtnInfo> _facebookUserMap = new Dictionary<string, FacebookBtnInfo>();
	private List<FBLeaderboardController.ScoreInfo> _scoreInfo = new List<FBLeaderboardController.ScoreInfo>();
	
	private string currentPlayerBtnBgName = "UI_icon_v2";
	private string friendBtnBgName = "UI_icon_v";
	
	public TweenColor tc_Loading;
	public UILabel uiLabel_Loading;
	
	void Awake(){
		this.addListener();
	}
	
	void OnDestroy(){
		this.removeListener();
	}
	
	void Init(){
		facebookLoginBtn.SetActiveRecursively(!MunerisController.GetInstance().IsFacebookLoggedIn());
		this.uiLabel_Loading.enabled = false;
		if(MunerisController.GetInstance().IsFacebookLoggedIn()){
			FBLeaderboardController.GetInstance().getScores();
			loadingLeaderBoard();
		}else{
			resetFBFDScore();
		}
	}
	
	void addListener(){
		FBLeaderboardController.OnScoresGet += this.onScoreGet;
		FBLeaderboardController.OnThumbnailGet += this.onThumbnailGet;
		GameController.OnGameStateChanged += onGameStateChanged;
	}
	
	void removeListener(){
		FBLeaderboardController.OnScoresGet -= this.onScoreGet;
		FBLeaderboardController.OnThumbnailGet -= this.onThumbnailGet;
		GameController.OnGameStateChanged -= onGameStateChanged;
	}
	
	void onGameStateChanged(GameController.gameState oldState, GameController.gameState newState){
		if(newState == GameController.gameState.facebookList){
			this.Init();
		}else if(newState == GameController.gameState.startMenu){
			resetFBFDScore();
		}
	}
	
	void onScoreGet(List<FBLeaderboardController.ScoreInfo> ls){
		if(GameController.GetCurrentGameState() != GameController.gameState.facebookList){return;}
		// Rows are built once per visit; further score lists are ignored until resetFBFDScore
		// empties the list.
		if(this._go_GenedBtn.Count > 0){return;}
		facebookLoginBtn.SetActiveRecursively(!MunerisController.GetInstance().IsFacebookLoggedIn());
		genFacebookFdScore(ls);
	}
	
	void onThumbnailGet(string id, Texture t){
		this.placeTexture(id, t);
	}
	
	public void OnFacebookLogin() {
		loadingLeaderBoard();
	}

	public void OnFacebookLogout() {
	}

	public void OnFacebookCancelLogin() {
	}

	public void OnFacebookSessionFail(System.Exception e) {
	}
	
	void genFacebookFdScore(List<FBLeaderboardController.ScoreInfo> ls){
		this._scoreInfo = ls;
		for(int i=0; i<ls.Count; i++){
			
			this._go_GenedBtn.Add((GameObject)GameObject.Instantiate(this.go_FacebookBtn));
			this._go_GenedBtn[i].transform.parent = this.facebookBtnGenTran;			
			// Rows stack downward by btnDistance: with -125, the third row sits at y = -250.
			this._go_GenedBtn[i].transform.localPosition = new Vector3(0, this.btnDistance * i, 0);
			this._go_GenedBtn[i].transform.localScale = new Vector3(1, 1, 1);
			
			FacebookBtnInfo fbi = this._go_GenedBtn[i].GetComponent<FacebookBtnInfo>();
			
			UIDragCamera draggableCam = this._go_GenedBtn[i].GetComponent<UIDragCamera>();
			draggableCam.draggableCamera = this.uiDragCam;
			
			fbi.uiLabel_Score.text = ls[i].score;
			fbi.uiLabel_UserName.text = ls[i].name;
			// Rank follows list order, starting at 1.
			fbi.uiLabel_Rank.text = (i + 1).ToString();
			// Each row gets its own copy of the material so each picture is independent;
			// resetFBFDScore destroys these copies.
			Material newMaterial = GameObject.Instantiate(this.userMaterial) as Material;
			fbi.uiTexture_UserPic.material = newMaterial;
			
			fbi.uiss_BackGround.spriteName = FBLeaderboardController.GetInstance().isCurrentPlayer(ls[i].fbID)? this.currentPlayerBtnBgName : this.friendBtnBgName;
			
			// With a repeated id only the first row is mapped, so the thumbnail goes there.
			if(!this._facebookUserMap.ContainsKey(ls[i].fbID)){
				this._facebookUserMap.Add(ls[i].fbID, fbi);
			}
		}
	}
	
	void placeTexture(string fbID, Texture t){
		if(this._facebookUserMap.ContainsKey(fbID)){
			// Thumbnails for unknown ids, such as those arriving after a reset, are ignored.
			this._facebookUserMap[fbID].uiTexture_UserPic.mainTexture = t;
		}
	}
	
	void resetFBFDScore(){
		// Walks backwards so RemoveAt never shifts an index still to be visited; index i also
		// selects the matching score entry.
		for(int i=this._go_GenedBtn.Count - 1; i>=0; i--){
			GameObject.Destroy(this._go_GenedBtn[i].GetComponent<FacebookBtnInfo>().uiTexture_UserPic.material);
			GameObject.Destroy(this._go_GenedBtn[i]);
			this._go_GenedBtn.RemoveAt(i);
			if(this._facebookUserMap.ContainsKey(this._scoreInfo[i].fbID)){
				this._facebookUserMap.Remove(this._scoreInfo[i].fbID);
			}
		}
		this._scoreInfo = new List<FBLeaderboardController.ScoreInfo>();
	}
	
	public void loadingLeaderBoard(){
		// Does nothing while the label's object is inactive; otherwise it shows the label fully
		// opaque and restarts its color tween.
		if(!this.uiLabel_Loading.gameObject.active){
			return;
		}
		this.uiLabel_Loading.enabled = true;
		this.uiLabel_Loading.color = new Color(1,1,1,1);
		this.tc_Loading.Reset();
		this.tc_Loading.Play(true);
	}
}
