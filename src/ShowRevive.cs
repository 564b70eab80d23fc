using UnityEngine;

/// <summary>
/// The revive panel, offered when the player's life reaches 0; the revive video's answer revives the
/// player or ends the round lost.
/// </summary>
public class ShowRevive : MonoBehaviour
{
	public void Show ()
	{
		gameObject.SetActive (true);
	}

	public void ReviveVideoBack (bool b)
	{
		gameObject.SetActive (false);
		if (b) {
			Player.CurLifeValue = 100;
			Player.isGameOver = false;
			Messenger.Broadcast ("updatePlayData");
		} else {
			Messenger<bool>.Broadcast ("showGameOver", false);
		}
	}
}
