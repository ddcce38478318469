/*
 * Feeds one shop item's settings into a shared BuyWindow and grants the matching reward once a
 * purchase succeeds. A click calls OpenBuyWindow. It copies the product id, texts and sprite into
 * the window and queues one callback that pairs this object with buySuccessMethodName. BuyWindow
 * later sends that callback, and each BuySuccess method adds to SaveData, saves, and reports the
 * before and after counts through the window.
 */
using UnityEngine;
using Cross.Android;

public class BuyButton : MonoBehaviour {
	public BuyWindow buyWindow;
	
	public BillingProductId billingProductId;

	public string buySuccessMethodName;
	
	public string itemId;

	public string titleJp;
	
	public string titleEn;

	public string itemSpriteName;

	public string textJp;
	
	public string textEn;
	
	public bool onClickFlag = true;
	
	/// <summary>
	/// Values are sent as item_category integers, so the explicit numbers, gaps included, must stay
	/// as they are.
	/// </summary>
	public enum Category{
		AdFree = 0,
		Coin = 1,
		Cash = 2,
		ContinueTicket = 3,
		GachaTicket = 4,
		LifeUp = 5,
		Hammer = 11,
		Rainbow = 12,
		LifeLimitPlus = 13,
		StageUnlock = 31,
		DifficultStageUnlock = 32,
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void OnClick(){
		if(onClickFlag) OpenBuyWindow();
	}
	
	public void OpenBuyWindow(){
		buyWindow.billingControllerCustom.BillingProductId = billingProductId;
		// Clearing first leaves exactly one callback, so a window shared by several buttons grants
		// only the item opened last.
		buyWindow.buySccessMethodList.Clear();
		buyWindow.buySccessMethodList.Add(new CallMethod(gameObject,buySuccessMethodName,string.Empty));
		buyWindow.itemId = itemId;
		buyWindow.titleJp = titleJp;
		buyWindow.titleEn = titleEn;
		buyWindow.itemSprite.spriteName = itemSpriteName;
		buyWindow.textJp = textJp;
		buyWindow.textEn = textEn;
		buyWindow.Open();
	}
	
	/// <summary>
	/// Before is recomputed from the new total: chancePoint 2 becomes 7 and is reported as 2, then
	/// 7. The last argument goes out as cash_value.
	/// </summary>
	private void BuySuccessLifePoint(){
		SaveData.instance.data.chancePoint += 5;
		SaveData.instance.Save();
		buyWindow.SendPurchaseData(
			(int)Category.LifeUp,
			5,
			SaveData.instance.data.chancePoint - 5,
			SaveData.instance.data.chancePoint,
			99
		);
	}
	
	private void BuySccessContinueTicket(){
		SaveData.instance.data.continuePoint ++;
		SaveData.instance.Save();
		buyWindow.SendPurchaseData(
			(int)Category.ContinueTicket,
			1,
			SaveData.instance.data.continuePoint - 1,
			SaveData.instance.data.continuePoint,
			99
		);
	}
	
	private void BuySuccessHammer(){
		SaveData.instance.data.hammerPoint +=3;
		SaveData.instance.Save();
		buyWindow.SendPurchaseData(
			(int)Category.Hammer,
			3,
			SaveData.instance.data.hammerPoint - 3,
			SaveData.instance.data.hammerPoint,
			150
		);
	}
	
	private void BuySuccessRainbow(){
		SaveData.instance.data.rainbowPoint +=3;
		SaveData.instance.Save();
		buyWindow.SendPurchaseData(
			(int)Category.Rainbow,
			3,
			SaveData.instance.data.rainbowPoint - 3,
			SaveData.instance.data.rainbowPoint,
			150
		);
	}
	
	/// <summary>
	/// Both the cap and the current lives rise by 3, but only the cap's before and after values are
	/// reported.
	/// </summary>
	private void BuySuccessAddLifeLimit(){
		SaveData.instance.data.chanceMax +=3;
		SaveData.instance.data.chancePoint +=3;
		SaveData.instance.Save();
		buyWindow.SendPurchaseData(
			(int)Category.LifeLimitPlus,
			3,
			SaveData.instance.data.chanceMax - 3,
			SaveData.instance.data.chanceMax,
			1000
		);
	}
}
