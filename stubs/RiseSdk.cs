// Stand-in for the RiseSdk ad SDK: it shows no ads; OnExit quits the application, as the SDK's exit does.
using UnityEngine;

public class RiseSdk
{
	public static RiseSdk Instance = new RiseSdk ();

	public void ShowAd (string tag)
	{
	}

	public void ShowBanner (int position)
	{
	}

	public void CloseBanner ()
	{
	}

	public void OnExit ()
	{
		Application.Quit ();
	}
}
