// Stand-in for the Messenger event bus: a broadcast calls every listener added under its name with
// the same argument type; a name with no listener does nothing.
using System;
using System.Collections.Generic;

public delegate void Callback ();
public delegate void Callback<T> (T arg1);

static class MessengerListeners
{
	internal static Dictionary<string, Delegate> byName = new Dictionary<string, Delegate> ();

	internal static void Add (string eventType, Delegate listener) =>
		byName [eventType] = Delegate.Combine (byName.GetValueOrDefault (eventType), listener);
}

public static class Messenger
{
	public static void AddListener (string eventType, Callback handler) => MessengerListeners.Add (eventType, handler);

	public static void Broadcast (string eventType) => (MessengerListeners.byName.GetValueOrDefault (eventType) as Callback)?.Invoke ();
}

public static class Messenger<T>
{
	public static void AddListener (string eventType, Callback<T> handler) => MessengerListeners.Add (eventType, handler);

	public static void Broadcast (string eventType, T arg1) => (MessengerListeners.byName.GetValueOrDefault (eventType) as Callback<T>)?.Invoke (arg1);
}
