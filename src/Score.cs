/*
 * Holds the current score value, which GameManager.Init resets to zero.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	public int currentValue;
}
