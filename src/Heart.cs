/*
 * PlayAnimation scales the object to 1.5 over 0.5 seconds, then messages the target.
 */
using UnityEngine;

public class Heart : MonoBehaviour {
	public void PlayAnimation(GameObject target, string method){
		iTween.ScaleTo(gameObject, iTween.Hash("x",1.5f,"y",1.5f,"time",0.5f,"oncomplete",method,"oncompletetarget",target));
	}
}
