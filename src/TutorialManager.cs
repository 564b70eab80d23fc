using System;
using UnityEngine;

/// <summary>
/// The tutorial panel. TutorialIndex is the tutorial's step, saved under "TUTORIAL"; the HUD's
/// buttons move most steps on, and during a level round this moves on the others 5 seconds after
/// they begin. From step 16 on the tutorial is over and the panel hides itself.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public static int TutorialIndex = 0;
	static int[] TimedSteps = { 5, 6, 11, 12, 14, 15 };
	const float StepTime = 5f;
	int step = -1;
	float stepStart;

	void Awake ()
	{
		TutorialIndex = PlayerPrefs.GetInt ("TUTORIAL", 0);
	}

	void Update ()
	{
		if (TutorialIndex >= 16) {
			gameObject.SetActive (false);
			return;
		}
		if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY || Data.MoShi != Data.Mode.Level || Array.IndexOf (TimedSteps, TutorialIndex) < 0) {
			step = -1;
			return;
		}
		if (step != TutorialIndex) {
			step = TutorialIndex;
			stepStart = Time.time;
		} else if (Time.time - stepStart >= StepTime) {
			TutorialIndex++;
			PlayerPrefs.SetInt ("TUTORIAL", TutorialIndex);
		}
	}
}
