/*
 * Shows three timed overlays during play: an enemy health bar, a short message that drifts upward,
 * and a wave banner that slides right while flashing. Messenger broadcasts from elsewhere call the
 * show methods, which set an activation time and a flag. Update then hides each overlay after its
 * timeout, or hides all of them at once whenever Data.YouxiZhuangTai is not GAME_PLAY.
 */
using UnityEngine;

public class UIGameInMsg : MonoBehaviour
{

	public UISlider EBloodSlider;
	public UILabel EMsgText;	
	public UILabel WaveText;
	
	float showBloodTime;
	float showMsgTime;
	float showWaveTime;
		
	bool isShowBlood;
	bool isShowMsg;
	bool isShowWave;
	
	 // Use this for initialization
	 void Start ()
	 {
		 // Both "showKillEnemyMsg" and "showMsg" go to the same handler, so both kinds of text
		 // share one label and one 1.5 s timer.
		 Messenger<float>.AddListener ("showEnemyBlood", new Callback<float> (ShowEnemyBlood));
		 Messenger<string>.AddListener ("showKillEnemyMsg", new Callback<string> (showKillEnemyMsg));
		 Messenger<string>.AddListener("showWave",new Callback<string> (ShowWaveTips));
		 Messenger<string>.AddListener ("showMsg", new Callback<string> (showKillEnemyMsg));
		 // Kept so each new message and wave banner can restart from the same spot after the
		 // previous one has moved away.
		 startMsgPos = EMsgText.transform.position;
		 startWavePos = WaveText.transform.position;
	 }
	 
	 /// <summary>
	 /// Upward drift is scaled to screen height, about 100 units per second on a 480-pixel-high
	 /// screen and 200 on a 960-pixel one.
	 /// </summary>
	 Vector3 moveVec3 = new Vector3 (0, 100f * Screen.height / 480f, 0);
	
	Vector3 startMsgPos;
	Vector3 startWavePos;

	 // Update is called once per frame
	 void Update ()
	 {	
		 // Leaving GAME_PLAY hides every overlay at once, for example when pausing sets
		 // GAME_PAUSE, so nothing stays on screen over other menus.
		 if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY) {
			if (isShowBlood) {
				EBloodSlider.gameObject.SetActive (false);
				isShowBlood = false;
			}
			 
			if (isShowMsg) {
				EMsgText.gameObject.SetActive (false);
				isShowMsg = false;
			}
			if (isShowWave)
			{
				WaveText.gameObject.SetActive(false);
				isShowWave = false;
			}
		 } else {
			 if (isShowBlood && (Time.time - showBloodTime) > 2) {
				 EBloodSlider.gameObject.SetActive (false);
				 isShowBlood = false;
			 }
			
			 if (isShowMsg) {
				 if ((Time.time - showMsgTime) > 1.5f) {
					 EMsgText.gameObject.SetActive (false);
					 isShowMsg = false;
				 } else {
					 if (EMsgText.gameObject.active) {
						 EMsgText.transform.Translate (moveVec3 * Time.deltaTime);
					 }
				 }
			 }
			 if (isShowWave)
			 {
				 if ((Time.time - showWaveTime)> 5)
				 {
					 WaveText.gameObject.SetActive(false);
					 isShowWave = false;
				 } else {
					 WaveText.transform.Translate(moveWave * Time.deltaTime);
				 }
				
			}
		 }
		 
	 }
	 // 显示敌人血条
	 public void ShowEnemyBlood (float val)
	 {
		 // A value of zero hides the bar at once; any other value shows it and restarts the
		 // 2-second timeout checked in Update.
		 if (val == 0) {
			 EBloodSlider.gameObject.SetActive (false);
		 } else {			 
			 EBloodSlider.gameObject.SetActive (true);
			 EBloodSlider.sliderValue = val;
			 showBloodTime = Time.time;
			 isShowBlood = true;
		 }
	 }
	 
	 public void showKillEnemyMsg (string msg)
	 {
		 // Each call resets position, text and time, so a new message replaces one that is still
		 // showing.
		 EMsgText.gameObject.SetActive (true);
		 EMsgText.transform.position = startMsgPos;
		 EMsgText.text = msg;
		 showMsgTime = Time.time;
		 isShowMsg = true;
	 }

	/// <summary>
	/// 波数设置颜色变化函数
	/// </summary>
	public void ChangeWaveColor()
	{
		// Swaps between green and red, then calls itself again 0.3 s later while the wave flag is
		// set; after Update clears the flag, the next call hides the text and the chain stops.
		if (WaveText.color == Color.green) 
		{
			WaveText.color = Color.red; 
		}
		else
		{
			WaveText.color = Color.green;
		}
		if (isShowWave)
		 {
			 Invoke("ChangeWaveColor", 0.3f);
		 }
		 else
		 {
			 WaveText.gameObject.SetActive(false);
		}
	}
	//波数提示显示
	public void ShowWaveTips(string str)
	{
		// The flag must be set before the first ChangeWaveColor call, or that call would hide the
		// banner at once.
		WaveText.text = str;
		WaveText.gameObject.transform.position = startWavePos;
		isShowWave = true;
		showWaveTime = Time.time;
		WaveText.gameObject.SetActive(true);
		Invoke("ChangeWaveColor", 0.3f);
		
	 }
	/// <summary>
	/// Sideways speed is scaled to screen width, about 480 units per second on an 800-pixel-wide
	/// screen.
	/// </summary>
	Vector3 moveWave = new Vector3 (480f * Screen.width / 800f, 0f, 0f);
}
