// The start: plays the engine's part and no more. It builds the scene (Scene.Build), then reads one
// command a line, routes it as the game's buttons, keys and gestures would, runs the frames that
// follow and prints the state and what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 0.05f;
	static Dictionary<GameObject, string> shown = new Dictionary<GameObject, string> ();
	static int soundsShown;

	public static void Main ()
	{
		Scene.Build ();
		Show ();
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine ()) != null)
			Command (line);
		if (!Application.hasQuit)
			Application.Quit ();
	}

	static float Number (string s) => float.Parse (s, CultureInfo.InvariantCulture);

	public static void Command (string line)
	{
		var word = line.Trim ().Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0)
			return;
		string arg = word.Length > 1 ? word [1] : "";
		Console.WriteLine ("> " + line.Trim ());
		switch (word [0]) {
		case "menu":
			if (Clickable (UIMainMenu.instance.MainMenuUI, arg))
				Messenger<string>.Broadcast ("MenuBtnResponse", arg);
			break;
		case "store":
			if (Clickable (UIMenuBase._instance.MenuBaseUI, arg))
				Messenger<string>.Broadcast ("ResponseStoreBtn", arg);
			break;
		case "over":
			if (Clickable (UIGameOver._instance.GameOverUI, arg))
				Messenger<string>.Broadcast ("ResponseGameOverBtn", arg);
			break;
		case "map":
			if (Clickable (UIMapSelect._instance.MapUI, arg))
				UIMapSelect._instance.MapUIBtnClick (arg);
			break;
		case "game":
			if (Clickable (UIGameIn.instance.GameInUI, arg))
				UIGameIn.instance.GameInBtnClick (arg);
			break;
		case "pause":
			if (Clickable (UIGamePause.instance.PauseUIObj, arg))
				UIGamePause.instance.PauseUIBtnClick (arg);
			break;
		case "music":
			if (Clickable (UIMenuBase._instance.SettingUI, "MusicToggle"))
				UIMenuBase._instance.MusicToggleClick ();
			break;
		case "sound":
			if (Clickable (UIMenuBase._instance.SettingUI, "SoundToggle"))
				UIMenuBase._instance.SoundToggleClick ();
			break;
		case "sensitivity": Slide (UIMenuBase._instance.SettingUI, UIMenuBase._instance.SensitivitySlider, arg, UIMenuBase._instance.OnSensitivity); break;
		case "fov": Slide (UIGameIn.instance.GameInUI, UIGameIn.instance.CameraFovSlider, arg, UIGameIn.instance.DoCameraFovS); break;
		case "intelligent": Slide (UIMenuBase._instance.MenuBaseUI, UIMenuBase._instance.IntelligentSlider, arg, UIMenuBase._instance.OnIntelligent); break;
		case "esc": Engine.PressKey (KeyCode.Escape); break;
		case "drag":
			var d = arg.Split (' ');
			Drag (Number (d [0]), Number (d [1]));
			break;
		case "effect": new GameObject ("Effect").AddComponent<EffectDuration> ().duration = Number (arg); break;
		case "wait":
			for (int i = (int)Math.Round (Number (arg) / FrameTime); i > 1; i--)
				Engine.Frame (FrameTime);
			break;
		// What the shop's count field does with a typed count: buy COUNT PRICE.
		case "buy":
			var b = arg.Split (' ');
			Console.WriteLine ("bought " + Data.GouMai (b [0], int.Parse (b [1])));
			break;
		// What an enemy's hit does: life VALUE.
		case "life": Player.CurLifeValue = int.Parse (arg); break;
		// What the enemies and the revive video send: send NAME [true|false|number|text].
		case "send": Send (arg); break;
		default:
			Console.WriteLine ("unknown command: " + word [0]);
			return;
		}
		Engine.Frame (FrameTime);
		Show ();
	}

	static bool Within (GameObject g, GameObject panel) => g == panel || g.transform.parent != null && Within (g.transform.parent.gameObject, panel);

	// As the widgets route clicks: only a button of the panel that is shown and enabled takes one.
	static bool Clickable (GameObject panel, string name)
	{
		var g = Engine.Objects.FirstOrDefault (o => o.name == name && Within (o, panel));
		bool ok = g != null && g.activeInHierarchy && (g.GetComponent<UIButton> ()?.isEnabled ?? true);
		if (!ok)
			Console.WriteLine (name + " takes no click now");
		return ok;
	}

	// Moves a slider of the panel to the value given, then calls what the slider notifies.
	static void Slide (GameObject panel, UISlider slider, string arg, Action moved)
	{
		if (Clickable (panel, slider.gameObject.name)) {
			slider.sliderValue = Number (arg);
			moved ();
		}
	}

	static void Send (string arg)
	{
		var w = arg.Split (' ', 2);
		if (w.Length == 1)
			Messenger.Broadcast (w [0]);
		else if (bool.TryParse (w [1], out bool b))
			Messenger<bool>.Broadcast (w [0], b);
		else if (float.TryParse (w [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
			Messenger<float>.Broadcast (w [0], f);
		else
			Messenger<string>.Broadcast (w [0], w [1]);
	}

	// Started, five frames while it moves, the screen while the line is drawn, then Ended.
	static void Drag (float dx, float dy)
	{
		Gesture (ContinuousGesturePhase.Started);
		for (int i = 0; i < 5; i++) {
			Scene.DragObject.transform.Translate (new Vector3 (dx / 5, dy / 5, 0));
			Gesture (ContinuousGesturePhase.Updated);
		}
		Show ();
		Gesture (ContinuousGesturePhase.Ended);
	}

	static void Gesture (ContinuousGesturePhase phase)
	{
		Scene.DragObject.SendMessage ("OnDrag", new DragGesture { Phase = phase });
		Engine.Frame (FrameTime);
	}

	// Prints the state, each object that appeared (+), changed (~) or went (-), and the sounds played.
	public static void Show ()
	{
		Console.WriteLine ("state: " + Data.YouxiZhuangTai);
		var now = Engine.Objects.Where (g => g.activeInHierarchy).ToDictionary (g => g, Describe);
		// Of what went, only the outermost object is printed.
		bool outermost (GameObject g) => g.transform.parent == null || !shown.ContainsKey (g.transform.parent.gameObject) || now.ContainsKey (g.transform.parent.gameObject);
		foreach (var gone in shown.Where (e => !now.ContainsKey (e.Key) && outermost (e.Key)))
			Console.WriteLine ("- " + gone.Value);
		foreach (var e in now.Where (e => !shown.ContainsKey (e.Key) || shown [e.Key] != e.Value))
			Console.WriteLine ((shown.ContainsKey (e.Key) ? "~ " : "+ ") + e.Value);
		foreach (var sound in AudioSource.Played.Skip (soundsShown))
			Console.WriteLine ("sound: " + sound);
		soundsShown = AudioSource.Played.Count;
		shown = now;
	}

	static string Path (GameObject g) => g.transform.parent == null ? g.name : Path (g.transform.parent.gameObject) + "/" + g.name;

	static string Describe (GameObject g)
	{
		var p = g.transform.position;
		string s = Path (g) + (p.x != 0 || p.y != 0 || p.z != 0 ? " at " + p : "");
		var label = g.GetComponent<UILabel> ();
		if (label != null)
			s += " \"" + label.text + "\"";
		var sprite = g.GetComponent<UISprite> ();
		if (sprite != null)
			s += " [" + sprite.spriteName + "]" + (sprite.color == Color.red ? " red" : "");
		var button = g.GetComponent<UIButton> ();
		if (button != null && !button.isEnabled)
			s += " disabled";
		var line = g.GetComponent<LineRenderer> ();
		if (line != null && line.enabled)
			s += string.Format (CultureInfo.InvariantCulture, " line {0} -> {1} width {2:0.##} to {3:0.##}", line.GetPosition (0), line.GetPosition (1), line.startWidth, line.endWidth);
		return s;
	}
}
