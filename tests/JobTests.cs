// One short test a job of shared/JOBS.md, through the start's scene and commands.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void SavedProgressIsSeededThenLoadedOnTheNextStart ()
	{
		// The same prefs path is handed to both starts, so the second start reads back what the
		// calls below saved during the first one.
		string prefs = Game.NewPrefs ();
		Game.Start (prefs);
		// A fresh prefs file comes up seeded: 2000 coins and the JUJI11A key set to "true".
		Assert.Equal (2000, PlayerPrefs.GetInt ("coinCount"));
		Assert.Equal ("true", PlayerPrefs.GetString ("JUJI11A"));
		Data.BaoCunJinbiShu (1234);
		Data.BaoCunYaoXiang (2);
		Data.BaoCunFangYuLi (10000);
		Data.BaoCunZiDanJia (9, 7);
		Data.BaoCunDiRenZhiLi (41);
		// This is a plain assignment with no save call, so after the restart the gun in use reads
		// 12, not 9.
		Data.ShiYongQiang = 9;
		// Restarting on the same file clears every static, so each value asserted below comes from
		// the file. A saved 10000 loads as a factor of 0.5.
		Game.Start (prefs);
		Assert.Equal (41f, Data.DiRenZhiLi);
		Assert.Equal (1234, Data.JinBiShu);
		Assert.Equal (2, Data.YaoXiangShu);
		Assert.Equal (0.5f, Data.FangYuLv, 3);
		Assert.Equal (7, Data.DanHeShangXian [9]);
		Assert.Equal (12, Data.ShiYongQiang);
	}

	[Fact]
	public void BuyingATypedCountTakesCountTimesPrice ()
	{
		Game.Start ();
		// Three items at 100 each cost 300, so 2000 drops to 1700. The drop shows both in memory
		// and in the saved coinCount key.
		Game.Do ("buy 3 100");
		Assert.Equal (1700, Data.JinBiShu);
		Assert.Equal (1700, PlayerPrefs.GetInt ("coinCount"));
	}

	[Fact]
	public void MainMenuOpensModeSelectShopSettingsAndExits ()
	{
		Game.Start ();
		// With a fresh file the tutorial has not run, so Play opens mode select with the tutorial
		// panel shown over it.
		Game.Do ("menu PlayBtn");
		Assert.True (UIMapSelect._instance.MapUI.activeInHierarchy);
		Assert.True (UIMainMenu.instance.TutorialPanel.activeSelf);
		Assert.False (UIMainMenu.instance.MainMenuUI.activeSelf);
		Game.Do ("store BackBtn", "menu ShopBtn");
		Assert.True (UIMenuBase._instance.ShopUI.activeInHierarchy);
		// Each leg closes its panel with esc and returns to the main menu with BackBtn before the
		// next menu button is pressed.
		Game.Do ("esc", "store BackBtn", "menu SettingBtn");
		Assert.True (UIMenuBase._instance.SettingUI.activeInHierarchy);
		Game.Do ("esc", "store BackBtn", "menu ExitBtn");
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void ModeSelectOpensTheLevelListOrStartsAChallengeAfterHalfASecond ()
	{
		Game.Start ();
		Game.ToLevelList ();
		Assert.True (UIMenuBase._instance.LevelShow.gameObject.activeInHierarchy);
		Assert.Equal (Data.GState.GAME_MAP, Data.YouxiZhuangTai);
		// The challenge start is delayed: at 0.35 s the state is still GAME_MAP. After 0.15 s more
		// (0.5 s in all) the round is playing in Custom mode with exactly one MAP-tagged object.
		Game.Do ("store BackBtn", "map ChallangeModeBtn", "wait 0.35");
		Assert.Equal (Data.GState.GAME_MAP, Data.YouxiZhuangTai);
		Game.Do ("wait 0.15");
		Assert.Equal (Data.GState.GAME_PLAY, Data.YouxiZhuangTai);
		Assert.Equal (Data.Mode.Custom, Data.MoShi);
		Assert.Single (GameObject.FindGameObjectsWithTag ("MAP"));
	}

	[Fact]
	public void LevelListLocksLevelsAboveTheUnlockedOne ()
	{
		Game.Start ();
		// With level 3 unlocked, lock index 2 (level 3) is hidden and index 3 (level 4) is shown.
		// Picking locked level 5 leaves the selection at 3, while level 2 moves the cursor onto
		// Levels[1]. Positions are compared as strings.
		PlayerPrefs.SetInt ("CurrentLevel", 3);
		Game.ToLevelList ();
		var levels = UIMenuBase._instance.SelectLevelUI.GetComponent<LevelSelectControl> ();
		Assert.False (levels.Locks [2].activeSelf);
		Assert.True (levels.Locks [3].activeSelf);
		Game.Do ("store Level5");
		Assert.Equal (3, UIMenuBase.CurrentSelectLevel);
		Game.Do ("store Level2");
		Assert.Equal (2, UIMenuBase.CurrentSelectLevel);
		Assert.Equal (levels.Levels [1].transform.position.ToString (), levels.SelectCursor.transform.position.ToString ());
		Game.Do ("store Map3Btn");
		Assert.Equal (UIMenuBase._instance.MapPositions [2].transform.position.ToString (), UIMenuBase._instance.MapSelectedIcon.transform.position.ToString ());
		// NextBtn turns to the second page, levels 11 to 20. Its first slot reads 11 and is
		// locked, since only level 3 is open.
		Game.Do ("store NextBtn");
		Assert.Equal ("Level 11 -- 20", UIMenuBase._instance.ModeDescText.text);
		Assert.Equal ("11", levels.Nums [0].text);
		Assert.True (levels.Locks [0].activeSelf);
		Game.Do ("store BackBtn");
		Assert.True (UIMapSelect._instance.MapUI.activeSelf);
		Game.Do ("store BackBtn");
		Assert.True (UIMainMenu.instance.MainMenuUI.activeSelf);
	}

	[Fact]
	public void SettingsToggleSaveAndAdjust ()
	{
		Game.Start ();
		// The music and sound commands each flip their toggle to "off". A slider value of 0.5
		// reads back as a sensitivity of 0.53 to three places.
		Game.Do ("menu SettingBtn", "music", "sound", "sensitivity 0.5");
		Assert.Equal ("off", UIMenuBase._instance.MusicToggle.spriteName);
		Assert.Equal (0, PlayerPrefs.GetInt ("ismusic"));
		Assert.Contains ("pause menu music", AudioSource.Played);
		Assert.Equal ("off", UIMenuBase._instance.SoundToggle.spriteName);
		Assert.False (Data.ShenyinKai);
		Assert.Equal (0.53f, Data.LingMinDu, 3);
		// An intelligence value of 0.4 gives 41. TAdd saves the new enemy count, 3, at once.
		Game.Do ("esc", "map LevelModeBtn", "intelligent 0.4", "store TAdd");
		Assert.Equal (41f, Data.DiRenZhiLi);
		Assert.Equal (3, PlayerPrefs.GetInt ("GCountCustomMode"));
		// Sensitivity and intelligence are checked in prefs only once the round has started.
		Game.Do ("store PlayBtn", "wait 0.6");
		Assert.Equal (0.53f, PlayerPrefs.GetFloat ("sensitivityValue"), 3);
		Assert.Equal (41f, PlayerPrefs.GetFloat ("terroristsIntelligent"));
	}

	[Fact]
	public void WeaponsPanelShowsTheGunInUseAndTheShopHidesIt ()
	{
		Game.Start ();
		// The weapons panel shows the 3D model of Guns[0]. Opening the shop from there hides it
		// and shows the 1500 coins saved just before.
		Game.Do ("menu PlayBtn", "store WeaponsBtn");
		Assert.True (UIMenuBase._instance.SelectWeaponUI.activeInHierarchy);
		Assert.True (Show3dGunsCtrl.instance.Guns [0].activeSelf);
		Data.BaoCunJinbiShu (1500);
		Game.Do ("store CoinsBtn");
		Assert.True (UIMenuBase._instance.ShopUI.activeInHierarchy);
		Assert.False (Show3dGunsCtrl.instance.Guns [0].activeSelf);
		Assert.Equal ("1500", UIMenuBase._instance.CoinsCount.text);
	}

	[Fact]
	public void StartingARoundShowsTheBriefingOrTheLeaderboard ()
	{
		Game.Start ();
		Game.ToLevelList ();
		// Level 1's briefing shows 6 kills with all guns allowed. Time is frozen at 0 until okBtn
		// closes it.
		Game.Do ("store PlayBtn", "wait 0.6");
		var hud = UIGameIn.instance;
		Assert.True (hud.GameBeginUI.activeInHierarchy);
		Assert.Equal ("6", hud.KilledNum.text);
		Assert.Equal ("ALL", hud.UseGuns.text);
		Assert.Equal (0f, Time.timeScale);
		Game.Do ("game okBtn");
		Assert.Equal (1f, Time.timeScale);
		// The round is left through the pause menu and a challenge started, which gives one map
		// and the leaderboard. The first row is "you". The nine rows after it hold nine distinct
		// names, each taken from hud.Names.
		Game.Do ("esc", "pause Menu", "map ChallangeModeBtn", "wait 0.6");
		var map = Assert.Single (GameObject.FindGameObjectsWithTag ("MAP"));
		Assert.True (hud.Ranking.activeInHierarchy);
		Assert.Equal ("you", hud.LeadRank.transform.FindChild ("name").GetComponent<UILabel> ().text);
		var names = hud.rankings.Skip (1).Select (r => r.transform.FindChild ("name").GetComponent<UILabel> ().text).ToList ();
		Assert.Equal (9, names.Distinct ().Count ());
		Assert.All (names, n => Assert.Contains (n, hud.Names));
	}

	[Fact]
	public void HudReloadsSwitchesAndScopes ()
	{
		Game.Start ();
		Game.PlayLevel (1);
		var hud = UIGameIn.instance;
		// Reloading leaves 15 in the clip and 998 in reserve.
		Game.Do ("game ReloadBtn");
		Assert.Equal ("15/998", hud.GunClipText.text);
		// One second passes before each switch. The first switch moves from gun 12 to
		// DangQianJiQiang.
		Game.Do ("wait 1", "game SwitchBtn");
		Assert.Equal (Data.DangQianJiQiang, Data.ShiYongQiang);
		// Aiming shows the FOV slider and hides the switch button. After StandBtn the player's
		// IsSquat is true.
		Game.Do ("wait 1", "game SwitchBtn", "game SlightBtn", "game StandBtn");
		Assert.True (Player.isSight);
		Assert.True (hud.CameraFovSlider.gameObject.activeSelf);
		Assert.False (hud.SwitchBtn.activeSelf);
		Assert.True (GameObject.Find ("_Player").GetComponent<Player> ().IsSquat);
		// The jump is above 0.5 after 0.3 s and back at 0 after 2 s in all. The clock's 00:04
		// counts the 1 + 1 + 0.3 + 1.7 s waited since the briefing closed, because time stood
		// still before okBtn.
		Game.Do ("game JumpBtn", "wait 0.3");
		Assert.True (GameObject.Find ("_Player").transform.position.y > 0.5f);
		Game.Do ("wait 1.7");
		Assert.Equal (0f, GameObject.Find ("_Player").transform.position.y);
		Assert.Equal ("00:04", hud.TimeText.text);
	}

	[Fact]
	public void HudMessagesGoAfterTheirTime ()
	{
		Game.Start ();
		Game.PlayLevel (1);
		var msg = GameObject.Find ("UIGameInMsg").GetComponent<UIGameInMsg> ();
		// Each message has its own life. After 0.3 s the wave text's colour has changed. By 1.6 s
		// the kill message is gone but the blood bar stays. By 2.1 s the bar is gone too, while
		// the wave text lasts until the pause hides it.
		Game.Do ("send showKillEnemyMsg Headshot", "send showEnemyBlood 0.5", "send showWave Wave 2");
		Assert.Equal ("Headshot", msg.EMsgText.text);
		Assert.True (msg.EBloodSlider.gameObject.activeSelf);
		var color = msg.WaveText.color;
		Game.Do ("wait 0.3");
		Assert.NotEqual (color, msg.WaveText.color);
		Game.Do ("wait 1.3");
		Assert.False (msg.EMsgText.gameObject.activeSelf);
		Assert.True (msg.EBloodSlider.gameObject.activeSelf);
		Game.Do ("wait 0.5");
		Assert.False (msg.EBloodSlider.gameObject.activeSelf);
		Assert.True (msg.WaveText.gameObject.activeSelf);
		Game.Do ("game PauseBtn", "wait 0.05");
		Assert.False (msg.WaveText.gameObject.activeSelf);
	}

	[Fact]
	public void PauseFreezesTimeAndMenuLeavesTheRound ()
	{
		Game.Start ();
		Game.PlayLevel (1);
		// Pausing freezes time and sets GAME_PAUSE, and Resume restores both. Leaving by Menu
		// hides the HUD and saves the 15-round clip from the reload under DESERTEAGLEG.
		Game.Do ("game ReloadBtn", "game PauseBtn");
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (Data.GState.GAME_PAUSE, Data.YouxiZhuangTai);
		Game.Do ("pause Resume");
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (Data.GState.GAME_PLAY, Data.YouxiZhuangTai);
		Game.Do ("game PauseBtn", "pause Menu");
		Assert.False (UIGameIn.instance.GameInUI.activeSelf);
		Assert.True (UIMapSelect._instance.MapUI.activeInHierarchy);
		Assert.Equal (15, PlayerPrefs.GetInt ("DESERTEAGLEG"));
	}

	[Fact]
	public void RoundEndShowsResultsAndAWinUnlocksTheNextLevel ()
	{
		Game.Start ();
		// After 71 s, level 2 runs out of time and fails. There is no Next button, the kill-total
		// key is saved and "fail" is played.
		Game.PlayLevel (2);
		Game.Do ("wait 71");
		var over = UIGameOver._instance;
		Assert.True (over.failTexture.activeInHierarchy);
		Assert.False (over.NextBtnObj.activeSelf);
		Assert.Equal ("2", over.LevelText.text);
		Assert.True (PlayerPrefs.HasKey ("totalKillCountStr"));
		Assert.Contains ("fail", AudioSource.Played);
		Game.Do ("over RestartBtn", "game okBtn");
		// A forced win counts the kill label up from 0 to 10 over a second and raises the unlocked
		// level from 2 to 3.
		Data.KillCount = 10;
		Game.Do ("send showGameOver true", "wait 0.5");
		Assert.True (over.winTexture.activeInHierarchy);
		Assert.Contains ("win", AudioSource.Played);
		Assert.Equal ("0", over.KillCount.text);
		Game.Do ("wait 1");
		Assert.Equal ("10", over.KillCount.text);
		Assert.Equal (3, PlayerPrefs.GetInt ("CurrentLevel"));
		// The time limit no longer ends a round that is over.
		Game.Do ("wait 180");
		Assert.True (over.winTexture.activeInHierarchy);
		Game.Do ("over NextBtn");
		Assert.Equal ("3", UIGameIn.instance.levelNum.text);
		Assert.Equal ("Map3(Clone)", Assert.Single (GameObject.FindGameObjectsWithTag ("MAP")).name);
		// The final level offers and unlocks no next one.
		Game.Do ("game PauseBtn", "pause Menu");
		// PlayLevel sets CurrentLevel to max(50, 3) = 50, so level 50 is open. Winning it shows no
		// Next button and leaves 50 unlocked.
		Game.PlayLevel (50);
		Game.Do ("send showGameOver true", "wait 0.5");
		Assert.True (over.winTexture.activeInHierarchy);
		Assert.False (over.NextBtnObj.activeSelf);
		Assert.Equal (50, PlayerPrefs.GetInt ("CurrentLevel"));
	}

	[Fact]
	public void ReviveOfferedAtNoLifeRevivesOrEndsTheRound ()
	{
		Game.Start ();
		Game.PlayLevel (1);
		var hud = UIGameIn.instance;
		// At zero life the revive panel opens. A true reply restores 100/100. A false reply shows
		// the fail screen within 0.5 s.
		Game.Do ("life 0");
		Assert.True (hud.ReviveUI.gameObject.activeInHierarchy);
		Game.Do ("send ReviveVideoBack true");
		Assert.False (hud.ReviveUI.gameObject.activeSelf);
		Assert.Equal ("100/100", hud.BloodVauleText.text);
		Game.Do ("life 0", "send ReviveVideoBack false", "wait 0.5");
		Assert.True (UIGameOver._instance.failTexture.activeInHierarchy);
	}

	[Fact]
	public void DragDrawsALineFromTheStartToTheObject ()
	{
		Game.Start ();
		// Dragging by (2, 1) gives a trail from the origin to (2, 1, 0), 0.5 wide at the end and
		// disabled once the drag is done.
		Game.Do ("drag 2 1");
		var line = Scene.DragObject.transform.FindChild ("Trail(Clone)").GetComponent<LineRenderer> ();
		Assert.Equal ("(0, 0, 0)", line.GetPosition (0).ToString ());
		Assert.Equal ("(2, 1, 0)", line.GetPosition (1).ToString ());
		Assert.Equal (0.5f, line.endWidth);
		Assert.False (line.enabled);
	}

	[Fact]
	public void EffectRemovesItselfAfterItsDuration ()
	{
		Game.Start ();
		// The effect is still present at 0.9 s and gone by 1.1 s.
		Game.Do ("effect 1", "wait 0.9");
		Assert.NotNull (GameObject.Find ("Effect"));
		Game.Do ("wait 0.2");
		Assert.Null (GameObject.Find ("Effect"));
	}
}
