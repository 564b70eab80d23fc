/*
 * Runs the end-of-round screen after a "showGameOver" broadcast carrying the win flag.
 * ShowGameOverUI does the immediate cleanup and then waits half a second before ShowGameOverDelay.
 * That method saves results, starts the counting animations and picks win or loss artwork and
 * buttons. In level mode a win can also unlock the next level. GameOverBtnClick then handles
 * restart, a return to map select, or moving on to the next level.
 */
using UnityEngine;

public class UIGameOver : MonoBehaviour
{
	public GameObject GameOverUI;
	public GameObject winTexture;
	public GameObject failTexture;
	public GameObject GameInUI;
	public GameObject NextBtnObj;
	public GameObject RestartBtnObj;
	public UILabel LevelText;
	
	bool isGameWin = false;
	public GameObject KGFMap;
	public UILabel KillCount;
	public UILabel HeadShotCount;
	public UILabel GetCoinText;
	public UILabel GetScoreText;
	public static UIGameOver _instance;
	// Use this for initialization
	void  Start ()
	{
		// The static instance is set here in Start, so other scripts can reach it only after this
		// object has started.
		_instance = this;
		Messenger<string>.AddListener ("ResponseGameOverBtn", new Callback<string> (GameOverBtnClick));
		Messenger<bool>.AddListener ("showGameOver", new Callback<bool> (ShowGameOverUI));
	}
	
	 /// <summary>
	 /// Runs 0.5 s after ShowGameOverUI, which stores the isGameWin flag read below.
	 /// </summary>
	 void ShowGameOverDelay ()
	 {
		//加上这场的击杀数
		Data.ZengJiaZongJiShaShu(Data.JiShaShu);
		
		GameInUI.SetActive (false);
		Data.BaoCunZiDan ();
		
		Data.YouxiZhuangTai = Data.GState.GAME_OVER;
		// Each counter is reset before its new end value is set, and only then is its animation
		// started.
		KillCount.transform.GetComponent<WordCountAnimation>().Reset();
		KillCount.transform.GetComponent<WordCountAnimation>().endNum = Data.KillCount;
		KillCount.transform.GetComponent<WordCountAnimation>().startAnimation = true; 
		
		HeadShotCount.transform.GetComponent<WordCountAnimation>().Reset();
		HeadShotCount.transform.GetComponent<WordCountAnimation>().endNum = Data.HeadShotCount;
		HeadShotCount.transform.GetComponent<WordCountAnimation>().startAnimation = true; 
		
		GetCoinText.transform.GetComponent<WordCountAnimation>().Reset();
		GetCoinText.transform.GetComponent<WordCountAnimation>().endNum = Data.RewardCoins;
		GetCoinText.transform.GetComponent<WordCountAnimation>().startAnimation = true; 
			
		GameOverUI.SetActive (true);
			
		
		// Custom mode saves and shows the score for the current map and hides the level row. Level
		// mode shows the level number and hides the score row.
		if (Data.MoShi == Data.Mode.Custom)
		{
			Data.BaoCunFenShu(Data.CurMapIndex,Data.RewardScores);
			GetScoreText.transform.GetComponent<WordCountAnimation>().Reset();
			GetScoreText.transform.GetComponent<WordCountAnimation>().endNum = Data.RewardScores;
			GetScoreText.transform.GetComponent<WordCountAnimation>().startAnimation = true;
			GetScoreText.transform.parent.gameObject.SetActive(true);
			LevelText.transform.parent.gameObject.SetActive(false);
			
		}
		else
		{
			LevelText.text = string.Empty + UIMenuBase.CurrentSelectLevel;
			GetScoreText.transform.parent.gameObject.SetActive(false);
			LevelText.transform.parent.gameObject.SetActive(true);
		}
		if (isGameWin) 
			{
			
			winTexture.SetActive (true);
			failTexture.SetActive (false);
			 
			AudioManager.instance.PlayWin ();
			RestartBtnObj.SetActive (false);
			
			// In custom mode a win offers only a restart and adds to the stored win count.
			if (Data.MoShi == Data.Mode.Custom)
			{
				NextBtnObj.SetActive (false);
				RestartBtnObj.SetActive (true);
				Data.ZengJiaShengLiShu();
			}
			else
			{
				// The final level has no next one to offer or unlock.
				NextBtnObj.SetActive(UIMenuBase.CurrentSelectLevel < UIMenuBase._instance.gameLevelDates.Length);
				// A missing "CurrentLevel" key counts as level 1 unlocked.
				int iCurrentLevel = PlayerPrefs.GetInt ("CurrentLevel",1);
				
				// Unlocks only when the level just won is the highest one unlocked. For example,
				// with 40 levels and CurrentLevel 5, winning level 5 stores 6, while replaying
				// level 3 changes nothing.
				if (UIMenuBase.CurrentSelectLevel >= iCurrentLevel && iCurrentLevel < UIMenuBase._instance.gameLevelDates.Length)
				{
					PlayerPrefs.SetInt("CurrentLevel",iCurrentLevel + 1);
				}
				// Tutorial step 16 moves on only after a win in level mode.
				if (TutorialManager.TutorialIndex == 16)
				{
					TutorialManager.TutorialIndex++;
					PlayerPrefs.SetInt("TUTORIAL",TutorialManager.TutorialIndex);
				}
			}
		} 
		else 
		{
			failTexture.SetActive (true);	
			winTexture.SetActive (false);		
			AudioManager.instance.PlayFail ();
			NextBtnObj.SetActive (false);
			RestartBtnObj.SetActive (true);
			}
		 // Runs for wins and losses alike, two seconds after the screen appears.
		 Invoke ("ShowAdDelay", 2.0f);
		//add the praise count
		if (Data.PinjiaShu < 2)
		{
			// The count only rises while it is below 2, so it stops at 2.
			Data.BaoCunPinjiaShu(Data.PinjiaShu + 1);
		}
		
	 
	 }
	 
	 void ShowAdDelay ()
	 {
		 RiseSdk.Instance.ShowAd ("passlevel");
	 }
	 
	 /// <summary>
	 /// Does nothing while the menu base or main menu UI is visible.
	 /// </summary>
	 public void ShowGameOverUI (bool bw)
	{
		// A game-over signal that arrives while a menu is open is dropped, and no result screen
		// appears.
		if (UIMenuBase._instance.MenuBaseUI.activeSelf == true || UIMainMenu.instance.MainMenuUI.activeSelf == true)
		{
			return ;
		}
		
		 RiseSdk.Instance.ShowBanner(4);
		 UIGameIn.instance.HeadShot.SetActive (false);
		isGameWin = bw;
		// The round is over, so its time limit can no longer end it.
		UIGameIn.instance.timeOutArmed = false;
		UIGameIn.instance.MiniMap.SetActive(false);
		 Invoke ("ShowGameOverDelay", 0.5f);
	 }
	 
	 /// <summary>
	 /// Handles button names sent through the "ResponseGameOverBtn" message, which Escape also
	 /// sends as "ShopBtn".
	 /// </summary>
	 public void GameOverBtnClick (string btnStr)
	 {
	
		 if ("RestartBtn".Equals (btnStr)) {
			 GameOverUI.SetActive (false);
			 Messenger.Broadcast ("startGame");
		 } else if ("ShopBtn".Equals (btnStr)) {
			 RiseSdk.Instance.CloseBanner ();
			 GameInUI.SetActive (false);
			 GameOverUI.SetActive (false);
			 UIMapSelect._instance.ShowMapUI (true);
		 } else if ("NextBtn".Equals (btnStr)) {
			 // The level number rises first, so the index below (level minus one) picks the new
			 // level; finishing level 4 loads gameLevelDates[4], the data for level 5.
			 UIMenuBase.CurrentSelectLevel = UIMenuBase.CurrentSelectLevel + 1;
			 GameOverUI.SetActive (false);
			
			 int index = UIMenuBase._instance.gameLevelDates [UIMenuBase.CurrentSelectLevel - 1].MapId;
			 UIMenuBase._instance.CreateMap (index);
			 
			Messenger.Broadcast ("startGame");
		}
	 }
}
