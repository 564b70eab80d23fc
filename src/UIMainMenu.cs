/*
 * Runs the main menu and the Android-style Escape key. Update maps Escape to the action that fits
 * the current Data.YouxiZhuangTai, sending it through the same handlers and Messenger channels
 * that the on-screen buttons use. MainMenuBtnClick opens map select, the shop or settings, or
 * exits, and the "ShowMenu" broadcast brings the menu back.
 */
using UnityEngine;

public class UIMainMenu : MonoBehaviour
{
	public GameObject MainMenuUI;
	public static UIMainMenu instance;
	public GameObject TutorialPanel;
	// Use this for initialization
	void Start ()
	{
		instance = this;
		Messenger<string>.AddListener ("MenuBtnResponse", new Callback<string> (MainMenuBtnClick));
		Messenger.AddListener ("ShowMenu", new Callback (ShowMainMenu));
		MainMenuUI.SetActive (true);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// When the state is not listed, such as GAME_PAUSE, Escape does nothing.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			switch (Data.YouxiZhuangTai) {
			case Data.GState.GAME_PLAY:
				UIGameIn.instance.GameInBtnClick ("PauseBtn");
				break;

			case Data.GState.GAME_MENU:
				Messenger<string>.Broadcast ("MenuBtnResponse", "ExitBtn");
				break;

			case Data.GState.GAME_SELECTWEAPON:
			case Data.GState.GAME_SETTING:
			case Data.GState.GAME_SHOP:
			case Data.GState.GAME_STORE:
			case Data.GState.GAME_MAP:
			case Data.GState.GAME_SELECTMAP:
				// Every store-like screen treats Escape as its Back button.
				Messenger<string>.Broadcast ("ResponseStoreBtn", "BackBtn");
				break;

			case Data.GState.GAME_OVER:
				Messenger<string>.Broadcast ("ResponseGameOverBtn", "ShopBtn");
				break;
			}
		}
	}
	
	public void MainMenuBtnClick (string btnname)
	{
		if ("PlayBtn".Equals (btnname)) {
			// Opening map select also sets GAME_SELECTMAP, so the explicit assignment below gives
			// the same state again.
			TutorialPanel.SetActive (true);
			UIMapSelect._instance.ShowMapUI (true);
			MainMenuUI.SetActive (false);
        
			Data.YouxiZhuangTai = Data.GState.GAME_SELECTMAP;
			RiseSdk.Instance.ShowAd ("custom");//特权广告
		
		} else if ("ShopBtn".Equals (btnname)) {
			MainMenuUI.SetActive (false);
			Messenger<Data.GState>.Broadcast ("ShowStore", Data.GState.GAME_SHOP);
		} else if ("SettingBtn".Equals (btnname)) {
			TutorialPanel.SetActive (true);
			MainMenuUI.SetActive (false);
			Messenger<Data.GState>.Broadcast ("ShowStore", Data.GState.GAME_SETTING);
		} else if ("ExitBtn".Equals (btnname)) {
			RiseSdk.Instance.OnExit();
				}
	}
	
	/// <summary>
	/// Called through the "ShowMenu" broadcast, for example from the Back button on map select.
	/// </summary>
	void ShowMainMenu ()
	{
		Data.YouxiZhuangTai = Data.GState.GAME_MENU;
		MainMenuUI.SetActive (true);
	}
	
}
