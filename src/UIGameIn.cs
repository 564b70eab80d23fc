/*
 * Drives the in-game HUD. It shows and hides the controls, mirrors ammo, health, coins, kills and
 * headshots from the static Data and Player state, and turns named button presses into Player
 * flags, "switchWeapon" broadcasts and coin purchases. Start registers the Messenger listeners.
 * ShowPlayUI begins a round and starts the ShowGameTime coroutine, which refreshes TimeCount every
 * frame. Update reads TimeCount to broadcast "showGameOver" once per round, using the timeOutArmed
 * latch. Several handlers also advance TutorialManager.TutorialIndex and persist it under the
 * "TUTORIAL" PlayerPrefs key, and Update locks or unlocks the HUD buttons from that index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGameIn : MonoBehaviour
{  
  public GameObject GameInUI;
  public UISlider CameraFovSlider;
  public GameObject PauseBtn;
  public GameObject SwitchBtn;
  public GameObject SquatBtn;
  public GameObject StandBtn;
  public GameObject ReloadBtn;
  public GameObject SimpleTutorial;
  public UILabel GunClipText;
  public UILabel MedicalCountText;
  public UILabel CoinCountText;
  public UISlider BloodSlider;
  public UILabel BloodVauleText;
  public UILabel GrenadeCountText;
  public UILabel KillCountText;
  public UISprite MedicalSprite;
  public UISprite ClipSprite;
  public UISprite GrenadeSprite;
  public UILabel TimeText;
  public UILabel UserHeadShot;

  /// <summary>
  /// Slider value at which the camera field of view was last applied; DoCameraFovS measures slider
  /// movement against it.
  /// </summary>
  private float startCameraFovV;
  private Player player;
  /// <summary>
  /// Per-sprite time of the last colour toggle, so each blinking icon keeps its own half-second
  /// clock.
  /// </summary>
  private Dictionary<UISprite, float> blinkTimes = new Dictionary<UISprite, float>();
  /// <summary>
  /// Time.time of the last accepted weapon switch, used to ignore switch presses less than 1 s
  /// apart.
  /// </summary>
  private float switchWeaponTime = 0;
  /// <summary>
  /// Time.time at which the round clock started; ShowGameTime subtracts it to get elapsed seconds.
  /// </summary>
  private float playGameTime = 0;

  /// <summary>
  /// One-shot latch for the timeout game-over. It is cleared after "showGameOver" is broadcast so
  /// that Update does not broadcast it again on every later frame, and by UIGameOver once a round
  /// ends. Player sets it back to true when a round starts.
  /// </summary>
  public bool timeOutArmed = true;

  /// <summary>
  /// Whole seconds since StartShowTime, rewritten every frame by ShowGameTime and read by Update
  /// and UseTimeToOverGame for the timeout checks.
  /// </summary>
  public int TimeCount = 0;
  private GameLevelData levelData;

  public GameObject MiniMap;
  public KGFMapSystem kGFMapSystem;

  /// <summary>
  /// The level's time limit in whole seconds, cached by ShowGameTime while a timed level is
  /// counting down.
  /// </summary>
  private int CountDown = 0;

  /// <summary>
  /// True when the level allows at most one gun type. It is set only in ShowPlayUI and
  /// decides whether the switch button is hidden again after a switch or shown while holding a
  /// grenade.
  /// </summary>
  private bool gunsBtnOFFAndON;//重新检测可用枪支数量，开关武器切换按钮！

  /// <summary>
  /// Headshot count at which the scale animation last played, so it plays once per new headshot
  /// rather than on every refresh.
  /// </summary>
  private int HeadShotTemp = 0;

  /// <summary>
  /// HUD buttons that the tutorial locks and unlocks as a group; FireBtn is handled alongside them.
  /// </summary>
  public UIButton[] GameInButtons;
  public UIButton FireBtn;
  public GameObject Ranking;

  public UILabel levelNum;

  /// <summary>
  /// Index into Names that InitRank advances in steps of two to pick the nine rival names.
  /// </summary>
  int NamePoint = 0;
  public string[] Names = new string[] { "Tom", "Tony", "Jack", "Jay",
            "Michelle", "James", "Crystal",
            "George", "Matilda", "Salvatore",
            "Hatch", "Harry", "Hare", "Hanna",
            "Jinx", "Vayne", "Ezreal",
            "Goss", "Grace", "Freek", "Griggs" };
  /// <summary>
  /// The nine rival names shown in ranking rows 1 to 9; row 0 is always the player.
  /// </summary>
  public string[] RankName = new string[9];
  /// <summary>
  /// Ranking rows; InitRank reads indices 0 to 9, so ten rows are expected.
  /// </summary>
  public GameObject[] rankings;
  public GameObject LeadRank;
  /// <summary>
  /// Restyles the LeadRank row for rank j: ranks 1, 2 and 3 get their own label colour and the
  /// "r1", "r2" or "r3" badge sprite, and any other value gets white labels and an empty sprite
  /// name.
  /// </summary>
  public void RushColor(int j)
  {
    if (j == 1)
    {
      LeadRank.transform.FindChild("name").transform.GetComponent<UILabel>().color = new Color32(241, 255, 0, 255);
      LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().color = new Color32(241, 255, 0, 255);
      LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().color = new Color32(241, 255, 0, 255);
      LeadRank.transform.FindChild("Kill").transform.GetComponent<UILabel>().color = new Color32(241, 255, 0, 255);
      LeadRank.transform.FindChild("sprite").transform.GetComponent<UISprite>().spriteName = "r1";
    }
    else if (j == 2)
    {
      LeadRank.transform.FindChild("name").transform.GetComponent<UILabel>().color = new Color32(9, 255, 0, 255);
      LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().color = new Color32(9, 255, 0, 255);
      LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().color = new Color32(9, 255, 0, 255);
      LeadRank.transform.FindChild("Kill").transform.GetComponent<UILabel>().color = new Color32(9, 255, 0, 255);
      LeadRank.transform.FindChild("sprite").transform.GetComponent<UISprite>().spriteName = "r2";
    }
    else if (j == 3)
    {
      LeadRank.transform.FindChild("name").transform.GetComponent<UILabel>().color = new Color32(0, 139, 255, 255);
      LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().color = new Color32(0, 139, 255, 255);
      LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().color = new Color32(0, 139, 255, 255);
      LeadRank.transform.FindChild("Kill").transform.GetComponent<UILabel>().color = new Color32(0, 139, 255, 255);
      LeadRank.transform.FindChild("sprite").transform.GetComponent<UISprite>().spriteName = "r3";
    }
    else
    {
      LeadRank.transform.FindChild("name").transform.GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
      LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
      LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
      LeadRank.transform.FindChild("Kill").transform.GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
      LeadRank.transform.FindChild("sprite").transform.GetComponent<UISprite>().spriteName = "";
    }
  }
  /// <summary>
  /// Resets the leaderboard at round start: the player leads with zero kills, and the other nine
  /// rows get names drawn from Names.
  /// </summary>
  public void InitRank()
  {
    LeadRank.transform.FindChild("name").transform.GetComponent<UILabel>().text = "you";
    LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().text = "0";
    LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().text = "1";
    RushColor(1);

    // Random.Range with int arguments excludes the upper bound, so the start index is 0 to
    // Names.Length - 2.
    NamePoint = Random.Range(0, Names.Length - 1);
    for (int i = 0; i < 9; i++)
    {
      // Steps two names at a time and wraps past the end. With 21 names and a start of 19, the
      // first step gives 21, which wraps to 0, so the next pick is Names[0].
      NamePoint += 2;
      if (NamePoint > Names.Length - 1)
      {
        NamePoint -= Names.Length;
      }
      RankName[i] = Names[NamePoint];
    }

    // Row 0 is labelled "you", and row i takes RankName[i - 1]; every row's kill count starts at
    // 0.
    for (int i = 0; i < 10; i++)
    {
      rankings[i].transform.FindChild("KillCount").transform.GetComponent<UILabel>().text = "" + 0;
      if (i == 0)
      {
        rankings[i].transform.FindChild("name").transform.GetComponent<UILabel>().text = "you";
      }
      else
      {
        rankings[i].transform.FindChild("name").transform.GetComponent<UILabel>().text = RankName[i - 1];
      }
    }
  }
  public GameObject GameBeginUI;
  public UILabel HeadShotNum;
  public UILabel KilledNum;
  public UILabel TimeNum;
  public UILabel UseGuns;
  public GameObject HeadShot;
  public GameObject addone;
  public GameObject MineDesmantle;

  public static bool isDesmantle = false;

  public ShowRevive ReviveUI;

  /// <summary>
  /// Forwards the "ShowRevive" message to the revive panel.
  /// </summary>
  public void ShowRevive()
  {
    ReviveUI.Show();
  }
  public void ReviveVideoBack(bool b)
  {
    ReviveUI.ReviveVideoBack(b);
  }

  public static UIGameIn instance = null;
  /// <summary>
  /// Registers this HUD as the static instance and subscribes it to the Messenger events that open
  /// the HUD, refresh its data and drive the revive panel.
  /// </summary>
  void Start()
  {
    instance = this;
    Messenger<bool>.AddListener("ShowPlay", ShowPlayUI);
    Messenger.AddListener("updatePlayData", UpdateGameInData);
    // Records the slider's starting value so that DoCameraFovS reacts only to real movement.
    startCameraFovV = CameraFovSlider.sliderValue;
    // Maps the slider's 0 to 1 range linearly onto ZuiXiaoShiJiao to ZuiDaShiJiao; a slider at 0.5
    // gives the midpoint of the two.
    Data.ShiJiao = CameraFovSlider.sliderValue * (Data.ZuiDaShiJiao - Data.ZuiXiaoShiJiao) + Data.ZuiXiaoShiJiao;
    Messenger.AddListener("ShowRevive", ShowRevive);
    Messenger<bool>.AddListener("ReviveVideoBack", ReviveVideoBack);
  }

  // Update is called once per frame
  void Update()
  {
    // Shows the short tutorial only once, at tutorial step 4, and only after the level briefing is
    // closed. Data.descCount is saved before the panel shows, so the panel does not reopen on
    // later frames.
    if (GameInUI.activeSelf)
    {
      if (!GameBeginUI.activeSelf)
      {
        if (TutorialManager.TutorialIndex == 4 && Data.descCount < 1)
        {
          Data.saveDescCount(Data.descCount + 1);

          SimpleTutorial.SetActive(true);
          for (int i = 0; i < GameInButtons.Length; i++)
          {
            GameInButtons[i].isEnabled = false;
            FireBtn.isEnabled = false;
          }
          // HideSimpleTutorial closes the panel after 5 s, re-enables the buttons and advances the
          // step.
          Invoke("HideSimpleTutorial", 5f);
        }
        else
        {
          if (!SimpleTutorial.activeSelf)
          {
            SimpleTutorial.SetActive(false);
          }
        }
      }
    }
    if (GameInUI.activeInHierarchy)
    {
      if (Data.MoShi == Data.Mode.Level)
      {
        // During the level mode's tutorial, steps 4, 5, 11 and 14 lock every HUD button including
        // fire. Every other step re-enables them each frame, which overrides any other code that
        // disables them.
        if (TutorialManager.TutorialIndex == 5 || TutorialManager.TutorialIndex == 11 || TutorialManager.TutorialIndex == 14 || TutorialManager.TutorialIndex == 4)
        {
          for (int i = 0; i < GameInButtons.Length; i++)
          {
            GameInButtons[i].isEnabled = false;
            FireBtn.isEnabled = false;
          }
        }
        else
        {
          for (int i = 0; i < GameInButtons.Length; i++)
          {
            GameInButtons[i].isEnabled = true;
            FireBtn.isEnabled = true;
          }
        }
      }
    }
    if (GameInUI.activeInHierarchy)
    {
      // The minimap is hidden while an overlay is up or the level mode's tutorial is unfinished
      // (index below 16). The tutorial panel is reopened only while the player is alive.
      if (GameBeginUI.activeSelf || SimpleTutorial.activeSelf || UIGameOver._instance.GameOverUI.activeSelf || (Data.MoShi == Data.Mode.Level && TutorialManager.TutorialIndex < 16))
      {
        kGFMapSystem.gameObject.SetActive(false);
        if (Data.MoShi == Data.Mode.Level && TutorialManager.TutorialIndex < 16 && Player.CurLifeValue > 0 && !UIMainMenu.instance.TutorialPanel.activeSelf)
        {
          UIMainMenu.instance.TutorialPanel.SetActive(true);
        }
      }
      else
      {
        kGFMapSystem.gameObject.SetActive(true);
      }
    }
    else
    {
      kGFMapSystem.gameObject.SetActive(false);
    }
    // In the custom mode the ranking panel gives way to the zoom slider while the scope is open.
    if (Data.MoShi == Data.Mode.Custom && GameInUI.activeInHierarchy && !UIGameOver._instance.GameOverUI.activeSelf && !GameBeginUI.activeSelf)
    {
      if (CameraFovSlider.gameObject.activeSelf)
      {
        Ranking.SetActive(false);
      }
      else
      {
        Ranking.SetActive(true);
      }
    }
    // The level mode ends on its level time limit. Any other mode, or a level that already shows
    // game over, compares elapsed seconds with RenWuXianShi instead. The latch timeOutArmed stops a
    // repeated broadcast.
    if (Data.MoShi == Data.Mode.Level && !UIGameOver._instance.GameOverUI.activeSelf)
    {
      // A TimeCount of 0 means the clock has not yet reached its first whole second, so the check
      // is skipped.
      if (TimeCount > 0)
      {
        UseTimeToOverGame();
      }
    }
    else
    {
      // Non-level modes time out once elapsed seconds exceed RenWuXianShi, but not while the
      // level-select screen is open.
      if (TimeCount > Data.RenWuXianShi && !UIMenuBase._instance.SelectLevelUI.activeSelf && timeOutArmed)
      {
        Messenger<bool>.Broadcast("showGameOver", false);
        timeOutArmed = false;
      }
    }
    // Everything below applies only during active play: the scope controls and the empty-stock
    // blinking.
    if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY)
    {
      return;
    }

    // Opening the scope shows the zoom slider and hides the switch and pause buttons; closing it
    // reverses this.
    if (Player.isSight && !CameraFovSlider.gameObject.active)
    {
      CameraFovSlider.gameObject.SetActive(true);
      SwitchBtn.gameObject.SetActive(false);
      PauseBtn.gameObject.SetActive(false);
    }
    else if (!Player.isSight && CameraFovSlider.gameObject.active)
    {
      // When the scope closes in the level mode, the switch button comes back only if the level
      // allows more than one gun type.
      if (Data.MoShi == Data.Mode.Level)
      {
        int count = 0;
        // CurrentSelectLevel is 1-based, hence the - 1 when indexing the level table.
        levelData = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
        CameraFovSlider.gameObject.SetActive(false);
        for (int i = 0; i < levelData.guns.Length; i++)
        {
          if (levelData.guns[i] == 1)
          {
            count++;
          }
        }
        if (count <= 1)
        {
          SwitchBtn.gameObject.SetActive(false);
        }
        else
        {
          SwitchBtn.gameObject.SetActive(true);
        }
      }
      else
      {
        CameraFovSlider.gameObject.SetActive(false);
        SwitchBtn.gameObject.SetActive(true);
      }
      PauseBtn.gameObject.SetActive(true);
    }

    //血包高亮显示
    SpriteColorBlink(MedicalSprite, Data.YaoXiangShu);

    // The grenade's stock blinks on the grenade icon instead of the clip icon.
    if (Data.ShiYongQiang == (int)Data.GunType.Grenade)
    {
      SpriteColorBlink(GrenadeSprite, Data.DanHeShangXian[Data.ShiYongQiang]);
    }
    else
    {
      SpriteColorBlink(ClipSprite, Data.DanHeShangXian[Data.ShiYongQiang]);
    }
  }

  /// <summary>
  /// Toggles the sprite between white and red every 0.5 s while count is zero or less. A sprite
  /// whose colour is neither white nor red first becomes red. Each sprite keeps its own clock, so
  /// two sprites can blink together.
  /// </summary>
  public void SpriteColorBlink(UISprite ss, int count)
  {
    // Nothing happens while stock remains, so the sprite keeps whatever colour it last had.
    if (count <= 0)
    {
      float timeTemp;
      // A sprite with no entry yet reads 0, so its first blink comes as soon as Time.time passes
      // 0.5.
      blinkTimes.TryGetValue(ss, out timeTemp);
      if (Time.time - timeTemp > 0.5f)
      {
        blinkTimes[ss] = Time.time;
        if (ss.color == Color.white)
        {
          ss.color = Color.red;
        }
        else
        {
          ss.color = Color.white;
        }
      }
    }
  }

  /// <summary>
  /// Target of the Invoke in the pause branch, so the pause screen opens through Invoke rather than
  /// being called inline.
  /// </summary>
  void ShowPauseDelay()
  {
    UIGamePause.instance.ShowPauseUI(true);
  }
  //按钮鼠标事件 括号中参数名称必须和使用的button的名称一致
  public void GameInBtnClick(string btnname)
  {
    // Dispatches on the button's name; a name that matches no branch does nothing. Most branches
    // set a Player flag or broadcast, and then UpdateGameInData refreshes the HUD.
    if ("ReloadBtn".Equals(btnname))
    {
      // Player picks up this one-shot flag; pressing reload during tutorial step 7 moves the
      // tutorial to step 8.
      Player.isPressedReload = true;
      if (TutorialManager.TutorialIndex == 7)
      {
        TutorialManager.TutorialIndex++;
        PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
      }
    }
    else if ("JumpBtn".Equals(btnname))
    {
      Player.isPressedJump = true;
    }
    else if ("SlightBtn".Equals(btnname))
    {
      Player.isPressedSight = true;
      // Only the sniper rifles handle scoping here. While scoped, the squat and reload buttons
      // follow the player's crouch state, and both are hidden when unscoped.
      if (Data.ShiYongQiang <= (int)Data.GunType.SnipeRifle2 && Data.ShiYongQiang >= (int)Data.GunType.SnipeRifle1)//开镜瞄准击杀枪械推送机制
      {
        if (TutorialManager.TutorialIndex == 10)
        {
          TutorialManager.TutorialIndex++;
          PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
        }
        if (Player.isSight)
        {
          // A destroyed object tests false in Unity, so this also re-finds a player that was
          // destroyed and recreated.
          if (!player)
          {
            player = GameObject.Find("_Player").GetComponent<Player>();
          }
          SquatBtn.SetActive(player.IsSquat);
          ReloadBtn.SetActive(!player.IsSquat);
        }
        else
        {
          SquatBtn.SetActive(false);
          ReloadBtn.SetActive(false);
        }
      }
    }
    else if ("PauseBtn".Equals(btnname))
    {
      //暂停按鈕点击
      RiseSdk.Instance.ShowAd("pause");
      // Schedules ShowPauseDelay with a zero delay instead of calling it directly, after the
      // "pause" ad request.
      Invoke("ShowPauseDelay", 0f);
    }
    else if ("SquatBtn".Equals(btnname))
    {
      SquatBtn.SetActive(false);
      StandBtn.SetActive(true);
      if (!player)
      {
        player = GameObject.Find("_Player").GetComponent<Player>();
      }
      if (player)
      {
        player.DoNoHide();
      }
    }
    else if ("StandBtn".Equals(btnname))
    {
      SquatBtn.SetActive(true);
      StandBtn.SetActive(false);
      if (!player)
      {
        player = GameObject.Find("_Player").GetComponent<Player>();
      }
      if (player)
      {
        player.DoHide();
      }
    }
    else if ("SwitchBtn".Equals(btnname))
    {
      // Ignores presses less than 1 s after the last accepted switch and any press after game
      // over.
      if (Time.time - switchWeaponTime > 1f && !Player.isGameOver)
      {
        if (Data.MoShi == Data.Mode.Level)
        {
          // In the level mode, a level that allows at most one gun type hides the switch button
          // again once it is used.
          levelData = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
          if (gunsBtnOFFAndON)
          {
            SwitchBtn.SetActive(false);
          }
        }
        // Each accepted switch resets the stance buttons to show StandBtn.
        switchWeaponTime = Time.time;
        SquatBtn.SetActive(false);
        StandBtn.SetActive(true);

        // The cycle order is the sniper rifles, then the pistol, then the machine guns (AK47 to
        // Aug), then back to the sniper. In the level mode, each step skips any type that
        // levelData.guns disallows: index 0 is the pistol, index 1 is the current machine gun, and
        // index 2 is the current scoped gun.
        if (Data.ShiYongQiang <= (int)Data.GunType.SnipeRifle2 && Data.ShiYongQiang >= (int)Data.GunType.SnipeRifle1)//手枪切换
        {
          if (Data.MoShi == Data.Mode.Level)
          {
            if (levelData.guns[0] == 1)
            {
              Messenger<int>.Broadcast("switchWeapon", (int)Data.GunType.Pistol);

            }
            else if (levelData.guns[0] == 0 && levelData.guns[1] == 1)
            {
              Messenger<int>.Broadcast("switchWeapon", Data.DangQianJiQiang);
            }
          }
          else
          {
            Messenger<int>.Broadcast("switchWeapon", (int)Data.GunType.Pistol);
          }

        }
        else if (Data.ShiYongQiang >= (int)Data.GunType.AK47 && Data.ShiYongQiang <= (int)Data.GunType.Aug)
        {
          if (Data.MoShi == Data.Mode.Level)
          {
            if (levelData.guns[2] == 1)
            {
              Messenger<int>.Broadcast("switchWeapon", Data.DangQianJuJiQiang);
              if (TutorialManager.TutorialIndex == 9)
              {
                TutorialManager.TutorialIndex++;
                PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
              }
            }
            else if (levelData.guns[2] == 0 && levelData.guns[0] == 1)
            {
              Messenger<int>.Broadcast("switchWeapon", (int)Data.GunType.Pistol);
            }
          }
          else
          {
            Messenger<int>.Broadcast("switchWeapon", Data.DangQianJuJiQiang);
            if (TutorialManager.TutorialIndex == 9)
            {
              TutorialManager.TutorialIndex++;
              PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
            }
          }

        }
        else if (Data.ShiYongQiang == (int)Data.GunType.Pistol)//微冲切换
        {
          if (Data.MoShi == Data.Mode.Level)
          {
            if (levelData.guns[1] == 1)
            {
              Messenger<int>.Broadcast("switchWeapon", Data.DangQianJiQiang);
            }
            else if (levelData.guns[1] == 0 && levelData.guns[2] == 1)
            {
              Messenger<int>.Broadcast("switchWeapon", Data.DangQianJuJiQiang);
            }
          }
          else
          {
            Messenger<int>.Broadcast("switchWeapon", Data.DangQianJiQiang);
          }
        }
        else //手雷切换
        {
          if (Data.MoShi == Data.Mode.Level)
          {
            if (levelData.guns[1] == 1)
            {
              Messenger<int>.Broadcast("switchWeapon", Data.DangQianJiQiang);
            }
            else if (levelData.guns[1] == 0 && levelData.guns[2] == 1)
            {
              Messenger<int>.Broadcast("switchWeapon", Data.DangQianJuJiQiang);
            }
            else if (Data.ShiYongQiang == (int)Data.GunType.Grenade && gunsBtnOFFAndON)
            {
              if (levelData.guns[0] == 1)
              {
                Messenger<int>.Broadcast("switchWeapon", (int)Data.GunType.Pistol);
              }
              else if (levelData.guns[1] == 1)
              {
                Messenger<int>.Broadcast("switchWeapon", Data.DangQianJiQiang);
              }
              else if (levelData.guns[2] == 1)
              {
                Messenger<int>.Broadcast("switchWeapon", Data.DangQianJuJiQiang);
              }
            }
          }
          else
          {
            Messenger<int>.Broadcast("switchWeapon", Data.DangQianJiQiang);
          }
        }

        //更新UI
        UpdateGameInData();

      }
    }
    else if ("ClipBtn".Equals(btnname))
    {
      //点击购买
      int count = ClickBuy(5, Data.ZidanJiage[Data.ShiYongQiang]);
      // ClickBuy may return fewer than 5 when coins run short; zero means nothing was bought and
      // nothing changes.
      if (count != 0)
      {
        Data.BaoCunZiDanJia(Data.ShiYongQiang, Data.DanHeShangXian[Data.ShiYongQiang] + count);
        UpdateGameInData();
      }

    }
    else if ("MedicalBtn".Equals(btnname))
    {
      //点击购买
      if (Data.YaoXiangShu > 0)
      {
        // A medkit is used only below full health. At full health the press returns early, so no
        // medkit is spent and the HUD is not refreshed.
        if (Player.CurLifeValue < 100)
        {
          if (TutorialManager.TutorialIndex == 8)
          {
            TutorialManager.TutorialIndex++;
            PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
          }
          AudioManager.instance.DrinkMedkitSound();
          // Heals 40 and caps at 100: at 75 health the sum is 115, which is stored as 100.
          Player.CurLifeValue = Player.CurLifeValue + 40;
          if (Player.CurLifeValue > 100)
          {
            Player.CurLifeValue = 100;
          }
          // The -= decrements Data.YaoXiangShu before the new count is saved.
          Data.BaoCunYaoXiang(Data.YaoXiangShu -= 1);
        }
        else
        {
          return;
        }
      }
      else
      {
        // With no medkits left, the same button buys up to 5 at YaoXiangJiage each.
        int count = ClickBuy(5, Data.YaoXiangJiage);
        if (count != 0)
        {
          Data.BaoCunYaoXiang(Data.YaoXiangShu + count);
        }
      }
      UpdateGameInData();
    }
    else if ("okBtn".Equals(btnname))
    {
      GameBeginUI.SetActive(false);
      if (TutorialManager.TutorialIndex == 3)
      {
        TutorialManager.TutorialIndex += 1;
        PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
      }
      // Resumes time, which ShowPlayUI froze while the level briefing was shown.
      Time.timeScale = 1;
    }
    else if ("GrenadeBtn".Equals(btnname))
    {
      // The first press equips the grenade. Once it is equipped, later presses buy one grenade
      // instead.
      if (Data.ShiYongQiang != (int)Data.GunType.Grenade)
      {
        Messenger<int>.Broadcast("switchWeapon", (int)Data.GunType.Grenade);
        if (TutorialManager.TutorialIndex == 13)
        {
          TutorialManager.TutorialIndex += 1;
          PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
        }
        // In a level with at most one gun type, the switch button is shown while holding the
        // grenade, so the player can switch back.
        if (gunsBtnOFFAndON)
        {
          SwitchBtn.SetActive(true);
        }
      }
      else
      {
        int count = ClickBuy(1, Data.ZidanJiage[(int)Data.GunType.Grenade]);
        if (count != 0)
        {
          Data.BaoCunZiDanJia((int)Data.GunType.Grenade, Data.DanHeShangXian[(int)Data.GunType.Grenade] + count);
          UpdateGameInData();
        }
      }
    }
  }

  //刷新游戏界面上的数据
  public void UpdateGameInData()
  {
    // Rewrites every HUD counter from the shared Data and Player state. It runs on the
    // "updatePlayData" message and after each purchase or switch here.
    if (Data.ShiYongQiang == (int)Data.GunType.Grenade)
    {
      GunClipText.text = "" + 0;
    }
    else
    {
      // Shows loaded rounds over the stored count, for example "12/3".
      GunClipText.text = "" + Data.QiangZiDan[Data.ShiYongQiang] + "/" + Data.DanHeShangXian[Data.ShiYongQiang];
    }
    MedicalCountText.text = "" + Data.YaoXiangShu;
    CoinCountText.text = "" + Data.JinBiShu;
    // Health is on a 0 to 100 scale, so multiplying by 0.01 fills the slider; 40 health gives 0.4.
    BloodSlider.sliderValue = Player.CurLifeValue * 0.01f;
    BloodVauleText.text = Player.CurLifeValue + "/100";

    // The grenade total counts each stored box at YiheZidanShu grenades plus the loaded ones: 2
    // boxes of 1 with 1 loaded shows 3.
    GrenadeCountText.text = "" + (Data.DanHeShangXian[(int)Data.GunType.Grenade] * Data.YiheZidanShu[(int)Data.GunType.Grenade] + Data.QiangZiDan[(int)Data.GunType.Grenade]);
    
    if (Data.MoShi == Data.Mode.Custom)
    {
      KillCountText.text = Data.CustomWaveJiShaShu + "/" + Data.CustomWaveShu;
      // The pop animation plays only when the headshot count has changed and is nonzero; the label
      // is rewritten in both cases.
      if (HeadShotTemp != Data.HeadShotCount && Data.HeadShotCount != 0)
      {
        UserHeadShot.text = "" + Data.HeadShotCount;
        TweenScalePanel1.instance.ScaleSprite();
        HeadShotTemp = Data.HeadShotCount;
      }
      else
      {
        UserHeadShot.text = "" + Data.HeadShotCount;
      }
    }
    else
    {
      KillCountText.text = Data.JiShaShu + "/" + Data.RenWuJiShaShu;
      if (HeadShotTemp != Data.HeadShotCount && Data.HeadShotCount != 0)
      {
        UserHeadShot.text = "" + Data.HeadShotCount;
        TweenScalePanel1.instance.ScaleSprite();
        HeadShotTemp = Data.HeadShotCount;
      }
      else
      {
        UserHeadShot.text = "" + Data.HeadShotCount;
      }
    }
  }

  /// <summary>
  /// Fills the briefing from the selected level. CurrentSelectLevel is 1-based. Any gun combination
  /// not matched above names each allowed gun.
  /// </summary>
  public void InitGameBegin()
  {
    GameLevelData levelData = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
    HeadShotNum.text = "" + levelData.HitHeadNums;
    KilledNum.text = "" + levelData.EnemyNums;
    levelNum.text = "" + UIMenuBase.CurrentSelectLevel;
    TimeNum.text = "" + levelData.Times;
    if (levelData.guns[0] == 1 && levelData.guns[1] == 1 && levelData.guns[2] == 1)
    {
      UseGuns.text = "ALL";
    }
    else if (levelData.guns[0] == 1 && levelData.guns[1] == 0 && levelData.guns[2] == 0)
    {
      UseGuns.text = "pistol";
    }
    else if (levelData.guns[0] == 0 && levelData.guns[1] == 1 && levelData.guns[2] == 0)
    {
      UseGuns.text = "Submachine gun";
    }
    else
    {
      // Joins the name of each allowed gun and trims the trailing space; a pistol and sniper level
      // reads "pistol sniper fifle".
      UseGuns.text = ((levelData.guns[0] == 1 ? "pistol " : "") + (levelData.guns[1] == 1 ? "Submachine gun " : "") + (levelData.guns[2] == 1 ? "sniper fifle" : "")).Trim();
    }
  }

  /// <summary>
  /// Starting play saves the sensitivity settings and sets state to GAME_PLAY. The level mode then
  /// shows the briefing with timeScale at 0. Because ShowGameTime counts Time.time, which does not
  /// advance while timeScale is 0, the briefing pause is not counted.
  /// </summary>
  public void ShowPlayUI(bool bShow)
  {
    if (bShow)
    {
      // Saves the current sensitivity and enemy settings as play begins.
      Data.BaoCunLingMinDu(Data.LingMinDu);
      Data.BaoCunDiRenZhiLi(Data.DiRenZhiLi);
      Data.YouxiZhuangTai = Data.GState.GAME_PLAY;
      GameInUI.SetActive(true);
      SquatBtn.SetActive(false);
      StandBtn.SetActive(true);
      if (Data.MoShi == Data.Mode.Custom)
      {
        TimeText.transform.parent.gameObject.SetActive(true);
        Ranking.SetActive(true);
        StartShowTime();
        SwitchBtn.gameObject.SetActive(true);
      }
      else
      {
        TimeText.transform.parent.gameObject.SetActive(true);
        Ranking.SetActive(false);
        InitGameBegin();
        GameBeginUI.SetActive(true);
        StartShowTime();
        // Freezes time behind the briefing; the "okBtn" branch sets timeScale back to 1.
        Time.timeScale = 0;
        int count = 0;
        levelData = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
        for (int i = 0; i < levelData.guns.Length; i++)
        {
          if (levelData.guns[i] == 1)
          {
            count++;
          }
        }
        // Records whether the level allows at most one gun type; the switch and grenade handlers
        // read this flag later.
        if (count <= 1)
        {
          SwitchBtn.gameObject.SetActive(false);
          gunsBtnOFFAndON = true;
        }
        else
        {
          SwitchBtn.gameObject.SetActive(true);
          gunsBtnOFFAndON = false;
        }
      }
    }
    else
    {
      GameInUI.SetActive(false);
    }
  }
  //拉动了摄像载fov的滑动条
  public void DoCameraFovS()
  {
    // Ignores slider changes smaller than 0.05 from the last applied value. A larger move sets the
    // main camera's field of view to ZuiXiaoShiJiao plus 37 per unit of slider.
    if (Mathf.Abs(startCameraFovV - CameraFovSlider.sliderValue) >= 0.05f)
    {
      Data.ShiJiao = CameraFovSlider.sliderValue * 37f + Data.ZuiXiaoShiJiao;
      startCameraFovV = CameraFovSlider.sliderValue;
      Camera.mainCamera.fov = Data.ShiJiao;
    }
  }
  //点击购买
  public int ClickBuy(int count, int price)
  {
    // Spends coins for up to count items at price each and returns how many were bought. A full
    // purchase takes count times price. Otherwise it buys as many as the coins cover.
    int ret = count * price;
    if (Data.JinBiShu >= ret)
    {
      Data.BaoCunJinbiShu(Data.JinBiShu - ret);
      Messenger<string>.Broadcast("showKillEnemyMsg", "+" + count + "/-" + ret + " coins");
      return count;
    }
    else
    {
      // Partial purchase: wanting 5 at 10 coins each with 30 coins gives n = 3, which spends 30,
      // and ClickBuy returns 3. With fewer coins than one item, it returns 0 and broadcasts
      // "showMsg" instead.
      int n = Data.JinBiShu / price;
      if (n > 0)
      {
        Data.BaoCunJinbiShu(Data.JinBiShu - n * price);
        Messenger<string>.Broadcast("showKillEnemyMsg", "+" + n + "/-" + n * price + " coins");
        return n;
      }
      else
      {
        Messenger<string>.Broadcast("showMsg", "There is not enough coins.Price:" + price);
        return 0;
      }

    }
  }


  /// <summary>
  /// Invoked 5 s after Update shows the short tutorial: hides it, advances the tutorial from step 4
  /// and unlocks the HUD buttons.
  /// </summary>
  public void HideSimpleTutorial()
  {
    SimpleTutorial.SetActive(false);

    if (TutorialManager.TutorialIndex == 4)
    {
      TutorialManager.TutorialIndex += 1;
      PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
    }

    for (int i = 0; i < GameInButtons.Length; i++)
    {
      GameInButtons[i].isEnabled = true;
      FireBtn.isEnabled = true;
    }
  }
  /// <summary>
  /// Restarts the round clock; stopping by name first keeps a second ShowGameTime coroutine from
  /// running alongside the first.
  /// </summary>
  public void StartShowTime()
  {
    playGameTime = Time.time;
    StopCoroutine("ShowGameTime");
    StartCoroutine("ShowGameTime");
  }
  /// <summary>
  /// Runs every frame until stopped. TimeCount is elapsed whole seconds. In a timed level, the
  /// display counts down from Times, and a tick sound plays once per second for the last 10
  /// seconds, with nextTick tracking the next second that should tick.
  /// </summary>
  IEnumerator ShowGameTime()
  {
    int time = 0;
    // The countdown ticks once for each second from 10 down to 0; each tick lowers nextTick, so a
    // second is never ticked twice across frames.
    float nextTick = 10;
    while (true)
    {
      // Uses Time.time, so frames spent under a timeScale of 0 add nothing to the count.
      time = (int)(Time.time - playGameTime);
      TimeCount = time;
      if (Data.MoShi == Data.Mode.Level && UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].Times > 0)
      {
        CountDown = (int)UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].Times;
        int CountDownTime = CountDown - time;
        // With a 60 s limit at 52 s elapsed, CountDownTime is 8, which is not above nextTick 10,
        // so it ticks and sets nextTick to 7.
        if (CountDownTime <= 10 && CountDownTime <= nextTick && CountDownTime >= 0)
        {
          nextTick = CountDownTime - 1;
          AudioManager.instance.TimeDownAudio();
        }
        // Formats seconds as minutes:seconds, so 125 remaining shows "02:05".
        TimeText.text = string.Format("{0:00}:{1:00}", (CountDown - time) / 60, (CountDown - time) % 60);
      }
      else
      {
        TimeText.text = string.Format("{0:00}:{1:00}", time / 60, time % 60);
      }
      yield return null;
    }
  }

  /// <summary>
  /// Broadcasts game over once when a level's elapsed seconds reach its time limit; a limit of 0
  /// means the level is untimed.
  /// </summary>
  void UseTimeToOverGame()
  {
    if (UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].Times != 0)
    {
      if (UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].Times <= TimeCount && timeOutArmed == true)
      {

        Messenger<bool>.Broadcast("showGameOver", false);
        timeOutArmed = false;
      }
    }
  }
}
