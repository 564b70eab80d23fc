using UnityEngine;

/// <summary>
/// Shows the model of one gun in the weapons panel; -1 hides them all.
/// </summary>
public class Show3dGunsCtrl : MonoBehaviour
{
	public static Show3dGunsCtrl instance;
	public GameObject[] Guns;

	void Awake ()
	{
		instance = this;
	}

	public void ShowGunById (int id)
	{
		for (int i = 0; i < Guns.Length; i++) {
			Guns [i].SetActive (i == id);
		}
	}
}
