// Each test starts from fresh static state on its own PlayerPrefs file, builds the start's scene
// with the start's own code and drives it with the start's own commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Game
{
	public static string NewPrefs () => Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".prefs");

	static List<(FieldInfo field, object value)> first;

	// Every static field of the game, the stand-ins and the start back to its first value: arrays
	// copied, collections (all empty at first) made anew.
	static void ResetStatics ()
	{
		first ??= new[] { typeof (Data), typeof (Engine), typeof (Scene) }.SelectMany (t => t.Assembly.GetTypes ())
			.Where (t => !t.Name.Contains ('<') && !t.ContainsGenericParameters)
			.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where (f => !f.IsLiteral && !f.IsInitOnly)
			.Select (f => (f, f.GetValue (null))).ToList ();
		foreach (var (field, value) in first)
			field.SetValue (null, value is Array a ? a.Clone () : value is IEnumerable && !(value is string) ? Activator.CreateInstance (value.GetType ()) : value);
	}

	public static void Start (string prefs = null)
	{
		ResetStatics ();
		PlayerPrefs.path = prefs ?? NewPrefs ();
		Scene.Build ();
	}

	public static void Do (params string[] commands)
	{
		foreach (var c in commands)
			Program.Command (c);
	}

	// From the main menu into level mode's list, with the tutorial already over.
	public static void ToLevelList ()
	{
		PlayerPrefs.SetInt ("TUTORIAL", 16);
		Do ("menu PlayBtn", "map LevelModeBtn");
	}

	// Plays the level given, past its briefing.
	public static void PlayLevel (int level)
	{
		PlayerPrefs.SetInt ("CurrentLevel", Math.Max (level, PlayerPrefs.GetInt ("CurrentLevel", 1)));
		ToLevelList ();
		Do ("store Level" + level, "store PlayBtn", "wait 0.6", "game okBtn");
	}
}
