using UnityEngine;

public class StageIcon : MonoBehaviour {
	public GameObject lockIcon;
	public UISprite sprite;

	private bool playFlag;

	// The name is the 1-based stage number; up to one past the last cleared stage can be played.
	public void Init(){
		playFlag = int.Parse(name) <= WorldManager.GetStarsCount() + 1;
		lockIcon.SetActive(!playFlag);
		sprite.gameObject.SetActive(playFlag);
	}

	void OnClick(){
		if(!playFlag) return;
		StageSelectManager manager = (StageSelectManager)FindObjectOfType(typeof(StageSelectManager));
		manager.SendMessage("SetCameraTargetIcon", name);
		manager.OpenReadyWindow(int.Parse(name) <= WorldManager.GetStarsCount());
	}
}
