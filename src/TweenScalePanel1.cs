using UnityEngine;

/// <summary>
/// Pops the headshot sprite: ScaleSprite shows it at twice its size and it eases back to its normal
/// size over duration seconds.
/// </summary>
public class TweenScalePanel1 : MonoBehaviour
{
	public static TweenScalePanel1 instance;
	public GameObject HeadShotSprite;
	const float duration = 0.5f;
	Vector3 normalScale;
	float startTime = -1;

	void Awake ()
	{
		instance = this;
		normalScale = HeadShotSprite.transform.localScale;
	}

	public void ScaleSprite ()
	{
		HeadShotSprite.SetActive (true);
		HeadShotSprite.transform.localScale = normalScale * 2;
		startTime = Time.time;
	}

	void Update ()
	{
		if (startTime < 0) {
			return;
		}
		float t = (Time.time - startTime) / duration;
		if (t >= 1) {
			HeadShotSprite.transform.localScale = normalScale;
			startTime = -1;
		} else {
			HeadShotSprite.transform.localScale = normalScale * (2 - t);
		}
	}
}
