using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named game events (RESTART, NC_PlayerDie...). Listeners run in the order added; one whose owner
/// was destroyed is dropped instead of called.
/// </summary>
public static class GlobalEventManager {

	class Listener {
		public Action action;
		public UnityEngine.Object owner;
		public bool isRemoved;
	}

	static Dictionary<string, List<Listener>> listeners = new Dictionary<string, List<Listener>>();

	public static void AddListener(string eventName, Action action, UnityEngine.Object owner) {
		List<Listener> list;
		if (!listeners.TryGetValue(eventName, out list)) {
			list = new List<Listener>();
			listeners[eventName] = list;
		}
		list.Add(new Listener { action = action, owner = owner });
	}

	public static void RemoveListener(string eventName, Action action, UnityEngine.Object owner) {
		List<Listener> list;
		if (!listeners.TryGetValue(eventName, out list)) return;

		for (int i = list.Count - 1; i >= 0; i--) {
			if (list[i].action == action && ReferenceEquals(list[i].owner, owner)) {
				list[i].isRemoved = true;
				list.RemoveAt(i);
			}
		}
	}

	public static void RemoveListenerOnDestroy(string eventName, Action action, UnityEngine.Object owner) {
		RemoveListener(eventName, action, owner);
	}

	public static void DispatchGlobalEvent(string eventName) {
		List<Listener> list;
		if (!listeners.TryGetValue(eventName, out list)) return;

		// A copy, so handlers may add or remove listeners; one removed meanwhile is skipped.
		Listener[] current = list.ToArray();
		for (int i = 0; i < current.Length; i++) {
			Listener l = current[i];
			if (l.isRemoved) continue;

			if (l.owner == null) {
				l.isRemoved = true;
				list.Remove(l);
				continue;
			}
			l.action();
		}
	}
}
