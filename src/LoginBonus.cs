/*
 * Asks a server whether today's login bonus is available and, if it is, grants the bonus and shows
 * a grid of daily rewards. Start hides the window and sends the check. The success callback reads
 * bonus_flg, and when it is 1 it builds the grid, which also updates the login streak and total in
 * SaveData and grants the day's item. Open then fades in the logo, and Update raises its alpha
 * each frame. At 1, ResultFadeFinish opens the inner window and shows the particle if the day's
 * cell holds an item.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;
using System.Collections.Generic;

public class LoginBonus : MonoBehaviour {
	private const string totalText1Jp = "通算ログイン";
	private const string totalText2Jp = "日目";
	private const string totalText1En = "Day ";
	private const string totalText2En = " total login.";
	private const string continueText1Jp = "連続ログイン";
	private const string continueText2Jp = "日目";
	private const string continueText1En = "Day ";
	private const string continueText2En = " consecutive login.";
	
	public UISprite loginBonusLogo;
	public bool loginBonusLogoFade;
	public Window window;
	public GameObject Filter;
	public UILabel totalLabel;
	public UILabel continueLabel;
	
	private LoginBonusFlag loginBonusFlag;
	private JsonOperation loginBonusOperation;
	private int bonusFlag;
	private int continueFlag; 
	
	private GameObject particle;	
	
	private List<GameObject> bonusList = new List<GameObject>();
	public GameObject bonusBase;
	public Vector3 offsetPos;
	public int bonusTotalY;
	public int ContinuDay;
	private Vector3 pos;
	public List<Items> items;
	public List<Vector2> spriteScls;
	private bool particleFlag;
	/// <summary>
	/// This list is indexed by (int)Items, so its order must follow the enum: None maps to an empty
	/// name, Heart to life, and Continue to continue.
	/// </summary>
	private List<string> spriteItemNames = new List<string>() {
		string.Empty,
		"life",
		"continue"
	};
	
	[System.Serializable]
	public class LoginBonusFlag{
		public int bonus_flg; //0:選択不可 1:選択可
		public int is_renzoku;   //0:連続ログイン失敗 1:連続ログイン成功
		public bool eof;
	};
	
	public enum Items{
		None,
		Heart,
		Continue,
	};
	
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		InitOpenAnimation();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateOpenAnimation();
	}
	
	// ご褒美表示の初期化
	public void InitOpenAnimation(){
		if(gameObject.activeSelf){
			gameObject.SetActive(false);
			Filter.SetActive(false);
		}
		loginBonusLogo.alpha = 0;
		loginBonusLogoFade = false;
		// jsonパース
		window.Init();
		loginBonusOperation = JsonManager.Create("http://203.0.113.10:8080/animalmatchweb/rest/user/checkUtil", LoginBonusFlagSuccess, LoginBonusFlagFailure,
			"device_id",Global.deviceId,
			"country_code",Global.country.ToLower()
		);
		loginBonusOperation.Start();
	}
	
	private void UpdateOpenAnimation(){
		// 画面開閉アニメーション
		if(loginBonusLogoFade){
			// Alpha grows by elapsed seconds, so the fade from 0 to 1 takes about one second.
			loginBonusLogo.alpha += Time.deltaTime ;
			if(loginBonusLogo.color.a >= 1f){
				loginBonusLogoFade = false;
				ResultFadeFinish();
			}
		}
	}
	
	private void LoginBonusFlagSuccess(){
		loginBonusFlag = loginBonusOperation.GetJson<LoginBonusFlag>();
		bonusFlag = loginBonusFlag.bonus_flg;
		continueFlag = loginBonusFlag.is_renzoku;
		if(bonusFlag == 1){
			InitLoginBonus();
			Open ();
		}
	}
	
	private void LoginBonusFlagFailure(){
	}

	// ご褒美ウィンドウ
	public void Open(){
		// A second call is ignored while a fade is running.
		if(loginBonusLogoFade == true) return;
		loginBonusLogoFade = true;
		if(!gameObject.activeSelf) gameObject.SetActive(true);
		if(!Filter.activeSelf) Filter.SetActive(true);
	}
	
	private void ResultFadeFinish(){
		window.Open();
		// particle is looked up in InitLoginBonus, which the success path runs before Open.
		if(particle.activeSelf == false && particleFlag == true){
			particle.SetActive(true);
		}
	}
	
	// ログインボーナスの初期化
	public void InitLoginBonus(){
		int _bonusNo = 0;
		GameObject _iconGameObject;
		GameObject _bonusFilter;
		GameObject _frame;
		GameObject _check;
		// This is integer division: 7 items in 1 row give 7 columns, while 7 items in 2 rows give
		// 3 columns, so the grid has 6 cells.
		int _horizontalTotal = items.Count / bonusTotalY;
		particleFlag = false;
		// A consecutive login extends the saved streak; otherwise the streak restarts at 1, which
		// also becomes the day shown.
		if(continueFlag == 1){
			SaveData.instance.data.continueLoginTotal ++;
			ContinuDay = SaveData.instance.data.continueLoginTotal;
		}
		else{
			SaveData.instance.data.continueLoginTotal = 1;
			ContinuDay = 1;
		}
		SaveData.instance.data.totalLoginDay ++;
		if(Global.country == "JP"){
			continueLabel.text = continueText1Jp + SaveData.instance.data.continueLoginTotal.ToString() + continueText2Jp;
			totalLabel.text = totalText1Jp + SaveData.instance.data.totalLoginDay.ToString() + totalText2Jp;
		}
		else {
			continueLabel.text = continueText1En + SaveData.instance.data.continueLoginTotal.ToString() + continueText2En;
			totalLabel.text = totalText1En + SaveData.instance.data.totalLoginDay.ToString() + totalText2En;
		}
		
		particle = transform.FindChild("Window").FindChild("BonusParticle").gameObject;
		for(int m = 0; m < bonusTotalY; m++){
			for(int l = 0 ; l < _horizontalTotal ; l++){
				bonusList.Add(
					Instantiate(bonusBase) as GameObject
				);
				// Rows are the outer loop and columns the inner one, so this index matches the
				// order of the Add above when bonusList starts empty.
				_bonusNo = l + m * _horizontalTotal;
				pos = Vector3.zero;
				// Cells are centered on bonusBase: with 7 columns, l runs from 0 to 6 and
				// multiplies offsetPos.x by -3 through 3. Rows use the negated offset, so a
				// positive offsetPos.y places later rows lower.
				pos.x = (float)(offsetPos.x * (l - System.Math.Floor(_horizontalTotal/2f))) + bonusBase.transform.localPosition.x;
				pos.y = (float)(offsetPos.y *-(m - System.Math.Floor(bonusTotalY/2f))) + bonusBase.transform.localPosition.y;
				pos.z =  offsetPos.z;
				bonusList[_bonusNo].transform.parent = bonusBase.transform.parent;
				bonusList[_bonusNo].transform.localScale = bonusBase.transform.localScale;
				bonusList[_bonusNo].transform.localRotation = bonusBase.transform.localRotation;
				bonusList[_bonusNo].transform.localPosition = pos;
				bonusList[_bonusNo].name = "bonus_" + l + "_" + m;
				_iconGameObject = bonusList[_bonusNo].transform.FindChild("BonusIcon").gameObject;
				// Today's cell is (ContinuDay - 1) % items.Count, so the grid wraps: with 7 items,
				// day 9 highlights cell 1. Later cells lose their filter, check and breathing
				// motion.
				if(_bonusNo > (ContinuDay - 1) % items.Count){
					//非表示部分
					_bonusFilter = bonusList[_bonusNo].transform.FindChild("BonusFilter").gameObject;
					_check = bonusList[_bonusNo].transform.FindChild("BonusCheck").gameObject;
					if(_bonusFilter.activeSelf == true) _bonusFilter.SetActive(false);
					if(_check.activeSelf == true) _check.SetActive(false);
					Destroy(_iconGameObject.GetComponent<BreathMove>());
				}
				else if(_bonusNo == (ContinuDay - 1) % items.Count){
					_bonusFilter = bonusList[_bonusNo].transform.FindChild("BonusFilter").gameObject;
					_check = bonusList[_bonusNo].transform.FindChild("BonusCheck").gameObject;
					if(_bonusFilter.activeSelf == true) _bonusFilter.SetActive(false);
					if(_check.activeSelf == true) _check.SetActive(false);
					_frame = bonusList[_bonusNo].transform.FindChild("BonusFrame").gameObject;
					_frame.GetComponent<UISprite>().spriteName = "login_bonus_frame_2";
					pos = bonusList[_bonusNo].transform.localPosition;
					pos.z = -100;
					particle.transform.localPosition = pos;
					presentBonus(items[_bonusNo]);
					if(items[_bonusNo] != Items.None) particleFlag = true;
				}
				else{
					Destroy(_iconGameObject.GetComponent<BreathMove>());
				}
				
				if(_bonusNo < items.Count){
					if(items[_bonusNo] == Items.None){
						if(_iconGameObject.activeSelf == true) _iconGameObject.SetActive(false);
					}
					else{
						if(_iconGameObject.activeSelf == false) _iconGameObject.SetActive(true);
						_iconGameObject.GetComponent<UISprite>().spriteName = spriteItemNames[(int)items[_bonusNo]];
					}
				}
			}
		}
		// bonusBase serves only as the template and is hidden after the copies are placed.
		if(bonusBase.activeSelf == true) bonusBase.SetActive(false);
	}
	
	private void close(){
		if(gameObject.activeSelf) gameObject.SetActive(false);
		if(Filter.activeSelf) Filter.SetActive(false);
	}
	
	private void presentBonus(Items item){
		// Only Continue and Heart add a point; None grants nothing, and nothing is saved here.
		switch(item){
			case Items.Continue:
				SaveData.instance.data.continuePoint ++;
				break;
			case Items.Heart:
				SaveData.instance.data.chancePoint ++;
				break;
		}
	}
}
