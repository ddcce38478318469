/*
 * Holds the player's saved progress as one shared instance and keeps it in storage. LoadData has
 * to be called to set instance. The first call in the process also fills Global and reads saved
 * data, and the static initFlag makes later calls skip that. Update refills lives over time, the
 * data is written on pause and quit, and small dialog counters are kept directly in PlayerPrefs
 * under indexed keys.
 */
using UnityEngine;

using System;

using ObveZa.Basic.Data;

using ObveZa.MonoBehaviour.WWW.Json;

using System.Collections.Generic;

public class SaveData : MonoBehaviour
{
	//ランキング・ボーナス直接操作
	[System.Serializable]
	public class Data{
		public int user_id;
		public string deviceId;
		public double playTime;
		public int loginTotal;
		public string userName = "Player";
		public List<int> stageStars = new List<int>();
		public float addChanceTimer;
		public long logoutTime;
		public int endressScore;
		public int continueLoginTotal;
		public int totalLoginDay;
		public List<RankingManager.RankList.Rank> localScoreList = new List<RankingManager.RankList.Rank>();
		/// <summary>
		/// These defaults apply when no save is found or loading is skipped.
		/// </summary>
		public int chancePoint = 5;
		public int continuePoint = 1;
		public bool notificationFlag;
		public List<int> dialogOkIdList = new List<int>();
		public int hammerPoint = 1;
		public int rainbowPoint = 1;
		public bool muteFlag = true;
		public int chanceMax = 5;
	}
	
	/// <summary>
	/// GetDialogNoIdList becomes true once a dialog's No count reaches this value.
	/// </summary>
	public const int NoSumMax = 5;
	
	[System.Serializable]
	public class StageStarsData{
		public List<int> difficult = new List<int>();
		public List<int> eventStage1 = new List<int>();
		public List<int> eventStage2 = new List<int>();
		public List<int> eventStage3 = new List<int>();
		public List<int> eventStage4 = new List<int>();
		public List<int> eventStage5 = new List<int>();
	}

	[SerializeField]
	private MainManager mainManager;
	
	public static SaveData instance ;
	
	static bool initFlag = true;

	public static readonly string dialoginsentiveParam = "dialog_insenttiveparam";
	public static readonly string dialogOkIdListKey = "dialog_ok_id_list_Key";
	public static readonly string dialogNoIdListKey = "dialog_no_id_list_Key";

	public Data data;
	public StageStarsData stageStarsData;
	public float addChanceTime = 1800;

	//データをsaveDataから呼び出す
	public void LoadData()
	{
		AwakeInstance();
		//データ読み込み
		if(initFlag){
			InitGlobal();
			InitData();
			initFlag = false;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
	// Update is called once per frame
	void Update ()
	{
		// Lives come back one by one every addChanceTime seconds; at full the timer rests at 0.
		if(data.chancePoint < data.chanceMax){
			// A zero timer means no countdown is running. With 3 of 5 lives it is set to
			// addChanceTime, 1800 seconds. When it runs out a life is added, and the next frame
			// starts a new countdown.
			if(data.addChanceTimer <= 0){
				data.addChanceTimer = addChanceTime;
			}else if((data.addChanceTimer -= Time.deltaTime) <= 0){
				data.chancePoint++;
				data.addChanceTimer = 0;
			}
		}else{
			data.addChanceTimer = 0;
		}
	}
	
	private void OnApplicationPause(bool pause){
		if(pause ){
			Save();
		}
	}
	
	private void OnApplicationQuit(){
		Save();
	}
	//インスタンス化
	void AwakeInstance(){
		if(instance == null){
			instance = this;
		}
		else{
			// A second component destroys only itself, not its GameObject.
			Destroy(this);
		}
	}
	
	//初期化
	void InitData()
	{
		Load();
		// This makes a save with a smaller or zero cap still allow five lives.
		if(data.chanceMax < 5) data.chanceMax = 5;
	}

	void Load()
	{
		// With either flag set nothing is read, and the default data stays in use.
		if(mainManager.debugFlag ||mainManager.clearFlag)return;
		Data _tempData = Serialize.Load<Data>(Serialize.Key.SaveData_DragonJewels.ToString());
		if (_tempData !=null){
			instance.data = _tempData;
			// InitGlobal ran earlier and set the current device id; a loaded save replaces it with
			// the stored one.
			Global.deviceId = instance.data.deviceId;
		}

		StageStarsData _tempStageStarsData = null;

		// Only the stage stars load is guarded: an exception is logged and the defaults are kept.
		try {
			_tempStageStarsData = Serialize.Load<StageStarsData>(Serialize.Key.StageStarsData.ToString());
		} catch (Exception e) {
			Debug.Log(e.ToString());
		}
		
		if (_tempStageStarsData !=null){
			instance.stageStarsData = _tempStageStarsData;
		}
	}
	
	public void Save()
	{
		Save(true);
	}
	/// <summary>
	/// Passing false writes both blocks without committing, which lets a caller batch writes and
	/// call Commit later. clearFlag does not block saving.
	/// </summary>
	public void Save(bool commitFlag)
	{
		if(mainManager.debugFlag)return;
		Serialize.Save<Data>(Serialize.Key.SaveData_DragonJewels.ToString(), instance.data);
		Serialize.Save<StageStarsData>(Serialize.Key.StageStarsData.ToString(), instance.stageStarsData);
		if(commitFlag ) Serialize.Commit();
	}

	public void Commit()
	{
		Serialize.Commit();
	}
	
	// デバイスIDと地域をGlobal変数に
	private void InitGlobal(){
		// どのスクリプトからもglobalを呼び出せるように。
		Global.mono = this;
		Global.deviceId = instance.data.deviceId = SystemInfo.deviceUniqueIdentifier;

		Global.country = Cross.Android.UserData.CountryCode;
		Debug.Log("deviceId = "+Global.deviceId);
		Debug.Log("country = "+Global.country);
	}

	public int incentiveParam{

		set{
			// 指定した Key の値を 保存する
			PlayerPrefs.SetInt(dialoginsentiveParam , value);
		}
		get{ 
			// 指定した Keyの値が存在しない場合は 0 する
			return PlayerPrefs.GetInt(dialoginsentiveParam , 0);
		}
	}

	public void SaveDialogOkIdList(int index, bool flag){
		// Keys append the index to the base key, so index 3 uses dialog_ok_id_list_Key3.
		if(PlayerPrefs.HasKey(dialogOkIdListKey + index) == false){
			PlayerPrefs.SetInt(dialogOkIdListKey + index , 0);
		}
		PlayerPrefs.SetInt(dialogOkIdListKey + index , flag ? 1 : 0);
	}

	public bool GetDialogOkIdList(int index){
		// A missing key is first stored as 0, so reading also creates the entry and returns false.
		if(PlayerPrefs.HasKey(dialogOkIdListKey + index) == false){
			PlayerPrefs.SetInt(dialogOkIdListKey + index , 0);
		}
		return PlayerPrefs.GetInt(dialogOkIdListKey + index ) >= 1 ? true : false;
	}

	public void SaveDialogNoIdList(int index){
		// Each call adds one to the stored count, so the fifth call makes GetDialogNoIdList true.
		PlayerPrefs.SetInt(dialogNoIdListKey + index , GetDialogNo(index) + 1 );
	}
	
	public bool GetDialogNoIdList(int index){
		return PlayerPrefs.GetInt(dialogNoIdListKey + index ,0) >= NoSumMax ? true : false;
	}
	
	public int GetDialogNo(int index){
		return PlayerPrefs.GetInt(dialogNoIdListKey + index ,0);
	}
}
