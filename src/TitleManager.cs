/*
 * Resets StageData's stage number to -1 at start; Positive() calls MainManager's Finish.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour {
	void Start () {
				InitStageData();
	}

		void Update () {
	}

	void InitStageData()
	{
		StageData.stageNumber = -1;
	}

	void Positive()
	{
		MainManager.instance.Finish ();
	}


}
