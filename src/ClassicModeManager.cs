/*
 * Runs the timed classic mode on top of GameManager. Each frame it resumes a paused timer on tap,
 * ends the game when time runs out, and starts a level-up once the score reaches nextScore. A
 * level-up is a chain of iTween callbacks, LevelUp then LevelUp_flow2 then LevelUp_flow3. The
 * chain pauses the game, slides the board out and back, raises the timer speed and the threshold,
 * and leaves the timer paused until the next tap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class ClassicModeManager : GameManager {

	/// <summary>
	/// Set once the score has been posted and saved, so that end-of-game work runs at most once per
	/// game.
	/// </summary>
	bool sendScoreFlag=false;

	public UILabel levelLabel;

	public GameObject ClearLogo;
	/// <summary>
	/// Holds the score increment for each level. InitLevel reads element 0, so the array must not
	/// be empty.
	/// </summary>
	public int[] levelUpScore;

	public float levelUpAddTimerSpeed;
	public float maxTimerSpeed;

	[System.NonSerialized]
	int level = 1;

	[SerializeField]
	int nextScore;

	// ********************
	// プラグインメソッド
	// ********************
	void Awake () {

		blockManager.addTimeBlockProbability = 250;
		StageData.stageNumber = -1;

	}

	// Use this for initialization
	void Start () {
	
		Init();
		InitLevel();
	}
	
	// Update is called once per frame
	void Update () {

		base.Update();

		UpdateTimer();
		UpdateBlockManager();
		UpdateLevel();


	}

	// ブロック更新
	void UpdateBlockManager(){

		// タイマーが0になっていたら終了
		if(timeGauge.restTime <= 0f && resultWindow.gameObject.activeSelf == false)
		{
			// 結果出力
			resultWindow.Open();
			//PlayItemObjectに通知
			blockManager.stopFlag=true;
			if(!sendScoreFlag){
				JsonOperation highscoreOperation = JsonManager.Create(
					@"http://203.0.113.10:8080/animalmatchweb/rest/battle/insertUserScore",
					"device_id",Global.deviceId,
					"user_value01",score.currentValue.ToString()
				);
				highscoreOperation.Start();

				List<RankingManager.RankList.Rank> LSlist=SaveData.instance.data.localScoreList;
				bool inserted=false;
				// Keeps the list highest first: the entry goes before the first lower score, so
				// ties land after equal scores. For example, with [500,300] a score of 400 inserts
				// at index 1, while a score of 300 is appended below.
				for(int i=0;i<LSlist.Count;i++){
					if(LSlist[i].point<score.currentValue){
						LSlist.Insert(i,new RankingManager.RankList.Rank());
						LSlist[i].countryCode=Global.country;
						LSlist[i].point=score.currentValue;
						LSlist[i].userName=SaveData.instance.data.userName;
						LSlist[i].insertTime=System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
						inserted=true;
						break;
					}
				}
				if(!inserted){
					LSlist.Add(new RankingManager.RankList.Rank());
					LSlist[LSlist.Count-1].countryCode=Global.country;
					LSlist[LSlist.Count-1].point=score.currentValue;
					LSlist[LSlist.Count-1].userName=SaveData.instance.data.userName;
					LSlist[LSlist.Count-1].insertTime=System.DateTime.Now.ToString();
				}
				SaveData.instance.Save();
				sendScoreFlag=true;
			}
		}
	}

	// タイマー更新
	void UpdateTimer(){

		// ポーズ状態にあって
		// PlayItemObjectの開始状態を見て
		// フラグを次の状態にする
		if(timeGauge.stop &&
		   !blockManager.stopFlag &&
		   Input.GetMouseButtonUp(0))
		{
			// This tap restarts play after a level-up, because LevelUp_flow3 leaves the timer
			// stopped and the blocks running.
			timeGauge.stop = false;
		}
	}

	// レベルの初期化
	void InitLevel(){

		nextScore = levelUpScore[0];

	}

	// レベル更新
	void UpdateLevel(){

		// nextScore rises only in LevelUp_flow2, which runs after the three-second slide-out, so
		// until then this check stays true.
		if(nextScore <= score.currentValue){
			LevelUp();
		}

	}

	// レベルアップ
	void LevelUp(){

		timeGauge.stop = true;
		blockManager.stopFlag = true;

		// シーケンス ################################################

		// 止まって背景化外Patern
		Hashtable hash0 = new Hashtable();
		hash0.Add("oncompletetarget",gameObject);
		hash0.Add("oncomplete","LevelUp_flow2");
		hash0.Add("time",3);
		hash0.Add("y",-800);
		hash0.Add("islocal",true);
		// Slides the board to local y -800 over 3 s, and on completion calls LevelUp_flow2 on this
		// object. The logo tween below has no callback.
		iTween.MoveTo(blockManager.gameObject, hash0);

		hash0 = new Hashtable();
		hash0.Add("time",1);
		hash0.Add("y",0);
		hash0.Add("islocal",true);
		iTween.MoveTo(ClearLogo, hash0);

	}

	// レベルアップからの処理
	void LevelUp_flow2(){
		
		blockManager.Init();

		level++;

		levelLabel.text = level.ToString();

		timeGauge.speed += levelUpAddTimerSpeed;
		if(timeGauge.speed > maxTimerSpeed){
			timeGauge.speed = maxTimerSpeed;
		}

		timeGauge.AddTime(timeGauge.maxTime);

		// For example, with levelUpScore {1000,2000,3000} the thresholds are 1000, 3000 and 6000.
		// Past the array they become 6000+11000=17000, then +12000=29000.
		if(level <= levelUpScore.Length){
			nextScore += levelUpScore[level-1];
		}else{
			nextScore += 10000 + (level - levelUpScore.Length) * 1000;
		}

		// シーケンス ################################################

		
		// 止まって背景化外Patern
		Hashtable hash0 = new Hashtable();
		hash0.Add("oncompletetarget",gameObject);
		hash0.Add("oncomplete","LevelUp_flow3");
		hash0.Add("time",2);
		hash0.Add("y",0);
		hash0.Add("islocal",true);
		// Returns the board to y 0 over 2 s and then runs LevelUp_flow3, while the logo leaves
		// upward to y 800.
		iTween.MoveTo(blockManager.gameObject, hash0);
		
		hash0 = new Hashtable();
		hash0.Add("time",1.5f);
		hash0.Add("y",800);
		hash0.Add("islocal",true);
		iTween.MoveTo(ClearLogo, hash0);
	}

	// レベルアップからの処理
	void LevelUp_flow3(){
		
		timeGauge.stop = true;
		blockManager.stopFlag = false;

	}


}
