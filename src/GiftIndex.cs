/*
 * One row of the gift window: tapping it applies the gift to the save data, asks the server to
 * mark it taken, and greys the row. GiftWinodw fills the public fields from the server list before
 * the row is shown.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class GiftIndex : MonoBehaviour {

	public UILabel textLabel;
	public UILabel insertTimeLabel;
	public UILabel getTimeLabel;
	public UILabel getCountLabel;
	public UISprite icon;
	public UISprite background;
	public TouchMessage getButton;

	// 整数値
	public int id;
	public int presentType;
	public int elementId;
	public int elementVolume;
	public int isPending;

	JsonOperation jsonOperation;

	// Use this for initialization
	void Start () {
		UILabel getButtonLabel = null;
		if(getButton!=null){
			getButtonLabel = getButton.GetComponentInChildren<UILabel>();
		}
		if(getButtonLabel!=null){
			getButtonLabel.text = Global.country=="JP"?"受け取る":"Get";
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	// クリック
	void OnClick(){

		GetGift();
		Hide();
	}

	// プレゼントを貰う
	void GetGift(){

		// presentType is cast to BuyButton.Category. Item gifts add elementVolume to a saved
		// counter. Any other value changes no data, but the request below is still sent.
		switch((BuyButton.Category)presentType){
		case BuyButton.Category.ContinueTicket:
			SaveData.instance.data.continuePoint += elementVolume;
			break;
		case BuyButton.Category.LifeUp:
			SaveData.instance.data.chancePoint += elementVolume;
			break;
		case BuyButton.Category.Hammer:
			SaveData.instance.data.hammerPoint += elementVolume;
			break;
		case BuyButton.Category.Rainbow:
			SaveData.instance.data.rainbowPoint += elementVolume;
			break;
		case BuyButton.Category.LifeLimitPlus:
			// Raises the limit and the current count by the same amount.
			SaveData.instance.data.chanceMax += elementVolume;
			SaveData.instance.data.chancePoint += elementVolume;
			break;
		case BuyButton.Category.StageUnlock:

			// Writes elementId into the first elementVolume entries, growing the list if needed.
			// For example, volume 3 and elementId 2 on a one-entry list gives [2,2,2].
			for(int i=0;i<elementVolume;i++){
				if(SaveData.instance.data.stageStars.Count < (i+1)){
					SaveData.instance.data.stageStars.Add (elementId);
				}else{
					SaveData.instance.data.stageStars[i] = elementId;
				}
			}

			WorldManager.worldMode = WorldManager.Mode.Normal;
			// Reloads the current scene in the matching world mode. The server request below is
			// still started after this call.
			SceneManager2.instance.Load(Application.loadedLevelName);

			break;
		case BuyButton.Category.DifficultStageUnlock:

			for(int i=0;i<elementVolume;i++){
				if(SaveData.instance.stageStarsData.difficult.Count < (i+1)){
					SaveData.instance.stageStarsData.difficult.Add (elementId);
				}else{
					SaveData.instance.stageStarsData.difficult[i] = elementId;
				}
			}

			WorldManager.worldMode = WorldManager.Mode.Difficult;
			SceneManager2.instance.Load(Application.loadedLevelName);

			break;

		}

		jsonOperation = JsonManager.Create(
			@"http://203.0.113.10:8080/animalmatchweb/rest/user/requestPresentItem",
			"device_id",Global.deviceId,
			"present_id",id.ToString()
		);

		jsonOperation.Start();
	}

	/// <summary>
	/// Greys the icon and background and removes the button. GiftWinodw also calls this on every
	/// history row.
	/// </summary>
	public void Hide(){
		icon.color = new Color(0.5f,0.5f,0.5f,1);
		background.color = new Color(0.5f,0.5f,0.5f,1);
		Destroy(getButton.gameObject);
	}

}
