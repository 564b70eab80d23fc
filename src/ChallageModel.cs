using System;

/// <summary>
/// Settings of the challenge mode; the enemies' intelligence starts as Data.DiRenZhiLi does.
/// </summary>
[Serializable]
public class ChallageModel
{
	public float DefaultEnemyIntelligence = 1f;
}
