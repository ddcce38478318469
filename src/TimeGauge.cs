/*
 * Runs a countdown from maxTime at speed units per second. The countdown can be paused with stop
 * and topped up through AddTime, which also shows a fading "+N" label. Each frame, a bar is eased
 * toward the remaining fraction and a whole percentage is shown.
 */
using UnityEngine;

public class TimeGauge : MonoBehaviour {
	[HideInInspector]
	public float restTime;
	public float maxTime = 100;
	public float speed = 0.01f;
	public float labelFadeSpeed = 0.5f;
	public bool stop;
	public GameObject timeLogoPrefab;
	public GameObject timeGaugePrefab;
	private Vector3 timeGaugeDefScl;
	public GameObject bgPrefab;
	public UILabel addTimeLabel;
	public UILabel restTimeLabel;
	private float addTimeLabelAlpha;
	private float addTime;
	private Vector3 gaugeScl;

	void Awake(){
		timeGaugeDefScl = timeGaugePrefab.transform.localScale;
	}
	void OnEnable(){
		restTime = maxTime;
	}
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// After draining, restTime is clamped to 0..maxTime, which also caps any excess from
		// AddTime.
		if(!stop)restTime -= speed * Time.smoothDeltaTime;
		
		if(restTime < 0)restTime = 0;
		if(restTime > maxTime)restTime = maxTime;
		
		if(addTimeLabelAlpha > 0){
			addTimeLabelAlpha -= labelFadeSpeed * Time.deltaTime;
			addTimeLabel.color = new Color(1,1,1,addTimeLabelAlpha);
		}else{
			addTimeLabelAlpha = 0;
			addTimeLabel.text = string.Empty;
			addTime = 0;
		}
		
		gaugeScl = timeGaugePrefab.transform.localScale;
		// Adding 0.01 leaves a sliver of bar when no time remains.
		float targetGaugeX = timeGaugeDefScl.x * (restTime + 0.01f)/ maxTime;
		// One easing step runs per 1/60 second elapsed: at 30 fps there are two steps, each
		// closing 10% of the gap.
		for (int i = 0; i < Time.smoothDeltaTime * 60; ++i) {
			gaugeScl.x += (targetGaugeX - gaugeScl.x ) * 0.1f;
		}
		
		timeGaugePrefab.transform.localScale = gaugeScl;
		
		restTimeLabel.text = string.Empty + (int)(100 * restTime / maxTime) + "%";
	}
	
	public void AddTime(float time){
		// Amounts below 1 are ignored. The label's alpha resets to 1, and Update applies the fade
		// from the next frame.
		if(time >= 1){
			addTime = time;
			restTime += time;
			if(addTimeLabel != null){
				addTimeLabel.text = "+" + ((int)addTime).ToString();
				addTimeLabel.color = new Color(1,1,1,addTimeLabelAlpha);
			}
			addTimeLabelAlpha = 1;
		}
	}
}
