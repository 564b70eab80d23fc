using System;

/// <summary>
/// Settings of the challenge mode, a field of UIMenuBase; the scripts read none of them.
/// </summary>
[Serializable]
public class ChallageModel
{
}
