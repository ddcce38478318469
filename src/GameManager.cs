/*
 * Shared base for mode managers; Init zeroes the score, then resets the board.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public BlockManager blockManager;
	public TimeGauge timeGauge;
	public MessageWindow resultWindow;
	public Score score;

	protected void Init(){
		score.currentValue = 0;
		blockManager.Init();
	}

	protected void Update(){
	}
}
