/*
 * On click, sends every stored CallMethod in list order, then loads nextSceneName through
 * SceneManager2 when it is non-empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchMessage : MonoBehaviour {
	public string nextSceneName;

	public List<CallMethod> callMethodList;

	void OnClick(){
		for(int i = 0; i < callMethodList.Count; i++){
			callMethodList[i].Send();
		}
		if(!string.IsNullOrEmpty(nextSceneName)){
			SceneManager2.instance.Load(nextSceneName);
		}
	}
}
