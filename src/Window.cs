using UnityEngine;

public class Window : MonoBehaviour {
	// true shows the window's object, false hides it
	public bool openFlag{
		get{ return gameObject.activeSelf; }
		set{ gameObject.SetActive(value); }
	}

	public void Open(){
		openFlag = true;
	}

	public void Init(){
		openFlag = false;
	}
}
