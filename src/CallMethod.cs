/*
 * Stores a target, a method name and an optional string; Send messages the target, passing the
 * string only when it is non-empty.
 */
using UnityEngine;

[System.Serializable]
public class CallMethod {
	public GameObject target;
	public string methodName;
	public string parameter;

	public CallMethod(GameObject target, string methodName, string parameter){
		this.target = target;
		this.methodName = methodName;
		this.parameter = parameter;
	}

	public void Send(){
		if(string.IsNullOrEmpty(parameter)){
			target.SendMessage(methodName);
		}else{
			target.SendMessage(methodName, parameter);
		}
	}
}
