using UnityEngine;

/// <summary>
/// エフェクトを動かすスクリプト
/// </summary>
public class LineReleaseEffect : MonoBehaviour {

	// IMPACTスピード
	private const float scaleMoveSpeed = 1f;
	// フェードアウトスピード
	private const float alphaMoveSpeed = 3f;

	public UISprite sprite;
	private float scaleMoveX = 0f;
	private float scaleX = 0.01f;
	private float alpha = 1.0f;

	// Use this for initialization
	void Start () {
		transform.localScale = new Vector3(scaleX,1f,1f);
	}
	
	// Update is called once per frame
	void Update () {

		// 透過率が0の時は終了
		if(alpha <= 0){
			// Destroy takes effect after this frame, so the rest of Update still runs once more.
			Destroy(gameObject);
		}


		// Growth accelerates: the per-frame increment rises by 1 each second, while alpha reaches
		// zero after about a third of a second.
		scaleMoveX += scaleMoveSpeed * Time.deltaTime;
		scaleX += scaleMoveX;

		transform.localScale = new Vector3(scaleX,1f,1f);

		alpha -= alphaMoveSpeed * Time.deltaTime;

		sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,alpha);
	
	}
}
