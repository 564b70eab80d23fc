// The rules and error paths that the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// The shop and HUD refusals below write their text to this label of the in-game message
	/// object.
	/// </summary>
	static string Message => GameObject.Find ("UIGameInMsg").GetComponent<UIGameInMsg> ().EMsgText.text;

	[Fact]
	public void BuyingRefusesNoPositiveCountTooFewCoinsAndNoNumber ()
	{
		Game.Start ();
		// A count of 0 is refused. 21 × 100 = 2100 is more than the 2000 coins held. "ten" is not
		// a number. None of these spends anything, while 20 × 100 exactly spends all 2000 and
		// returns the count 20.
		Game.Do ("buy 0 100");
		Assert.Equal ("Please input greater than 0", Message);
		Game.Do ("buy 21 100");
		Assert.Equal ("There is not enough coins.", Message);
		Game.Do ("buy ten 100");
		Assert.Equal ("Please Input Number!", Message);
		Assert.Equal (2000, Data.JinBiShu);
		Assert.Equal (20, Data.GouMai ("20", 100));
		Assert.Equal (0, Data.JinBiShu);
	}

	[Fact]
	public void DefenceFactorIsTheSameSavedOrLoadedAndFlooredAtPointThree ()
	{
		// Saving 5000 gives 1/1.5, and a restart on the same file loads the same value. Saving
		// 90000 is held at the floor of 0.3, both at once and after loading.
		string prefs = Game.NewPrefs ();
		Game.Start (prefs);
		Data.BaoCunFangYuLi (5000);
		float saved = Data.FangYuLv;
		Game.Start (prefs);
		Assert.Equal (saved, Data.FangYuLv);
		Assert.Equal (1f / 1.5f, saved, 4);
		Data.BaoCunFangYuLi (90000);
		Assert.Equal (0.3f, Data.FangYuLv);
		Game.Start (prefs);
		Assert.Equal (0.3f, Data.FangYuLv);
	}

	[Fact]
	public void SwitchingSkipsTheGunsTheLevelForbidsAndHidesWithOneGun ()
	{
		Game.Start ();
		// The level data is changed after Start, which rebuilds statics, and before the level
		// loads. Its zero in the middle slot makes the switch go from 12 to DangQianJuJiQiang and
		// then back to 12, skipping DangQianJiQiang.
		UIMenuBase._instance.gameLevelDates [0].guns = new[] { 1, 0, 1 };
		Game.PlayLevel (1);
		Game.Do ("wait 1", "game SwitchBtn");
		Assert.Equal (Data.DangQianJuJiQiang, Data.ShiYongQiang);
		Game.Do ("wait 1", "game SwitchBtn");
		Assert.Equal (12, Data.ShiYongQiang);
		Assert.True (UIGameIn.instance.SwitchBtn.activeSelf);
		Game.Do ("game PauseBtn", "pause Menu");
		// Level 5 allows one gun, so the switch button is hidden and only that gun's name is
		// shown.
		Game.PlayLevel (5);
		Assert.False (UIGameIn.instance.SwitchBtn.activeSelf);
		Assert.Equal ("sniper fifle", UIGameIn.instance.UseGuns.text);
	}

	[Fact]
	public void ClipBuyTakesWhatTheCoinsAllowOrSaysTheyAreTooFew ()
	{
		Game.Start ();
		Game.PlayLevel (1);
		// At 50 per clip, 120 coins buy two for 100, leaving 20. That is below one price, so the
		// next press is refused with nothing added.
		Data.BaoCunJinbiShu (120);
		Game.Do ("game ClipBtn");
		Assert.Equal (1001, Data.DanHeShangXian [12]);
		Assert.Equal (20, Data.JinBiShu);
		Assert.Equal ("+2/-100 coins", Message);
		Game.Do ("game ClipBtn");
		Assert.Equal ("There is not enough coins.Price:50", Message);
		Assert.Equal (1001, Data.DanHeShangXian [12]);
		Data.BaoCunJinbiShu (1000);
		// Two grenade presses with 1000 coins select gun 11, bring its count to 6 and cost 400 in
		// all.
		Game.Do ("game GrenadeBtn", "game GrenadeBtn");
		Assert.Equal (11, Data.ShiYongQiang);
		Assert.Equal (6, Data.DanHeShangXian [11]);
		Assert.Equal (600, Data.JinBiShu);
	}

	[Fact]
	public void MedkitHealsUpToAHundredAndIsBoughtWhenNoneAreLeft ()
	{
		Game.Start ();
		Game.PlayLevel (1);
		// Healing from 80 stops at 100 and uses one kit, leaving 4. A second press at full life
		// uses none.
		Game.Do ("life 80", "game MedicalBtn");
		Assert.Equal (100, Player.CurLifeValue);
		Assert.Equal (4, Data.YaoXiangShu);
		Game.Do ("game MedicalBtn");
		Assert.Equal (4, Data.YaoXiangShu);
		// With no kits left the medkit icon shows red at 0.05 s and is white again by 0.6 s. The
		// next press buys one kit for 500, leaving 5 kits and 1500 coins.
		Data.BaoCunYaoXiang (0);
		Game.Do ("wait 0.05");
		Assert.Equal (Color.red, UIGameIn.instance.MedicalSprite.color);
		Game.Do ("wait 0.55");
		Assert.Equal (Color.white, UIGameIn.instance.MedicalSprite.color);
		Game.Do ("game MedicalBtn");
		Assert.Equal (5, Data.YaoXiangShu);
		Assert.Equal (1500, Data.JinBiShu);
	}

	[Fact]
	public void CountdownTicksEndsTheRoundOnceAndIsReArmedByTheNextRound ()
	{
		Game.Start ();
		Game.PlayLevel (2);
		// Level 2 shows 00:05 after 65 s. Once it has run out and more time passes, "fail" has
		// played once and "tick" eleven times. A new round of level 2 arms the limit again and
		// fails a second time.
		Game.Do ("wait 65");
		Assert.Equal ("00:05", UIGameIn.instance.TimeText.text);
		Game.Do ("wait 6", "over ShopBtn", "wait 2");
		Assert.Single (AudioSource.Played, "fail");
		Assert.Equal (11, AudioSource.Played.Count (s => s == "tick"));
		Game.Do ("map LevelModeBtn", "store Level2", "store PlayBtn", "wait 0.6", "game okBtn", "wait 71");
		Assert.Equal (2, AudioSource.Played.Count (s => s == "fail"));
	}

	[Fact]
	public void LevelListStaysWithinItsFivePages ()
	{
		Game.Start ();
		Game.ToLevelList ();
		// Prev on page one stays at 1–10. Five Next presses stop at the fifth page, 41–50.
		Game.Do ("store PreBtn");
		Assert.Equal ("Level 1 -- 10", UIMenuBase._instance.ModeDescText.text);
		Game.Do ("store NextBtn", "store NextBtn", "store NextBtn", "store NextBtn", "store NextBtn");
		Assert.Equal ("Level 41 -- 50", UIMenuBase._instance.ModeDescText.text);
	}

	[Fact]
	public void ChallengeEnemyCountStaysFromTwoToAHundred ()
	{
		Game.Start ();
		Game.ToLevelList ();
		// Reducing stops at 2 and adding stops at 100. Reducing from 100 shows 99.
		Game.Do ("store TReduce");
		Assert.Equal (2, Data.ZiDingYiMoShi_DiRenShu);
		Data.ZiDingYiMoShi_DiRenShu = 100;
		Game.Do ("store TAdd");
		Assert.Equal (100, Data.ZiDingYiMoShi_DiRenShu);
		Game.Do ("store TReduce");
		Assert.Equal ("99", UIMenuBase._instance.EnemyCountText.text);
	}

	[Fact]
	public void EscapeActsByState ()
	{
		Game.Start ();
		Game.PlayLevel (1);
		// Esc pauses a running round and keeps it paused. After a round is over, esc goes to mode
		// select. From the level list it sets GAME_SELECTMAP. From the main menu it quits.
		Game.Do ("esc");
		Assert.Equal (Data.GState.GAME_PAUSE, Data.YouxiZhuangTai);
		Game.Do ("esc");
		Assert.Equal (Data.GState.GAME_PAUSE, Data.YouxiZhuangTai);
		Game.Do ("pause Resume", "send showGameOver false", "wait 0.5", "esc");
		Assert.True (UIMapSelect._instance.MapUI.activeInHierarchy);
		Game.Do ("map LevelModeBtn", "esc");
		Assert.Equal (Data.GState.GAME_SELECTMAP, Data.YouxiZhuangTai);
		Game.Do ("store BackBtn", "esc");
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void TutorialMovesOnByItsButtonsAndByTimeLockingTheHud ()
	{
		Game.Start ();
		// The prefs file is fresh, so the tutorial runs. It starts at step 4 and moves to 5 after
		// 5.1 s, which disables Fire. It reaches 7 after a reload and 10.5 s, which enables Fire
		// again. The next reload saves 8 and hides the minimap.
		Game.Do ("menu PlayBtn", "map LevelModeBtn", "store Level1", "store PlayBtn", "wait 0.6", "game okBtn");
		Assert.Equal (4, TutorialManager.TutorialIndex);
		Assert.True (UIGameIn.instance.SimpleTutorial.activeSelf);
		Game.Do ("wait 5.1");
		Assert.Equal (5, TutorialManager.TutorialIndex);
		Assert.False (UIGameIn.instance.FireBtn.isEnabled);
		Game.Do ("game ReloadBtn", "wait 10.5");
		Assert.Equal (7, TutorialManager.TutorialIndex);
		Assert.True (UIGameIn.instance.FireBtn.isEnabled);
		Game.Do ("game ReloadBtn");
		Assert.Equal (8, PlayerPrefs.GetInt ("TUTORIAL"));
		Assert.False (UIGameIn.instance.MiniMap.activeSelf);
	}
}
