/*
 * Pauses and resumes play by setting Time.timeScale and by saving and restoring
 * Data.YouxiZhuangTai around a GAME_PAUSE state. The "Menu" button leaves the round instead: it
 * clears overlays and tagged enemies and returns to map selection.
 */
using UnityEngine;

public class UIGamePause : MonoBehaviour
{
	public GameObject PauseUIObj;
 	public static UIGamePause instance;
	
	/// <summary>
	/// Holds the state from before pausing, so resuming restores it.
	/// </summary>
	Data.GState preState;
	// Use this for initialization
	void Start ()
	{
		instance = this;
		PauseUIObj.SetActive (false);
	}
	
	/// <summary>
	/// Showing the pause screen sets timeScale to 0 and the state to GAME_PAUSE; hiding it sets
	/// timeScale back to 1 and restores the saved state.
	/// </summary>
	public void ShowPauseUI (bool bShow)
	{
		if (bShow) {
			Time.timeScale = 0;
			
			preState = Data.YouxiZhuangTai;
			Data.YouxiZhuangTai = Data.GState.GAME_PAUSE;
			
			PauseUIObj.SetActive (true);
		} else {
			Time.timeScale = 1;
		
			Data.YouxiZhuangTai = preState;
			PauseUIObj.SetActive (false);
		}
	}
	
	public void PauseUIBtnClick (string btnStr)
	{
		switch (btnStr) {
		case "Resume":
			ShowPauseUI (false);
			break;

		case "Menu":
			UIGameIn.instance.HeadShot.SetActive (false);
			UIGameIn.instance.addone.SetActive (false);
			UIGameIn.instance.MiniMap.SetActive(false);
			// Time must run again before leaving, since the map screen is shown from a paused
			// state.
			Time.timeScale = 1;
			PauseUIObj.SetActive (false);
			Data.BaoCunZiDan ();
			// Both dead and live enemies, found by tag, are destroyed so none remain in the next
			// round.
			GameObject[] deadGangsters = GameObject.FindGameObjectsWithTag ("GangstersDeath");
			
			for (int i = 0; i < deadGangsters.Length; i++)
			{
				Destroy(deadGangsters[i]);
			}
			GameObject [] gangsters = GameObject.FindGameObjectsWithTag ("Gangsters");
			
			for (int i = 0; i < gangsters.Length; i++)
			{
				Destroy(gangsters[i]);
			}
			
			Data.BaoCunZiDan ();
			// The earlier state is not restored here; ShowMapUI sets GAME_SELECTMAP itself.
			Messenger<bool>.Broadcast ("ShowPlay",false);
			UIMapSelect._instance.ShowMapUI (true);
			break;
		}
	}
}
