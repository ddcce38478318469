/*
 * Pulses the object's scale between 0.9 and 1.1 times its Start scale, following sin(3 × elapsed
 * seconds).
 */
using UnityEngine;

public class BreathMove : MonoBehaviour {
	private const float speed = 3f;
	private const float range = 0.1f;

	private Vector3 defaultScale;
	private float time;

	void Start () {
		defaultScale = transform.localScale;
	}

	void Update () {
		time += Time.deltaTime;
		transform.localScale = defaultScale * (1 + range * (float)System.Math.Sin(time * speed));
	}
}
