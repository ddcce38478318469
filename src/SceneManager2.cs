/*
 * Keeps the first instance as a static loader; Load passes to Application.LoadLevel.
 */
using UnityEngine;

public class SceneManager2 : MonoBehaviour {
	public static SceneManager2 instance;

	void Awake () {
		if(instance == null){
			instance = this;
		}
	}

	public void Load(string sceneName){
		Application.LoadLevel(sceneName);
	}
}
