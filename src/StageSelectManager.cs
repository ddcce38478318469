/*
 * Builds and runs the stage-select screen for one world of up to 100 stages, chosen from the saved
 * star count and the Normal or Difficult mode held by WorldManager. Start must run InitStageIcon
 * first, because StartDragCamera and InitNextStageMotion rely on the icon copies it creates and
 * names. Each frame, the life counter, recovery timer and shop labels are refreshed from SaveData.
 * A static flag set by SetNextStageMotion makes the next Start play an unlock animation. That
 * animation chains through iTween oncomplete callbacks to PlayStageParticle, then
 * SetNextStageReadyWindow, which checks unlocks and opens the ready window.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSelectManager : MonoBehaviour {
	
	public const int stageIconTotal = 1000; //ステージアイコン総数（仮)
	
	private const int UNLOCK_ALL_COLOR_BUBBLE = 5;	//カラーボンバー解放
	private const int UNLOCK_BOMB_BUBBLE = 10;		//ボムバブル解放
	private const int UNLOCK_SAME_COLOR_BUBBLE = 20;	//1色ナゾ解放
	private const int UNLOCK_REFLECTION = 30;	//リフレクション解放

	/// <summary>
	/// Static, so it survives scene reloads; while true, the next StartDragCamera recentres on the
	/// stage given by the star count.
	/// </summary>
	public static bool firstFlag = true;
	private Vector3 vecTemp;
	public UISprite background;				//背景
	public UISprite backButton;				//もどるボタン
	public UIDraggableCamera dragCamera;		//ドラッグカメラ
	public UIDragCamera cameraDragCollider;	//ドラックしてよい範囲のオブジェクト
	public UILabel restLifeText;			//残りライフ表示
	public UILabel timerLabel;				//回復タイマー
	public BuyButton lifePointBuyButton;	//ライフ購入ボタン
	public MessageWindow shopWindow;		//ショップ開く
	public List<UILabel> shopLifeText;		//ショップでの
	public List<UILabel> shopHammerText;
	public List<UILabel> shopContinueText;
	public List<UILabel> shopRainbowText;
	public List<UILabel> shopLifeLimitPlusText;
	
	public List<StageIcon> stageIcons;		//ステージアイコンのオリジナル
	public List<StageIcon> stageIconsAll;	//全てのステージアイコン
	public float copyOffsetY = 0.0f;		//アイコンを複製した時の間隔
	
	public GameObject nextWorldButton;		//次のワールドボタン
	public GameObject prevWorldButton;		//前のワールドボタン	
	public GameObject difficultWorldButton;	//ベリーハード

	public MessageWindow readyWindow;		//ステージ押したら開く窓

	public Heart heart;						//プレイボタンのハート
	public GameObject treasureWindow;		//宝箱ステージのみ表示される窓
	public UISprite treasureSprite;			//チェストのスプライト
	public UISprite treasureItem;			//チェスト中にはいってるアイテムのスプライト
	public UILabel treasureNum;				//チェスト中にはいってるアイテムの数
	
	private GameObject checkSprite;
	
    public GameObject animeFilter;
    
    /// <summary>
    /// Consumed once by InitNextStageMotion, which clears it before animating.
    /// </summary>
    static private bool autoNextStageOpen = false;
    
    public ParticleSystem stageParticle;
    
    public MessageWindow unlockWindow;
	
	void Awake(){
		
		
	}
	
	void Start ()
	{
		InitStageIcon();
		
		StartDragCamera();
		
		InitLife();
		
		InitNextStageMotion();
	}
	private void Update(){
		UpdateLife();
		UpdateShop();
	}
	private void StartDragCamera(){
		// Example: a star count of 37 selects stage 36.
		if(firstFlag){
			//最後にクリアしたステージ
			WorldManager.SetStageNumber(WorldManager.GetStarsCount()-1);
			firstFlag = false;
		}
		//スクリーン幅によって、ドラック出来る範囲変える
		vecTemp = cameraDragCollider.transform.localScale;
		vecTemp.x = Screen.width * 1.5f;
		// Runs after InitStageIcon, so stageIconsAll is already filled. With 10 template icons and
		// 100 copies, the height grows by copyOffsetY * 10.
		vecTemp.y += copyOffsetY * (stageIcons.Count * (stageIconsAll.Count / 100.0f));
		cameraDragCollider.transform.localScale = vecTemp;
		
		//指定した番号のステージが見える高さに合わせる
		GameObject obj = GameObject.Find(WorldManager.GetStageNumber().ToString("000"));
		if(obj == null)return;
		
		Vector3 vec = dragCamera.transform.localPosition;
		vec.y = obj.transform.localPosition.y ;
		dragCamera.transform.localPosition = vec;
			
	}
	private void SetCameraTargetIcon(string index){
		WorldManager.SetStageNumber(int.Parse( index));
	}
	private void InitLife(){
		restLifeText.text = "" + SaveData.instance.data.chancePoint + "/" + SaveData.instance.data.chanceMax;
	}
	private void UpdateLife(){
		restLifeText.text = "" + SaveData.instance.data.chancePoint + "/" + SaveData.instance.data.chanceMax;
		
		// The timer is truncated to whole seconds before formatting; for example, 125.7 becomes
		// "00:02:05".
		timerLabel.text = "" + System.TimeSpan.FromSeconds((int)SaveData.instance.data.addChanceTimer);
		
	}
	public void OpenLifePointBuyWindow(){
		lifePointBuyButton.OpenBuyWindow();
	}
	
	private void OpenShopWindow(){
		shopWindow.openFlag = true;
	}
	private void UpdateShop(){
		for (int i = 0; i < shopLifeText.Count; i++) {
			// Only the amount above 5 is shown: 7 lives gives "+2". Otherwise a single space is
			// written.
			if(SaveData.instance.data.chancePoint > 5){
				shopLifeText[i].text = "+" + (SaveData.instance.data.chancePoint - 5);
			}else{
				shopLifeText[i].text = " ";
			}
		}
		for (int i = 0; i < shopHammerText.Count; i++) {
			shopHammerText[i].text = "x" + SaveData.instance.data.hammerPoint;
		}
		for (int i = 0; i < shopContinueText.Count; i++) {
			shopContinueText[i].text = "x" + SaveData.instance.data.continuePoint;
		}
		for (int i = 0; i < shopRainbowText.Count; i++) {
			shopRainbowText[i].text = "x" + SaveData.instance.data.rainbowPoint;
		}
		for (int i = 0; i < shopLifeLimitPlusText.Count; i++) {
			shopLifeLimitPlusText[i].text = "x" + SaveData.instance.data.chanceMax;
		}
	}
	private void InitStageIcon(){
		// A negative world number means none has been chosen yet, so one is derived from stars:
		// 250 stars gives world 2.
		if(WorldManager.GetWorldNumber() < 0){
			
			WorldManager.SetWorldNumber(WorldManager.GetStarsCount() / 100);
			
			// Example: 300 stars with 300 stages gives world 3, which steps back to world 2, the
			// last full world.
			if(WorldManager.GetStarsCount() >= WorldManager.GetStageTotal() && WorldManager.GetStarsCount() % 100 == 0){
				WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);
			}
		}
		
		//最初のワールドは１番以下はなし
		if(WorldManager.GetWorldNumber() <= 0){
			WorldManager.SetWorldNumber(0);
			if(prevWorldButton.activeSelf)prevWorldButton.SetActive(false);
		}
		
		//次ボタンの非表示（前のとこのを参考に)（次の100こまである）
		if(WorldManager.GetStarsCount() < (WorldManager.GetWorldNumber() + 1) * 100 || WorldManager.GetWorldNumber() +1 >   (WorldManager.GetStageTotal() - 1) / 100) {
			if(nextWorldButton.activeSelf)nextWorldButton.SetActive(false);
		}
		
		//総数
		int stageNum = 100;
		//ステージクリアしていなければ、存在しないステージの分は作らない
		if(WorldManager.GetStageTotal() < 100 * (WorldManager.GetWorldNumber() + 1)){
			stageNum = WorldManager.GetStageTotal()% 100;
		}
		
		Debug.Log("ステージトータル"  + WorldManager.GetStageTotal());
		Debug.Log("ワールドトータル"  + WorldManager.GetStageTotal() / 100);
		Debug.Log("ワールドナンバー" + WorldManager.GetWorldNumber());
		Debug.Log("スタートータル" + WorldManager.GetStarsCount());
		Debug.Log("ワールドステージトータル" + stageNum);
		
		if(WorldManager.worldMode == WorldManager.Mode.Normal){
			Debug.Log("通常ステージ");
		}else if(WorldManager.worldMode == WorldManager.Mode.Difficult){
			Debug.Log("極みステージ");
		}
		// Integer division sets the rows: 50 stages with 10 templates gives 5 rows of copies.
		for(int i = 0;i < stageNum / stageIcons.Count; i++){
			for(int j = 0; j < stageIcons.Count; j++){
				StageIcon copyIcon = (Instantiate(stageIcons[j].gameObject) as GameObject).GetComponent<StageIcon>();
				copyIcon.transform.parent = stageIcons[j].transform.parent;
				copyIcon.transform.localScale = stageIcons[j].transform.localScale;
				// Each row is shifted up by copyOffsetY from its template's position.
				copyIcon.transform.localPosition = stageIcons[j].transform.localPosition + Vector3.up * i * copyOffsetY;
				// Names count on from the world's first stage: row 2, column 3 of world 1 gives
				// 2*10+3+1+100 = 124, "124". Starting from an empty list, a stage's position in
				// stageIconsAll is (stage-1) % 100.
				copyIcon.name = (i * stageIcons.Count + j + 1 + 100 * WorldManager.GetWorldNumber()).ToString("000");
				copyIcon.Init();
				//ステージアイコンを格納
				stageIconsAll.Add(copyIcon);
			}
		}
		// Templates are hidden only after copying, so the copies stay active.
		for(int j = 0; j < stageIcons.Count; j++){
			stageIcons[j].gameObject.SetActive(false);
		}
		
		
		if(WorldManager.worldMode == WorldManager.Mode.Normal){
			// In Normal mode, the Difficult button becomes tappable once 100 stages have star
			// entries.
			if(SaveData.instance.data.stageStars.Count >= 100)
			{
				difficultWorldButton.GetComponent<UISprite>().spriteName = "stage_icon_2";
				difficultWorldButton.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				difficultWorldButton.GetComponent<UISprite>().spriteName = "frame_6_lock2";
				difficultWorldButton.GetComponent<BoxCollider>().enabled = false;
			}
			
			background.spriteName = "bg_2";
			if(!backButton.gameObject.activeSelf)backButton.gameObject.SetActive(true);
		}else if(WorldManager.worldMode == WorldManager.Mode.Difficult){
			difficultWorldButton.GetComponent<UISprite>().spriteName = "stage_icon_1";
			difficultWorldButton.GetComponent<BoxCollider>().enabled = true;
			
			background.spriteName = "bg_3";	
			// Difficult mode hides the back button; Normal mode shows it again.
			if(backButton.gameObject.activeSelf) backButton.gameObject.SetActive(false);
		}
	}
	
	//次のワールド（全てのワールドが見れるわけではないので）
	private void SetNextWorld(){
		// Removing all three world buttons' colliders stops any further taps on them before the
		// world number changes.
		Destroy(nextWorldButton.GetComponent<BoxCollider>());
		Destroy(prevWorldButton.GetComponent<BoxCollider>());
		Destroy(difficultWorldButton.GetComponent<BoxCollider>());
		
		WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() + 1);
	}
	private void SetPrevWorld(){
		Destroy(nextWorldButton.GetComponent<BoxCollider>());
		Destroy(prevWorldButton.GetComponent<BoxCollider>());
		Destroy(difficultWorldButton.GetComponent<BoxCollider>());
		
		WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);
	}
	
	private void SetDifficultWorld(){
		Destroy(nextWorldButton.GetComponent<BoxCollider>());
		Destroy(prevWorldButton.GetComponent<BoxCollider>());
		Destroy(difficultWorldButton.GetComponent<BoxCollider>());
		
		// Toggles between the two modes; any other mode is left unchanged.
		if(WorldManager.worldMode == WorldManager.Mode.Normal){
			WorldManager.worldMode = WorldManager.Mode.Difficult;
		}else if(WorldManager.worldMode == WorldManager.Mode.Difficult){
			WorldManager.worldMode = WorldManager.Mode.Normal;
		}
		
		// Recentres the camera on the star-based stage the next time StartDragCamera runs.
		firstFlag = true;
	}
	public void OpenReadyWindow(bool clearFlag){
		// The treasure window is only used in Difficult mode.
		if(WorldManager.worldMode == WorldManager.Mode.Difficult){
			
			//宝箱の中身と蓋の状況を開いている時は読み込む
			if(!treasureWindow.activeSelf)treasureWindow.SetActive(true);
			// A cleared stage shows its sprite centred and hides the item and count. An uncleared
			// one shifts the sprite 64 units left and shows them.
			if(clearFlag){
				treasureSprite.spriteName = "frame_6_6";
				treasureSprite.transform.localPosition = Vector3.zero;
				if(treasureItem.gameObject.activeSelf)treasureItem.gameObject.SetActive(false);
				if(treasureNum.gameObject.activeSelf)treasureNum.gameObject.SetActive(false);
			}else{
				treasureSprite.spriteName = "frame_6_5";
				Vector3 pos = Vector3.zero;
				pos.x = -64;
				treasureSprite.transform.localPosition = pos;
				if(!treasureItem.gameObject.activeSelf)treasureItem.gameObject.SetActive(true);
				if(!treasureNum.gameObject.activeSelf)treasureNum.gameObject.SetActive(true);
			}

		}else{
			if(treasureWindow.activeSelf)treasureWindow.SetActive(false);
		}
		readyWindow.openFlag = true;
	}
	private void Play(){
		// At least one life is needed. The heart is given this object and the name of PlayStage.
		if(SaveData.instance.data.chancePoint > 0){
			heart.PlayAnimation(gameObject,"PlayStage");
		}else{
			StageSelectManager obj = (StageSelectManager)FindObjectOfType(typeof(StageSelectManager));
			obj.OpenLifePointBuyWindow();
		}
	}
	private void PlayStage(){
		// The life is spent only when the stage is actually loaded.
		SaveData.instance.data.chancePoint--;
		SceneManager2.instance.Load("Stage");
	}
	
	private void InitNextStageMotion(){
		if(!autoNextStageOpen) return;
		autoNextStageOpen = false;
		
		int stageNum = WorldManager.GetStageNumber();
		// Uses the list position set in InitStageIcon: stage 137 maps to index 36 of world 1's
		// icons.
		StageIcon si = stageIconsAll[(stageNum-1)%100];
		//アニメーション用
        if(!si.lockIcon.gameObject.activeSelf) si.lockIcon.gameObject.SetActive(true);
        //非表示に
        if(si.sprite.gameObject.activeSelf) si.sprite.gameObject.SetActive(false);
       	//アニメーションフィルター表示
        if(!animeFilter.activeSelf) animeFilter.SetActive(true);
		
		
		// Spins the lock twice over one second after half a second. When done, iTween sends
		// PlayStageParticle to this object. The 1.5-second shrink below outlasts the spin.
		iTween.RotateTo(si.lockIcon.gameObject,iTween.Hash("z",720,"time",1.0f,"delay",0.5f,"oncomplete","PlayStageParticle","oncompletetarget",gameObject));
		
		iTween.ScaleTo(si.lockIcon.gameObject,iTween.Hash("x",0,"y",0,"z",0 ,"time",1.5f,"delay",0.5f));
	}
	private void PlayStageParticle(){
		int stageNum = WorldManager.GetStageNumber();
		StageIcon si = stageIconsAll[(stageNum-1)%100];
		stageParticle.transform.localPosition = si.transform.localPosition;
		stageParticle.Play();
		
		if(!si.sprite.gameObject.activeSelf) si.sprite.gameObject.SetActive(true);
		
		Vector3 sc = si.sprite.transform.localScale;
		// The original scale is saved, then the sprite is grown back to it from zero with a
		// bounce.
		si.sprite.transform.localScale = Vector3.zero;
		iTween.ScaleTo(si.sprite.gameObject,iTween.Hash("x",sc.x,"y",sc.y,"z",sc.z,"time",1.5f,"oncomplete","SetNextStageReadyWindow","oncompletetarget",gameObject,"easetype",iTween.EaseType.easeOutBounce));
	}
	
	private void SetNextStageReadyWindow(){
        // The filter that was shown when the animation began is hidden once it ends.
        if(animeFilter.activeSelf) animeFilter.SetActive(false);
		
		CheckUnlock();
		OpenReadyWindow(false);
	}
	/// <summary>
	/// Call before this scene starts. The flag only takes effect in the next Start.
	/// </summary>
	static public void SetNextStageMotion(){
		autoNextStageOpen = true;
	}
	public void OpenUnlockWindow(string unlockItemSpriteName,string unlockItemName,string unlockPowerText){
		// All three named children must exist under unlockWindow, or GetComponent is called on
		// null.
		unlockWindow.transform.FindChild("UnlockItemSprite").GetComponent<UISprite>().spriteName = unlockItemSpriteName;		
		unlockWindow.transform.FindChild("UnlockItemName").GetComponent<UILabel>().text = unlockItemName;
		unlockWindow.transform.FindChild("UnlockPowerText").GetComponent<UILabel>().text = unlockPowerText;
		unlockWindow.Open();
	}
	public void CheckUnlock(){
		// Unlock messages are only checked in Normal mode.
		if(WorldManager.worldMode != WorldManager.Mode.Normal)return;
		
		int stageNum = WorldManager.GetStageNumber();
		string unlockItem = string.Empty;
		string unlockPowerText = string.Empty;
		
		switch(stageNum){
		case 101:
			// "JP" selects Japanese text; any other country gets English.
			if(Global.country == "JP"){
				unlockPowerText = "スペシャルステージ開放！";
				unlockItem = "クリア報酬のある\nスペシャルステージが開放されました！";
			}else{ 
				unlockPowerText = "Special Stage open!";
				unlockItem = "Special stage with a \n clear reward has been unlocked!";
			}
			OpenUnlockWindow("stage_icon_2",unlockPowerText,unlockItem);
			break;
		}
		// Sent after every check, whatever the stage number.
		NGUITools.Broadcast("Refresh");
	}
}
