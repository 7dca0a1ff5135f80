using System;
using System.Collections.Generic;

/// <summary>
/// Delivers each event to every listener of its type. A handler that already listens is not added again.
/// </summary>
public class EventManager {

	public delegate void EventDelegate<T> (T e) where T : GameEventType;
	delegate void EventDelegate (GameEventType e);

	static EventManager instance;

	public static EventManager Instance {
		get {
			if (instance == null)
				instance = new EventManager ();
			return instance;
		}
	}

	Dictionary<Type, EventDelegate> delegates = new Dictionary<Type, EventDelegate> ();
	// Every handler added, so a second AddListener of the same handler is seen.
	HashSet<Delegate> listening = new HashSet<Delegate> ();

	public void AddListener<T> (EventDelegate<T> del) where T : GameEventType {
		if (!listening.Add (del))
			return;
		EventDelegate existing;
		delegates.TryGetValue (typeof(T), out existing);
		delegates [typeof(T)] = existing + ((e) => del ((T)e));
	}

	public void TriggerEvent (GameEventType e) {
		EventDelegate del;
		if (delegates.TryGetValue (e.GetType (), out del))
			del (e);
	}
}
