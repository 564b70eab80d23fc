using System;

/// <summary>
/// One level of the level mode: the map it is played on (an index into UIMenuBase.MapPrefabs), the
/// enemies and headshots it asks for, its time limit in seconds (0 is none) and the guns it allows
/// (pistol, machine gun, sniper; 1 is allowed).
/// </summary>
[Serializable]
public class GameLevelData
{
	public int MapId;
	public int EnemyNums;
	public int HitHeadNums;
	public float Times;
	public int[] guns = new int[3];
}
