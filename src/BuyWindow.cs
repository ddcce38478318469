/*
 * A shared purchase dialog shows localized texts and starts the billing flow. On success it runs
 * the queued reward callbacks and posts a purchase record to a server. A BuyButton fills the
 * public fields and calls Open, and a click calls BuyStart. BuySuccess2 or BuyFailure then stops
 * the activity indicator and closes the window. SendPurchaseData reads the productId and orderId
 * stored by BuySuccess2, so it has to run after them, as it does when a reward callback calls it.
 */
using UnityEngine;
using Cross.Android;
using ObveZa.MonoBehaviour.WWW.Json;
using System.Collections.Generic;
using Prime31;

public class BuyWindow : MonoBehaviour {
	private const string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
	private const string text2Jp = "購入しますか？";
	private const string text2En = "Do you want to buy this?";
	
	public BillingControllerCustom billingControllerCustom;
	
	public string itemId;

	public UILabel title;
	
	public string titleJp;
	
	public string titleEn;

	public UISprite itemSprite;

	public UILabel text ;
	
	public string textJp;
	
	public string textEn;

	public UILabel text2;

	public List<CallMethod> buySccessMethodList;

	public MessageWindow window;
	
	public JsonOperation purchaseOperation;
	
	// アプリ内課金の報酬メソッドで送る情報
	private string orderId;
	private string productId;

	// Use this for initialization
	void Start () {
		InitBuy();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void OnClick(){
		BuyStart();
	}
	
	private void InitBuy(){
		if(Global.country == "JP"){
			title.text = titleJp;
			text.text = textJp;
			text2.text = text2Jp;
		}
		else{
			title.text = titleEn;
			text.text = textEn;
			text2.text = text2En;
		}
	}
	
	/// <summary>
	/// Labels are rebuilt from the fields on each open because a BuyButton changes them just before
	/// calling this; any country code other than JP gets English.
	/// </summary>
	public void Open(){
		window.openFlag = true;
		if(Global.country == "JP"){
			title.text = titleJp;
			text.text = textJp;
			text2.text = text2Jp;
		}
		else{
			title.text = titleEn;
			text.text = textEn;
			text2.text = text2En;
		}
	}
	
	public void Close(){
		window.openFlag = false;
	}
	
	public void BuyStart(){
		Debug.Log("OnClickBuy");
		// エディチ場合は break
		if(Application.isEditor){
			return;
		}
		billingControllerCustom.OnClickExecuteOnCode();
	}
	
	private void BuySuccess1(){
		Debug.Log("BuySuccess1");
	}
	
	private void BuySuccess2(GooglePurchase purchase){
		Debug.Log("BuySuccess2");
		// アイテム報酬を付与するメソッドの引数として渡す
		productId = purchase.productId;
		orderId = purchase.orderId;
		for(int i = 0 ;i < buySccessMethodList.Count ; i ++){
			buySccessMethodList[i].Send();
		}
		Handheld.StopActivityIndicator();
		window.openFlag = false;
	}
	
	private void BuyFailure(){
		// 購入失敗時の処理
		Debug.Log("BuyFailure");
		Handheld.StopActivityIndicator();
		window.openFlag = false;
	}

	// 購入履歴をサーバーに送る
	public void SendPurchaseData(int itemCategory, int itemRank,int itemBefore, int itemAfter, int cashValue){
		// After the URL and the two callbacks come alternating key and value strings; the
		// operation is kept in a field and replaced on each call.
		purchaseOperation = JsonManager.Create("http://203.0.113.10:8080/animalmatchweb/rest/history/insertUserPurchase", SendPurchaseDataSuccess, SendPurchaseDataFailure,
			"device_id",Global.deviceId,
			"item_category",itemCategory.ToString(),
			"item_rank",itemRank.ToString(),
			"item_before", itemBefore.ToString(),
			"item_after",itemAfter.ToString(),
			"complete_status","1",
			"app_ver", "5",
			"pruduct_id",productId,
			"cash_value", cashValue.ToString(),
			"order_number",orderId
		);
		purchaseOperation.Start();
	}
	
	private void SendPurchaseDataSuccess(){
	}
	
	private void SendPurchaseDataFailure(){
	}
}
