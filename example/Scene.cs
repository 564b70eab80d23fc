// Builds the game's scene as the engine would load it: one always-active object per script, the
// panels as child objects holding their widgets, and the fields that the engine would fill.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scene
{
	// The object that the drag command drags; it draws the trail.
	public static GameObject DragObject;

	static GameObject Obj (string name, GameObject parent, bool active = true)
	{
		var g = new GameObject (name);
		g.SetActive (active);
		g.transform.parent = parent?.transform;
		// The stub's parent setter keeps the world position, which would leave a new object at
		// minus its parent's position; zeroing puts it on its parent instead: under a parent at
		// (100, 200, 0) the local position would be (-100, -200, 0) and becomes (0, 0, 0).
		g.transform.localPosition = new Vector3 ();
		return g;
	}

	/// <summary>
	/// The component's Awake runs inside AddComponent only when the new object is already active in
	/// the hierarchy; under an inactive script root it waits until Build activates the roots at the
	/// end.
	/// </summary>
	static T Add<T> (string name, GameObject parent, bool active = true) where T : Component, new() => Obj (name, parent, active).AddComponent<T> ();

	// A leaderboard row, with the children that InitRank and RushColor look for.
	static GameObject Row (string name, GameObject parent)
	{
		var row = Obj (name, parent);
		foreach (var child in new[] { "name", "KillCount", "id", "Kill" })
			Add<UILabel> (child, row);
		Add<UISprite> ("sprite", row);
		return row;
	}

	// Buttons that only route their name when clicked.
	static void Buttons (GameObject panel, params string[] names)
	{
		// These objects carry no UIButton, and Program.Clickable counts a missing UIButton as
		// enabled, so they take a click whenever they are shown.
		foreach (var n in names)
			Obj (n, panel);
	}

	static UILabel Counter (string name, GameObject parent)
	{
		var label = Add<UILabel> (name, parent);
		// WordCountAnimation finds its label with GetComponent, so the label has to be on the same
		// object.
		label.gameObject.AddComponent<WordCountAnimation> ();
		return label;
	}

	// The levels of the level mode, from src/levels.txt, one row a level.
	static GameLevelData[] Levels () => File.ReadLines (Path.Combine (AppContext.BaseDirectory, "levels.txt"))
		.Where (l => !l.StartsWith ("#"))
		.Select (l => l.Split (' ').Select (int.Parse).ToArray ())
		.Select (v => new GameLevelData { MapId = v [0], EnemyNums = v [1], HitHeadNums = v [2], Times = v [3], guns = v.Skip (4).ToArray () })
		.ToArray ();

	// Builds the scene and runs its first frame.
	public static void Build ()
	{
		// Prefabs stay under an inactive object, so that no search finds them until they are instantiated.
		var prefabs = Obj ("Prefabs", null, false);
		var scripts = new List<GameObject> ();
		// Each script gets its own inactive root, so no Awake runs while Build is still filling
		// the fields that Awake may read.
		T Script<T> () where T : MonoBehaviour, new()
		{
			// The object is named after the type, so printed paths start with it, as in
			// UIMenuBase/MenuBaseUI/CoinsCount.
			var g = Obj (typeof (T).Name, null, false);
			scripts.Add (g);
			return g.AddComponent<T> ();
		}

		// These calls set the order in which the roots are listed and activated, and so the order
		// in which their Awake, Start and Update run.
		var menu = Script<UIMenuBase> ();
		Script<Data> ();
		var mainMenu = Script<UIMainMenu> ();
		var mapSelect = Script<UIMapSelect> ();
		var gameIn = Script<UIGameIn> ();
		var msg = Script<UIGameInMsg> ();
		var over = Script<UIGameOver> ();
		var pause = Script<UIGamePause> ();
		var audio = Script<AudioManager> ();
		var guns = Script<Show3dGunsCtrl> ();
		var tween = Script<TweenScalePanel1> ();
		Script<Player> ().gameObject.name = "_Player";
		// The camera is an active root from the start, tagged so that Camera.mainCamera, which
		// searches by that tag, finds it.
		Add<Camera> ("Main Camera", null).gameObject.tag = "MainCamera";

		// The menu's panels start hidden; since Clickable tests activeInHierarchy, a button under
		// SettingUI takes clicks only while both SettingUI and MenuBaseUI are shown.
		var menuBase = menu.MenuBaseUI = Obj ("MenuBaseUI", menu.gameObject, false);
		menu.CoinsCount = Add<UILabel> ("CoinsCount", menuBase);
		Buttons (menuBase, "MapBtn", "CoinsBtn", "SettingsBtn", "WeaponsBtn", "BackBtn");
		var selectLevel = menu.SelectLevelUI = Obj ("SelectLevelUI", menuBase, false);
		menu.SelectWeaponUI = Obj ("SelectWeaponUI", menuBase, false);
		menu.SettingUI = Obj ("SettingUI", menuBase, false);
		menu.ShopUI = Obj ("ShopUI", menuBase, false);
		menu.MusicToggle = Add<UISprite> ("MusicToggle", menu.SettingUI);
		menu.SoundToggle = Add<UISprite> ("SoundToggle", menu.SettingUI);
		menu.SensitivitySlider = Add<UISlider> ("SensitivitySlider", menu.SettingUI);
		menu.SensitivityVauleText = Add<UILabel> ("SensitivityVauleText", menu.SettingUI);
		menu.ModeDescText = Add<UILabel> ("ModeDescText", selectLevel);
		Buttons (selectLevel, "PlayBtn");
		menu.MapSelectedIcon = Obj ("MapSelectedIcon", selectLevel);
		menu.MapPositions = new UISprite[4];
		for (int i = 0; i < 4; i++) {
			menu.MapPositions [i] = Add<UISprite> ("Map" + (i + 1) + "Btn", selectLevel);
			// Map buttons sit 100 apart in a row at height 200, so Map3Btn is at (200, 200, 0); a
			// nonzero position shows in the printed description.
			menu.MapPositions [i].transform.localPosition = new Vector3 (100 * i, 200, 0);
		}
		menu.CustomSetShow = Obj ("CustomSetShow", selectLevel);
		menu.EnemyCountText = Add<UILabel> ("EnemyCountText", menu.CustomSetShow);
		Buttons (menu.CustomSetShow, "TAdd", "TReduce");
		menu.IntelligentSlider = Add<UISlider> ("IntelligentSlider", menu.CustomSetShow);
		menu.IntelligentText = Add<UILabel> ("IntelligentText", menu.CustomSetShow);
		var levelShow = Obj ("LevelShow", selectLevel);
		menu.LevelShow = levelShow.transform;
		var levels = selectLevel.AddComponent<LevelSelectControl> ();
		levels.SelectCursor = Obj ("SelectCursor", levelShow, false);
		Buttons (levelShow, "PreBtn", "NextBtn");
		levels.Levels = new GameObject[10];
		levels.Nums = new UILabel[10];
		levels.Locks = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			levels.Levels [i] = Obj ("Level" + (i + 1), levelShow);
			// Two rows of five, column i % 5 and row i / 5, so Level7 (i = 6) lands at (100, -100,
			// 0).
			levels.Levels [i].transform.localPosition = new Vector3 (100 * (i % 5), -100 * (i / 5), 0);
			levels.Nums [i] = Add<UILabel> ("Num", levels.Levels [i]);
			levels.Locks [i] = Obj ("Lock", levels.Levels [i]);
		}
		menu.MapPrefabs = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			menu.MapPrefabs [i] = Obj ("Map" + (i + 1), prefabs);
			// Instantiate copies the tag and makes the copy an active root, so a search for the
			// MAP tag finds only maps that have been instantiated.
			menu.MapPrefabs [i].tag = "MAP";
		}
		// levels.txt has to be in the program's output folder; File.ReadLines throws when it is
		// missing, and Build stops.
		menu.gameLevelDates = Levels ();

		mainMenu.MainMenuUI = Obj ("MainMenuUI", mainMenu.gameObject);
		Buttons (mainMenu.MainMenuUI, "PlayBtn", "ShopBtn", "SettingBtn", "ExitBtn");
		mainMenu.TutorialPanel = Obj ("TutorialPanel", mainMenu.gameObject, false);
		// TutorialManager's Awake, which loads the saved step, waits until this hidden panel is
		// first shown.
		mainMenu.TutorialPanel.AddComponent<TutorialManager> ();

		mapSelect.MapUI = Obj ("MapUI", mapSelect.gameObject, false);
		mapSelect.mapsel = mapSelect.MapUI.AddComponent<MapSelect> ();
		Buttons (mapSelect.MapUI, "LevelModeBtn", "ChallangeModeBtn");
		// These are the same objects as the menu's SelectLevelUI and LevelShow, so showing or
		// hiding them through either script acts on both.
		mapSelect.LevelUI = selectLevel;
		mapSelect.LevelMode = levelShow;

		var hud = gameIn.GameInUI = Obj ("GameInUI", gameIn.gameObject, false);
		gameIn.CameraFovSlider = Add<UISlider> ("CameraFovSlider", hud, false);
		gameIn.CameraFovSlider.sliderValue = 0.5f;
		gameIn.GameInButtons = new[] { "PauseBtn", "SwitchBtn", "SquatBtn", "StandBtn", "ReloadBtn", "JumpBtn", "SlightBtn", "ClipBtn", "GrenadeBtn", "MedicalBtn" }
			.Select (n => Add<UIButton> (n, hud)).ToArray ();
		// button(i) reads by position in the name list above, so PauseBtn is 0, ClipBtn 7,
		// GrenadeBtn 8 and MedicalBtn 9; reordering the names wires these fields to the wrong
		// buttons.
		GameObject button (int i) => gameIn.GameInButtons [i].gameObject;
		gameIn.PauseBtn = button (0);
		gameIn.SwitchBtn = button (1);
		gameIn.SquatBtn = button (2);
		gameIn.StandBtn = button (3);
		gameIn.ReloadBtn = button (4);
		gameIn.ClipSprite = button (7).AddComponent<UISprite> ();
		gameIn.GrenadeSprite = button (8).AddComponent<UISprite> ();
		gameIn.MedicalSprite = button (9).AddComponent<UISprite> ();
		gameIn.FireBtn = Add<UIButton> ("FireBtn", hud);
		gameIn.GunClipText = Add<UILabel> ("GunClipText", hud);
		gameIn.MedicalCountText = Add<UILabel> ("MedicalCountText", hud);
		gameIn.CoinCountText = Add<UILabel> ("CoinCountText", hud);
		gameIn.BloodSlider = Add<UISlider> ("BloodSlider", hud);
		gameIn.BloodVauleText = Add<UILabel> ("BloodVauleText", hud);
		gameIn.GrenadeCountText = Add<UILabel> ("GrenadeCountText", hud);
		gameIn.KillCountText = Add<UILabel> ("KillCountText", hud);
		gameIn.UserHeadShot = Add<UILabel> ("UserHeadShot", hud);
		gameIn.TimeText = Add<UILabel> ("TimeText", Obj ("Time", hud));
		gameIn.SimpleTutorial = Obj ("SimpleTutorial", hud, false);
		var begin = gameIn.GameBeginUI = Obj ("GameBeginUI", hud, false);
		gameIn.levelNum = Add<UILabel> ("levelNum", begin);
		gameIn.KilledNum = Add<UILabel> ("KilledNum", begin);
		gameIn.HeadShotNum = Add<UILabel> ("HeadShotNum", begin);
		gameIn.TimeNum = Add<UILabel> ("TimeNum", begin);
		gameIn.UseGuns = Add<UILabel> ("UseGuns", begin);
		Buttons (begin, "okBtn");
		gameIn.Ranking = Obj ("Ranking", hud, false);
		gameIn.LeadRank = Row ("LeadRank", gameIn.Ranking);
		// Range(1, 10) yields 1 to 10, giving rows Rank1 to Rank10 after LeadRank.
		gameIn.rankings = Enumerable.Range (1, 10).Select (i => Row ("Rank" + i, gameIn.Ranking)).ToArray ();
		gameIn.HeadShot = Obj ("HeadShot", hud, false);
		gameIn.addone = Obj ("addone", hud, false);
		gameIn.MineDesmantle = Obj ("MineDesmantle", hud, false);
		gameIn.ReviveUI = Add<ShowRevive> ("ReviveUI", hud, false);
		gameIn.MiniMap = Obj ("MiniMap", hud);
		gameIn.kGFMapSystem = gameIn.MiniMap.AddComponent<KGFMapSystem> ();

		msg.EBloodSlider = Add<UISlider> ("EBloodSlider", msg.gameObject, false);
		msg.EMsgText = Add<UILabel> ("EMsgText", msg.gameObject, false);
		msg.WaveText = Add<UILabel> ("WaveText", msg.gameObject, false);

		var overUI = over.GameOverUI = Obj ("GameOverUI", over.gameObject, false);
		over.winTexture = Obj ("winTexture", overUI, false);
		over.failTexture = Obj ("failTexture", overUI, false);
		over.NextBtnObj = Obj ("NextBtn", overUI, false);
		over.RestartBtnObj = Obj ("RestartBtn", overUI, false);
		Buttons (overUI, "ShopBtn");
		over.KillCount = Counter ("KillCount", overUI);
		over.HeadShotCount = Counter ("HeadShotCount", overUI);
		over.GetCoinText = Counter ("GetCoinText", overUI);
		over.GetScoreText = Counter ("GetScoreText", Obj ("Score", overUI));
		over.LevelText = Add<UILabel> ("LevelText", Obj ("Level", overUI));
		// The game-over script gets the HUD and minimap objects themselves, so changes through
		// either script act on the same objects.
		over.GameInUI = hud;
		over.KGFMap = gameIn.MiniMap;

		pause.PauseUIObj = Obj ("PauseUIObj", pause.gameObject, false);
		Buttons (pause.PauseUIObj, "Resume", "Menu");

		// Blank placeholders for the sounds.
		audio.MenuMusic = new AudioClip { name = "menu music" };
		// Clip names are what AudioSource records, so playing WinSound prints "sound: win".
		audio.MedkitSound = new AudioClip { name = "medkit" };
		audio.WinSound = new AudioClip { name = "win" };
		audio.FailSound = new AudioClip { name = "fail" };
		audio.TimeDownSound = new AudioClip { name = "tick" };

		// Eleven guns, Gun0 to Gun10, all hidden; ShowGunById(-1) matches no index and so hides
		// every one.
		guns.Guns = Enumerable.Range (0, 11).Select (i => Obj ("Gun" + i, guns.gameObject, false)).ToArray ();
		// Assigned before the roots are activated, because TweenScalePanel1.Awake reads this
		// object's scale.
		tween.HeadShotSprite = gameIn.HeadShot;

		DragObject = Obj ("DragObject", null);
		DragObject.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		// DragObject is already an active root, so an Awake of DragTrail would run inside
		// AddComponent, before lineRendererPrefab is set.
		DragObject.AddComponent<DragTrail> ().lineRendererPrefab = Add<LineRenderer> ("Trail", prefabs);

		// Activating a root wakes its scripts and those of its active children; hidden panels stay
		// asleep until shown.
		foreach (var g in scripts)
			g.SetActive (true);
		// This first frame runs every Start before the first Update.
		Engine.Frame (Program.FrameTime);
	}
}
