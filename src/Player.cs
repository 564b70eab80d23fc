using UnityEngine;

/// <summary>
/// The player on "_Player". The HUD sets the isPressed flags and each frame takes them: reload,
/// scope (the sniper rifles only) and jump. It starts each round on "startGame", changes gun on
/// "switchWeapon", and offers the revive panel once when life reaches 0.
/// </summary>
public class Player : MonoBehaviour
{
	public static bool isSight = false;
	public static bool isPressedReload = false;
	public static bool isPressedJump = false;
	public static bool isPressedSight = false;
	public static int CurLifeValue = 100;
	public static bool isGameOver = false;
	public bool IsSquat = false;
	const float JumpHeight = 1f;
	const float JumpTime = 0.6f;
	float jumpStart = -1;
	float groundY;

	void Start ()
	{
		Messenger.AddListener ("startGame", new Callback (StartGame));
		Messenger<int>.AddListener ("switchWeapon", new Callback<int> (SwitchWeapon));
	}

	void StartGame ()
	{
		CurLifeValue = 100;
		isGameOver = false;
		isSight = false;
		Data.JiShaShu = 0;
		Data.KillCount = 0;
		Data.HeadShotCount = 0;
		Data.RewardCoins = 0;
		Data.RewardScores = 0;
		Data.CustomWaveJiShaShu = 0;
		if (Data.MoShi == Data.Mode.Level) {
			Data.RenWuJiShaShu = UIMenuBase._instance.gameLevelDates [UIMenuBase.CurrentSelectLevel - 1].EnemyNums;
		} else {
			UIGameIn.instance.InitRank ();
		}
		UIGameIn.instance.timeOutArmed = true;
		Messenger<bool>.Broadcast ("ShowPlay", true);
		Messenger.Broadcast ("updatePlayData");
	}

	void SwitchWeapon (int id)
	{
		Data.ShiYongQiang = id;
		isSight = false;
		Messenger.Broadcast ("updatePlayData");
	}

	// 蹲下
	public void DoHide ()
	{
		IsSquat = true;
	}

	// 站起
	public void DoNoHide ()
	{
		IsSquat = false;
	}

	void Update ()
	{
		int gun = Data.ShiYongQiang;
		if (isPressedReload) {
			isPressedReload = false;
			// A full magazine comes from one clip, while the gun is not full and a clip is left.
			if (Data.QiangZiDan [gun] < Data.YiheZidanShu [gun] && Data.DanHeShangXian [gun] > 0) {
				Data.QiangZiDan [gun] = Data.YiheZidanShu [gun];
				Data.BaoCunZiDanJia (gun, Data.DanHeShangXian [gun] - 1);
			}
			Messenger.Broadcast ("updatePlayData");
		}
		if (isPressedSight) {
			isPressedSight = false;
			if (gun == (int)Data.GunType.SnipeRifle1 || gun == (int)Data.GunType.SnipeRifle2) {
				isSight = !isSight;
			}
			Messenger.Broadcast ("updatePlayData");
		}
		if (isPressedJump) {
			isPressedJump = false;
			if (jumpStart < 0) {
				jumpStart = Time.time;
				groundY = transform.position.y;
			}
			Messenger.Broadcast ("updatePlayData");
		}
		if (jumpStart >= 0) {
			// Rises and falls back along a parabola; there is no physics engine to do it.
			float t = (Time.time - jumpStart) / JumpTime;
			Vector3 p = transform.position;
			p.y = t >= 1 ? groundY : groundY + JumpHeight * 4 * t * (1 - t);
			transform.position = p;
			if (t >= 1) {
				jumpStart = -1;
			}
		}
		if (CurLifeValue <= 0 && !isGameOver) {
			isGameOver = true;
			Messenger.Broadcast ("ShowRevive");
		}
	}
}
