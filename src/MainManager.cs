using UnityEngine;

public class MainManager : MonoBehaviour {
	public static MainManager instance;

	public bool debugFlag;
	public bool clearFlag;

	void Awake () {
		// Every scene starts with a Main object: only the first one is kept.
		if(instance != null){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		GetComponent<SaveData>().LoadData();
	}

	public void Finish(){
		Application.Quit();
	}
}
