/*
 * Drives the shared menu frame: level grid, weapon select, settings and shop panels, plus the step
 * that starts a game. The "ShowStore" broadcast reaches ShowMenuBase, which turns on one panel for
 * the requested state and records that state. The "ResponseStoreBtn" broadcast reaches
 * MenuBaseBtnClick, which routes button names by that state. Music, sound, sensitivity and enemy
 * settings are kept in PlayerPrefs or Data fields. Level unlocks are read from the "CurrentLevel"
 * key, and StartGameDelay turns the chosen mode and level into a map prefab and the GAME_PLAY
 * state.
 */
using UnityEngine;

public class UIMenuBase : MonoBehaviour
{
	public GameObject MenuBaseUI;
	public GameObject SelectLevelUI;
	public GameObject SelectWeaponUI;
	public GameObject SettingUI;
	public GameObject ShopUI;
	public GameObject MapSelectedIcon;
	public UISprite MusicToggle;
	public UISprite SoundToggle;
	public UISlider SensitivitySlider;
	public UILabel SensitivityVauleText;
	public UISlider IntelligentSlider;
	public UILabel IntelligentText;
	public bool IsMusicOn {
		get {
			// A missing key reads as 1, so music starts on.
			return PlayerPrefs.GetInt ("ismusic", 1) == 1 ? true : false;
		}
		set {
			// The toggle sprite is updated before the value is stored.
			SetMusic (value);
			PlayerPrefs.SetInt ("ismusic",value ? 1 : 0);
		}
	}

	public bool IsSoundOn {
		get {
			return PlayerPrefs.GetInt ("issound", 1) == 1 ? true : false;
		}
		set {
			SetSound (value);
			PlayerPrefs.SetInt ("issound",value ? 1 : 0);
		}
	}
	
	void  SetMusic (bool b)
	{
		if (b) {
			MusicToggle.spriteName = "on";
			
		} else {
			MusicToggle.spriteName = "off";
		}
	}
	
	void  SetSound (bool b)
	{
		if (b) {
			SoundToggle.spriteName = "on";
			 
		} else {
			SoundToggle.spriteName = "off";
		}
	}
	
	public void  MusicToggleClick ()
	{
		// The stored value is mirrored into Data.YinyueKai, which picks whether menu music plays
		// or pauses.
		IsMusicOn = !IsMusicOn;
		Data.YinyueKai = IsMusicOn;
		if (Data.YinyueKai) {
			AudioManager.instance.PlayMenuAudio ();
		} else {
			AudioManager.instance.PauseMusic ();
		}
	}
	 
	public void  SoundToggleClick ()
	{
		IsSoundOn = !IsSoundOn;
		Data.ShenyinKai = IsSoundOn;
	}
	
	// Use this for initialization
	void  Start ()
	{
		// Loads both saved switches into Data and syncs the toggle sprites before any menu is
		// shown.
		Data.ShenyinKai = IsSoundOn;
		Data.YinyueKai = IsMusicOn;		
		SetSound (Data.ShenyinKai);
		SetMusic (Data.YinyueKai);
		
		
		Messenger<Data.GState>.AddListener ("ShowStore", new Callback<Data.GState> (ShowMenuBase));
		Messenger<string>.AddListener ("ResponseStoreBtn", new Callback<string> (MenuBaseBtnClick));
		
		// CurMapIndex is 1-based and MapPositions is 0-based, so map 1 uses MapPositions[0].
		MapSelectedSet (Data.CurMapIndex - 1);
	}
	
	/// <summary>
	/// A value of -1 means no level chosen yet; StartGameDelay then uses the stored "CurrentLevel".
	/// </summary>
	public static int CurrentSelectLevel = - 1;
	public UILabel CoinsCount;
	public Material MapSkybox;
	public UILabel ModeDescText;
	public GameObject CustomSetShow;
	public Transform LevelShow;
	public UISprite[] MapPositions;
	public GameObject[] MapPrefabs;
	public GameLevelData[] gameLevelDates;
	public ChallageModel challangeModel;
	public static UIMenuBase _instance;
	
	/// <summary>
	/// Set in Awake so other scripts can use the instance in their own Start.
	/// </summary>
	void  Awake ()
	{
		_instance = this;
	}
	 
	// Update is called once per frame
	void  Update ()
	{
		// The label is only rewritten when the coin count text differs.
		if (! CoinsCount.text.Equals (string.Empty + Data.JinBiShu)) {
			CoinsCount.text = string.Empty + Data.JinBiShu;
		}
	}
	
	public UILabel EnemyCountText;

	public void  ShowMenuBase (Data.GState gameState)
	{
		// Weapon select shows the gun in Data.ShiYongQiang, with values above 10 falling back to
		// gun 0. Every other state passes -1.
		if (gameState == Data.GState.GAME_SELECTWEAPON) {
			RenderSettings.skybox = null;
			Show3dGunsCtrl.instance.ShowGunById (Data.ShiYongQiang > 10 ? 0 : Data.ShiYongQiang);
		} else { 
			Show3dGunsCtrl.instance.ShowGunById (- 1);
		}
		
		switch (gameState) {
		case Data.GState.GAME_SELECTWEAPON:
			Data.YouxiZhuangTai = Data.GState.GAME_SELECTWEAPON;
			MenuBaseUI.SetActive (true);
			SelectLevelUI.SetActive (false);
			SelectWeaponUI.SetActive (true);
			SettingUI.SetActive (false);
			ShopUI.SetActive (false);
			UIMapSelect._instance.ShowMapUI (false);
			
			Messenger.Broadcast ("ShowWeapons");
			Messenger.Broadcast ("ShowWeapon");
			Messenger.Broadcast ("updateStoreData");
			break;

		case Data.GState.GAME_SETTING:
			Data.YouxiZhuangTai = Data.GState.GAME_SETTING;
			MenuBaseUI.SetActive (true);
			SelectLevelUI.SetActive (false);
			SelectWeaponUI.SetActive (false);
			SettingUI.SetActive (true);
			ShopUI.SetActive (false);
			UIMapSelect._instance.ShowMapUI (false);
			Messenger.Broadcast ("updateStoreData");
			break;

		case Data.GState.GAME_SHOP:
			Data.YouxiZhuangTai = Data.GState.GAME_SHOP;
			MenuBaseUI.SetActive (true);
			SelectLevelUI.SetActive (false);
			SelectWeaponUI.SetActive (false);
			SettingUI.SetActive (false);
			ShopUI.SetActive (true);
			UIMapSelect._instance.ShowMapUI (false);
			Messenger.Broadcast ("updateStoreData");
			break;

		case Data.GState.GAME_MAP:
			// Sets the slider from the stored intelligence, for example 51 gives 0.5.
			IntelligentSlider.sliderValue = (int)(Data.DiRenZhiLi - 1) * 0.01f;
			Data.YouxiZhuangTai = Data.GState.GAME_MAP;
			MenuBaseUI.SetActive (true);
			SelectLevelUI.SetActive (true);
			SelectWeaponUI.SetActive (false);
			SettingUI.SetActive (false);
			ShopUI.SetActive (false);
			UIMapSelect._instance.ShowMapUI (false);
			
			// Level mode shows the level grid; custom mode hides it and shows the enemy settings.
			if (Data.MoShi == Data.Mode.Level) {
				//进入关卡模式
				LevelShow.gameObject.SetActive (true);
				SelectLevelSelect (false);
			} else {
				LevelShow.gameObject.SetActive (false);
				ShowCustomData ();
			}
			break;

		case Data.GState.GAME_NONE:
				
			MenuBaseUI.SetActive (true);
			SelectLevelUI.SetActive (false);
			SelectWeaponUI.SetActive (false);
			SettingUI.SetActive (false);
			ShopUI.SetActive (false);
			break;

		// Any other state, such as GAME_PLAY or GAME_MENU, hides the frame, all panels and map
		// select.
		default:
			MenuBaseUI.SetActive (false);
			SelectLevelUI.SetActive (false);
			SelectWeaponUI.SetActive (false);
			SettingUI.SetActive (false);
			ShopUI.SetActive (false);
			UIMapSelect._instance.ShowMapUI (false);
			break;
		}
	}
	
	public void  ShowCustomData ()
	{
		ModeDescText.text = string.Empty;
		
		IntelligentText.text = "Terrorist Intelligent:          [00ff00]" + Data.DiRenZhiLi + "[-]";
		EnemyCountText.text = string.Empty + Data.ZiDingYiMoShi_DiRenShu;
	}
	
	/// <summary>
	/// Fills one page of pageLevelNum level slots and locks any slot above the stored
	/// "CurrentLevel". It also sets CurrentSelectLevel: the highest unlocked level when the
	/// argument is false, or selectLevel when it is true. The cursor is shown only if that level
	/// falls on this page.
	/// </summary>
	public void SelectLevelSelect (bool bSelectedLevel)
	{  
		MapSelectedSet (Data.CurMapIndex - 1);
		 
		LevelSelectControl levelControl = SelectLevelUI.GetComponent<LevelSelectControl> ();
		
		levelControl.SelectCursor.SetActive (false);
		
		// For example, page 1 with 10 levels per page reads "Level 11 -- 20" and fills slots with
		// levels 11 to 20.
		ModeDescText.text = "Level " + (1 + currentPage * pageLevelNum) + " -- " + (currentPage + 1) * pageLevelNum;
		for (int i = 0; i < pageLevelNum; i++) {
			int iLev = currentPage * pageLevelNum + i + 1;
			levelControl.Nums [i].text = string.Empty + iLev;
			
			int iCurrentLevel = PlayerPrefs.GetInt ("CurrentLevel",1);
			if (iCurrentLevel >= iLev) {
				levelControl.Locks [i].SetActive (false);
			} else {
				levelControl.Locks [i].SetActive (true);
			}
			
			if (! bSelectedLevel) {
				CurrentSelectLevel = iCurrentLevel;
			} else {
				CurrentSelectLevel = selectLevel;
			}
			// Each slot is compared with the same chosen level, so at most one slot gets the
			// cursor.
			if (CurrentSelectLevel == iLev) {
				levelControl.SelectCursor.SetActive (true);
				levelControl.SelectCursor.transform.localPosition = levelControl.Levels [i].transform.localPosition;
			}
		}
	}
	
	/// <summary>
	/// Invoked after a delay by the Play button and by challenge mode.
	/// </summary>
	public void  StartGameDelay ()
	{
		int iMap = - 1;
		if (Data.MoShi == Data.Mode.Custom) {
			// The integer overload excludes the upper bound, so custom mode picks map 0, 1 or 2.
			iMap = Random.Range (0, 3);
		} else {
			if (CurrentSelectLevel == - 1) {
				CurrentSelectLevel = PlayerPrefs.GetInt ("CurrentLevel",1);
				
			}
			// Level numbers are 1-based, so level 1 uses gameLevelDates[0].
			iMap = _instance.gameLevelDates [CurrentSelectLevel - 1].MapId;
		}
		CreateMap (iMap);
		Data.YouxiZhuangTai = Data.GState.GAME_PLAY;
		// GAME_PLAY reaches the default case, which hides every menu panel before "startGame" is
		// broadcast.
		ShowMenuBase (Data.GState.GAME_PLAY);
		Messenger.Broadcast ("startGame");
	}
	/// <summary>
	/// Page index for the level grid; the Pre and Next buttons keep it between 0 and pageNum.
	/// </summary>
	int currentPage = 0;
	int pageLevelNum = 10;
	int pageNum = 4;
	/// <summary>
	/// The level last clicked in the grid; SelectLevelSelect(true) uses it.
	/// </summary>
	int selectLevel = 1;
	public void  MenuBaseBtnClick (string btnname)
	{
		if ("MapBtn".Equals (btnname)) {
			UIMapSelect._instance.ShowMapUI (true);
		} else if ("CoinsBtn".Equals (btnname)) {
			ShowMenuBase (Data.GState.GAME_SHOP);
		} else if ("SettingsBtn".Equals (btnname)) {
			// Maps the stored sensitivity back to the slider, inverting OnSensitivity; 0.28 gives
			// 0.25.
			SensitivitySlider.sliderValue = (int)((Data.LingMinDu - 0.03f)*100) * 0.01f;
			ShowMenuBase (Data.GState.GAME_SETTING);
		} else if ("WeaponsBtn".Equals (btnname)) {
			RiseSdk.Instance.ShowAd ("start");
			ShowMenuBase (Data.GState.GAME_SELECTWEAPON);
		} else if ("PlayBtn".Equals (btnname)) {
			// ShowMenuBase is skipped when the level screen is already shown, so its cursor and
			// page stay as they are.
			if (Data.YouxiZhuangTai != Data.GState.GAME_MAP) {
				ShowMenuBase (Data.GState.GAME_MAP);
			}
			RiseSdk.Instance.ShowAd ("start");
			if (TutorialManager.TutorialIndex == 2)
            {
				TutorialManager.TutorialIndex++;
				PlayerPrefs.SetInt("TUTORIAL",TutorialManager.TutorialIndex);
			}
			Invoke ("StartGameDelay", 0.5f);
			
		} else if ("BackBtn".Equals (btnname)) {
			// From map select, Back returns to the main menu; from any other store screen it
			// returns to map select.
			if (Data.YouxiZhuangTai == Data.GState.GAME_SELECTMAP) {
				Messenger.Broadcast ("ShowMenu");
				ShowMenuBase (Data.GState.GAME_MENU);
			} else {
				UIMapSelect._instance.ShowMapUI (true);
			}
		} else {
			// Map, page, enemy-count and level buttons are handled only while the level screen is
			// active.
			switch (Data.YouxiZhuangTai) {
			case Data.GState.GAME_MAP:
				if ("Map1Btn".Equals (btnname)) {
					Data.CurMapIndex = 1;
					SelectLevelSelect (false);
				} else if ("Map2Btn".Equals (btnname)) {
					Data.CurMapIndex = 2;
					SelectLevelSelect (false);
				} else if ("Map3Btn".Equals (btnname)) {
					Data.CurMapIndex = 3;
					SelectLevelSelect (false);
				} else if ("Map4Btn".Equals (btnname)) {
					Data.CurMapIndex = 4;
					SelectLevelSelect (false);
				}  else if ("PreBtn".Equals (btnname)) {
						
						if (currentPage <= 0) {
							return;
						}
						currentPage--;
						SelectLevelSelect (false);
						
				} else if ("NextBtn".Equals (btnname)) {
						if (currentPage >= pageNum) {
							return;
						}
						currentPage++;
						SelectLevelSelect (false);
				}

				if ("TAdd".Equals (btnname)) {
					// The buttons stop the custom enemy count at 100 and at 2; each change is
					// saved and shown.
					if (Data.ZiDingYiMoShi_DiRenShu >= 100) {
						return;
					}
					Data.ZiDingYiMoShi_DiRenShu += 1;
					Data.BaoCunDiRenShu(Data.ZiDingYiMoShi_DiRenShu);
					EnemyCountText.text = string.Empty + Data.ZiDingYiMoShi_DiRenShu;
				} else if ("TReduce".Equals (btnname)) {
					if (Data.ZiDingYiMoShi_DiRenShu <= 2) {
						return;
					}
					Data.ZiDingYiMoShi_DiRenShu -= 1;
					Data.BaoCunDiRenShu(Data.ZiDingYiMoShi_DiRenShu);
					EnemyCountText.text = string.Empty + Data.ZiDingYiMoShi_DiRenShu;
				} else if (btnname.StartsWith ("Level") && ! btnname.Equals ("LevelModeBtn")) {
					// A name such as "Level3" gives "3", which is added to the page offset; on
					// page 1 it selects level 13.
					string str = btnname.Substring (5);
					if (TutorialManager.TutorialIndex == 1)
					{
						TutorialManager.TutorialIndex++;
						PlayerPrefs.SetInt("TUTORIAL",TutorialManager.TutorialIndex);
					}
					Debug.Log ("str==" + str + "btnname" + btnname); 
					int iLev = int.Parse (btnname.Substring (5));
					iLev += pageLevelNum * currentPage;
					int icurLev = PlayerPrefs.GetInt ("CurrentLevel",1);
					// Locked levels, those above the stored "CurrentLevel", ignore clicks.
					if (iLev <= icurLev) {
						selectLevel = iLev;
						SelectLevelSelect (true);
					}
				}
				break;
			}
		}
	}
	
	private void  MapSelectedSet (int i)
	{
		MapSelectedIcon.transform.position = MapPositions [i].transform.position;
	}
	
	/// <summary>
	/// Takes a map prefab index, not a level number.
	/// </summary>
	public void  CreateMap (int index)
	{
		GameObject[] mapGOs = GameObject.FindGameObjectsWithTag ("MAP");
		for (int i = 0; i < mapGOs.Length; i++) {
			// Destroyed at once rather than at the end of the frame, so old maps are gone before
			// the new prefab is created.
			DestroyImmediate (mapGOs [i]);
		}
		Instantiate (MapPrefabs [index]);
	}
	
	
	public void  OnSensitivity ()
	{
		//灵敏度
		Data.LingMinDu = 0.03f + (int)(SensitivitySlider.sliderValue * 100) * 0.01f;
		SensitivityVauleText.text = "Adjust Sensitivity:     " + Data.LingMinDu ;
	}
	
	public void  OnIntelligent ()
	{
		// The inverse of the slider set in ShowMenuBase, e.g. 0.5 gives intelligence 51.
		Data.DiRenZhiLi = 1 + (int)(IntelligentSlider.sliderValue * 100);
		IntelligentText.text = "Terrorist Intelligent:          [00ff00]" + Data.DiRenZhiLi + "[-]" ;
	}
}
