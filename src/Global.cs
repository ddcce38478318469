/*
 * Static slots shared across scenes: country, device id and a MonoBehaviour.
 */
using UnityEngine;

public static class Global {
	public static string country;
	public static string deviceId;
	public static MonoBehaviour mono;
}
