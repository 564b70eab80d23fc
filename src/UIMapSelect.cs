/*
 * Runs the mode-choice screen that comes before level selection. ShowMapUI shows it and asks
 * UIMenuBase for its bare frame. The buttons then choose level mode, which opens the level grid,
 * or challenge mode, which starts a custom game after a short delay.
 */
using UnityEngine;

public class UIMapSelect : MonoBehaviour
{
	public GameObject MapUI;
	public static UIMapSelect _instance;
	public MapSelect mapsel;
	public GameObject LevelUI;
	public GameObject LevelMode;
	// Use this for initialization
	void Start ()
	{
		_instance = this;
		MapUI.SetActive (false);
		// Map indices are 1-based; UIMenuBase subtracts one when it places its map icon.
		Data.CurMapIndex = 1;
	}
	
	public void ShowMapUI (bool bShow)
	{
		if (bShow) 
		{
			Data.YouxiZhuangTai = Data.GState.GAME_SELECTMAP;
			// GAME_NONE makes UIMenuBase show its base frame with all sub-panels hidden, behind
			// this screen.
			Messenger<Data.GState>.Broadcast ("ShowStore", Data.GState.GAME_NONE);
			MapUI.SetActive (true);
		}
		else	
		{
			MapUI.SetActive (false);
		}
	}
	
	public void MapUIBtnClick (string btnStr)
	{
		switch (btnStr)
		{
			case "LevelModeBtn":
				// Tutorial step 0 moves on only while Data.descCount is below 1.
				if (TutorialManager.TutorialIndex == 0&&Data.descCount<1)
				{
					TutorialManager.TutorialIndex++;
					PlayerPrefs.SetInt("TUTORIAL",TutorialManager.TutorialIndex);
				}
				MapUI.SetActive (false);
				Data.MoShi = Data.Mode.Level;
				 LevelUI.SetActive (true);
				LevelMode.SetActive (true);
				// Passing false puts the cursor on the highest unlocked level.
				UIMenuBase._instance.SelectLevelSelect (false);
				Data.YouxiZhuangTai = Data.GState.GAME_MAP;
				break;
			
			case "ChallangeModeBtn":
				Data.MoShi = Data.Mode.Custom;
				Data.YouxiZhuangTai = Data.GState.GAME_MAP;
				
				// StartGameDelay runs on UIMenuBase after 0.5 s and, because the mode is Custom,
				// picks a random map.
				UIMenuBase._instance.Invoke ("StartGameDelay", 0.5f);
				RiseSdk.Instance.ShowAd ("start");//特权广告
				break;
		}
	}
}
