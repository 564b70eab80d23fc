/*
 * Destroys its game object once more than duration seconds have passed since Start.
 */
using UnityEngine;

public class EffectDuration : MonoBehaviour
{
	private float startTime;
	public float duration;

	void Start ()
	{
		this.startTime = Time.time;
	}

	void Update() {
		if (Time.time - startTime > duration) {
			Destroy (this.gameObject);
		}
	}
}
