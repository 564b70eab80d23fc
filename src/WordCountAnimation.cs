using UnityEngine;

/// <summary>
/// Counts the UILabel beside it up from 0 to endNum over duration seconds once startAnimation is
/// set, then stops there.
/// </summary>
public class WordCountAnimation : MonoBehaviour
{
	public int endNum;
	public bool startAnimation;
	const float duration = 1f;
	float elapsed;

	public void Reset ()
	{
		startAnimation = false;
		elapsed = 0;
		GetComponent<UILabel> ().text = "0";
	}

	void Update ()
	{
		if (!startAnimation) {
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed >= duration) {
			startAnimation = false;
			GetComponent<UILabel> ().text = string.Empty + endNum;
		} else {
			GetComponent<UILabel> ().text = string.Empty + (int)(endNum * elapsed / duration);
		}
	}
}
