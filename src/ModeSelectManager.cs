/*
 * Prepares the mode select screen: it points the stage button at the stage select scene and
 * activates the login bonus object so that its Start runs and the bonus check begins.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class ModeSelectManager : MonoBehaviour {
	public TouchMessage stageButton;
	
	public LoginBonus loginBonusWindow;
	
	// Use this for initialization
	void Start () {
		InitStageButton();
		InitLoginBonus();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void InitStageButton(){
		stageButton.nextSceneName = "StageSelect000";
	}
	
	private void InitLoginBonus(){
		if(!loginBonusWindow.gameObject.activeSelf){
			loginBonusWindow.gameObject.SetActive(true);
		}
	}
}
