using UnityEngine;

// The board's blocks and matching are not part of this code.
public class BlockManager : MonoBehaviour {
	public int addTimeBlockProbability;
	public bool stopFlag;

	public void Init(){
		stopFlag = false;
	}
}
