/*
 * Shows gifts as a scrolling list of rows. GetList and GetHistory clear the rows, scroll the panel
 * back to its start and request pending or received gifts. Their success callbacks clone rows from
 * the template, then fit the clip range and the drag collider to the row count. Only the latest
 * request's callback acts, so a late reply to an earlier request is ignored. A pending gift also
 * shows the new label.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class GiftWinodw : MonoBehaviour {

	/// <summary>
	/// Spacing between rows in local units. It also sizes the clip range and the drag collider.
	/// </summary>
	const float indexHeight = 105;

	/// <summary>
	/// Captured in Start so each reload can reset the scroll to its starting point.
	/// </summary>
	Vector3 draggablePanelDefaultPosition;
	Vector4 draggablePanelDefaultClipRange;

	public UIPanel draggablePanel;
	public UIDragPanelContents dragCollider;
	public UILabel giftTabLabel;
	public UILabel recordTabLabel;
	public GiftIndex indexOriginal;

	JsonOperation jsonOperation;

	List<GiftIndex> indexList = new List<GiftIndex>();

	public UILabel newLabel;

	// Use this for initialization
	void Start () {
		giftTabLabel.text = Global.country =="JP"?"プレゼント":"GIFT";
		recordTabLabel.text = Global.country =="JP"?"りれき":"RECORD";

		// The template is only a clone source and stays hidden.
		if(indexOriginal.gameObject.activeSelf){
			indexOriginal.gameObject.SetActive(false);
		}

		draggablePanelDefaultPosition = draggablePanel.transform.localPosition;
		draggablePanelDefaultClipRange = draggablePanel.clipRange;

		GetList();

	}
	
	// Update is called once per frame
	void Update () {

	}

	void LateUpdate(){
		NGUITools.Broadcast("Refresh");

	}

	// 未開封プレゼント取得
	void GetList(){

		for(int i=0;i<indexList.Count;i++){
			Destroy(indexList[i].gameObject);
		}
		indexList.Clear();

		if(draggablePanel.GetComponent<SpringPanel>() != null)
		{
			// Disabling SpringPanel stops a running scroll animation from moving the panel after
			// the reset below.
			draggablePanel.GetComponent<SpringPanel>().enabled = false;
		}
		draggablePanel.transform.localPosition = draggablePanelDefaultPosition;
		draggablePanel.clipRange = draggablePanelDefaultClipRange;


		JsonOperation operation = null;
		// operation is captured by the delegate and compared with the field. If GetList or
		// GetHistory runs again before this reply arrives, the older callback does nothing.
		operation = jsonOperation = JsonManager.Create(
			@"http://203.0.113.10:8080/animalmatchweb/rest/user/requestPresentList",
			delegate(){ if(operation == jsonOperation) GetListSuccess(); },
			"device_id",Global.deviceId
		);

		jsonOperation.Start();
	}

	void GetListSuccess(){

		Data data = jsonOperation.GetJson<Data>();

		CreateIndex(data);

		for(int i=0;i<indexList.Count;i++){
			// Pending gifts have not been received, so the received-time column is blanked.
			indexList[i].getTimeLabel.text = string.Empty;
		}

		UpdatePanelClipRange();
		UpdateDragCollider();

		// The new label is shown only while at least one pending gift exists.
		bool flag = indexList.Count > 0;
		if(newLabel.gameObject.activeSelf != flag){
			newLabel.gameObject.SetActive(flag);
		}

	}

	// 受取済みプレゼント取得
	void GetHistory(){

		for(int i=0;i<indexList.Count;i++){
			Destroy(indexList[i].gameObject);
		}
		indexList.Clear();

		if(draggablePanel.GetComponent<SpringPanel>() != null)
		{
			draggablePanel.GetComponent<SpringPanel>().enabled = false;
		}
		draggablePanel.transform.localPosition = draggablePanelDefaultPosition;
		draggablePanel.clipRange = draggablePanelDefaultClipRange;

		JsonOperation operation = null;
		operation = jsonOperation = JsonManager.Create(
			@"http://203.0.113.10:8080/animalmatchweb/rest/user/requestPresentHistory",
			delegate(){ if(operation == jsonOperation) GetHistorySuccess(); },
			"device_id",Global.deviceId
		);
		
		jsonOperation.Start();
	}
	
	void GetHistorySuccess(){
		
		Data data = jsonOperation.GetJson<Data>();

		CreateIndex(data);
		
		for(int i=0;i<indexList.Count;i++){
			// Received gifts are greyed and lose their button, and their sent-date column is
			// blanked.
			indexList[i].Hide();
			indexList[i].insertTimeLabel.text = string.Empty;
		}
		
		UpdatePanelClipRange();
		UpdateDragCollider();
		
	}

	// インデックスの作成
	void CreateIndex(Data data){

		for(int i=0;i<data.present_list.Length;i++)
		{
			// indexを生成
			GiftIndex index = Instantiate(indexOriginal) as GiftIndex;
			index.transform.parent = indexOriginal.transform.parent;
			index.transform.localScale = indexOriginal.transform.localScale;
			// The list is cleared before this runs, so row n sits 105·n units below the template.
			index.transform.localPosition 
				= indexOriginal.transform.localPosition + Vector3.down * indexHeight * indexList.Count;
			index.gameObject.SetActive(true);

			index.textLabel.text = data.present_list[i].userMessage;
			index.insertTimeLabel.text = data.present_list[i].insertDatetime;
			index.getTimeLabel.text = data.present_list[i].presentGetTime;

			index.id = data.present_list[i].id;
			index.presentType = data.present_list[i].presentType;
			index.elementId = data.present_list[i].elementId;
			index.elementVolume = data.present_list[i].elementVolume;

			index.getCountLabel.text = index.elementVolume.ToString();

			switch((BuyButton.Category)index.presentType){
			case BuyButton.Category.ContinueTicket:
				index.icon.spriteName = "continue";
				break;
			case BuyButton.Category.LifeUp:
				index.icon.spriteName = "life";
				break;
			case BuyButton.Category.Hammer:
				index.icon.spriteName = "sword";
				break;
			case BuyButton.Category.Rainbow:
				index.icon.spriteName = "block_19_1";
				break;
			case BuyButton.Category.LifeLimitPlus:
				index.icon.spriteName = "add_life";
				break;
			case BuyButton.Category.StageUnlock:
				index.icon.spriteName = "frame_6_1";
				break;
			case BuyButton.Category.DifficultStageUnlock:
				index.icon.spriteName = "frame_6_6";
				break;
			// Unknown types get a notice and lose their button, so they cannot be claimed.
			default:
				index.textLabel.text = Global.country == "JP"?"バージョン未対応":"Version not supported";
				Destroy(index.getButton.gameObject);
				break;

			}

			indexList.Add(index);
		}

	}

	void UpdatePanelClipRange(){

		// With five or more rows, the default clip set in GetList stays. With fewer rows the clip
		// fits them: 2 rows give centre y -90 and height 240, and 0 rows give 15 and 30.
		if(indexList.Count < 5)
		{
			draggablePanel.clipRange = new Vector4(
				draggablePanel.clipRange.x,
				indexHeight * indexList.Count * - 0.5f + 15,
				draggablePanel.clipRange.z,
				indexHeight * indexList.Count + 30
				);
		}
	}

	void UpdateDragCollider(){

		// The collider height follows the row count, e.g. 3 rows give 315.
		dragCollider.transform.localScale 
			= new Vector3(
				dragCollider.transform.localScale.x, 
				indexHeight * indexList.Count, 
				dragCollider.transform.localScale.z
				);
	}

	// プレゼントウィンドウを開くボタン
	void ClickOpenButton(){
		if(newLabel.gameObject.activeSelf){
			newLabel.gameObject.SetActive(false);
		}
		GetList();
	}

	/// <summary>
	/// Response shape read by GetJson. present_list has one entry per row that CreateIndex builds.
	/// </summary>
	[System.Serializable]
	public class Data{

		private int page_max;
		public Present[] present_list;

		[System.Serializable]
		public class Present{
			public int id;
			public int userId;
			public int senderId;
			public int presentType;
			public int elementId;
			public int elementVolume;
			public int isPending;
			public string insertDatetime;
			public string presentGetTime;
			public string userMessage;
		}
	}



}
