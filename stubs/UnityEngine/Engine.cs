// Stand-in for the engine's player loop: messages by reflection, activation, destruction, coroutines, Invoke and the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public double time; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static int? pendingLevel;
		internal static int loadedLevel;

		// The clock: time is scaled and frame-stepped; fixedTime trails it by whole fixed steps.
		internal static double time, fixedTime, unscaledTime;
		internal static float deltaTime, unscaledDeltaTime, timeScale = 1;
		internal static int frameCount;
		internal static bool inFixed, inEndOfFrame;
		const double Epsilon = 1e-6;

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		// Calls a method by name as the engine's messages do: no parameter, or the one value given.
		internal static object Call(MonoBehaviour mb, string name, object value, out bool found)
		{
			MethodInfo m = Find(mb.GetType(), name);
			found = m != null;
			if (m == null) return null;
			try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		internal static object Call(MonoBehaviour mb, string name, object value)
		{
			bool found;
			object result = Call(mb, name, value, out found);
			if (!found) Debug.LogError("Trying to call method: " + mb.GetType().Name + "." + name + " couldn't be called.");
			return result;
		}

		internal static bool Send(MonoBehaviour mb, string name, object value)
		{
			bool found;
			var routine = Call(mb, name, value, out found) as IEnumerator;
			if (routine != null) StartCoroutine(mb, routine, name);
			return found;
		}

		internal static void Message(MonoBehaviour mb, string name) { Send(mb, name, null); }

		// Activation: Awake once and OnEnable on becoming active in the hierarchy, OnDisable on leaving it.
		internal static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Message(mb, "Awake");
			if (Running(mb)) Message(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (go.activeInHierarchy == was) return;
			if (was) Deactivate(go); else Activate(go);
		}

		static void Activate(GameObject go)
		{
			foreach (var c in go.components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (!mb.awoken) Wake(mb);
				else if (mb.enabled) Message(mb, "OnEnable");
			}
			foreach (Transform child in go.transform)
				if (go.activeInHierarchy && child.gameObject.activeSelf) Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (var c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (mb.awoken && mb.enabled) Message(mb, "OnDisable");
				mb.StopAllCoroutines();
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void QueueDestroy(Object obj) { pendingDestroys.Add(obj); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				DestroyTree(go, go.activeInHierarchy);
				go.transform.SetParentSilently(null);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform does nothing here and reports nothing; Unity also refuses
				// it, but logs an error.
				if (c is Transform) return;
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go, bool active)
		{
			foreach (var c in go.components.ToArray()) DestroyComponent(c, active);
			foreach (Transform child in go.transform) DestroyTree(child.gameObject, active && child.gameObject.activeSelf);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (active && mb.awoken && mb.enabled) Message(mb, "OnDisable");
				if (mb.awoken) Message(mb, "OnDestroy");
				mb.StopAllCoroutines();
				mb.CancelInvoke();
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		// Coroutines: run at once to the first yield, then resumed by the frame as their yield asks.
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(mb, routine, name);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.done) return;
			if (!more)
			{
				c.done = true;
				coroutines.Remove(c);
				if (c.waiter != null && !c.waiter.done) { c.waiter.waitingOn = null; Step(c.waiter); }
				return;
			}
			object y = c.routine.Current;
			c.resumeFrame = frameCount + 1;
			c.resumeTime = 0;
			c.endOfFrame = false;
			if (y is WaitForSeconds w) c.resumeTime = time + w.seconds;
			else if (y is WaitForEndOfFrame)
			{
				c.endOfFrame = true;
				c.resumeFrame = inEndOfFrame ? frameCount + 1 : frameCount;
			}
			else if (y is IEnumerator e)
			{
				var inner = new Coroutine(c.owner, e, null) { waiter = c };
				c.waitingOn = inner;
				coroutines.Add(inner);
				Step(inner);
			}
			else if (y is Coroutine inner && !inner.done)
			{
				inner.waiter = c;
				c.waitingOn = inner;
			}
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (var c in coroutines.Where(x => match(x)).ToArray())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
		{
			invokes.Add(new Invocation { owner = mb, method = method, time = time + delay });
		}

		// One frame, in the engine's order.
		internal static void Frame()
		{
			frameCount++;
			// Each frame lasts exactly one tick of Host.frameRate, unlike Unity, which measures
			// the real time elapsed since the last frame.
			unscaledDeltaTime = 1f / Host.frameRate;
			deltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime;
			unscaledTime += unscaledDeltaTime;
			Input.BeginFrame();

			StartPass();
			// Every owed fixed step runs with no cap, unlike Unity, which limits the catch-up in
			// one frame by Time.maximumDeltaTime.
			while (fixedTime + Time.fixedDeltaTime <= time + Epsilon)
			{
				fixedTime += Time.fixedDeltaTime;
				inFixed = true;
				Pass("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				inFixed = false;
			}
			StartPass();
			Pass("Update");
			foreach (var c in coroutines.ToArray())
				if (!c.done && c.waitingOn == null && !c.endOfFrame && c.resumeFrame <= frameCount && c.resumeTime <= time + Epsilon) Step(c);
			Host.RaiseUpdate();
			Pass("LateUpdate");
			foreach (var i in invokes.OrderBy(x => x.time).ToArray())
			{
				if (i.time > time + Epsilon || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				Call(i.owner, i.method, null);
			}
			GUI.BeginPass();
			// OnGUI runs once per frame here; Unity calls it at least twice a frame, for layout
			// and repaint, and again for each input event.
			Pass("OnGUI");
			GUI.EndPass();
			inEndOfFrame = true;
			foreach (var c in coroutines.ToArray())
				if (!c.done && c.endOfFrame && c.resumeFrame <= frameCount) { c.endOfFrame = false; Step(c); }
			inEndOfFrame = false;
			var doomed = pendingDestroys.ToArray();
			pendingDestroys.Clear();
			foreach (var obj in doomed) DestroyNow(obj);
			if (pendingLevel.HasValue)
			{
				int level = pendingLevel.Value;
				pendingLevel = null;
				LoadScene(level);
			}
			Input.EndFrame();
		}

		static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void StartPass()
		{
			foreach (var mb in behaviours.ToArray())
				if (!mb.started && mb.awoken && Running(mb)) { mb.started = true; Message(mb, "Start"); }
		}

		static void Pass(string message)
		{
			foreach (var mb in behaviours.ToArray())
				if (mb.started && Running(mb)) Message(mb, message);
		}

		internal static void SendToAll(string message)
		{
			foreach (var mb in behaviours.ToArray()) if (mb.awoken && Running(mb)) Message(mb, message);
		}

		// An index the host did not register loads nothing, as the engine refuses a scene missing from the build.
		internal static void LoadScene(int index)
		{
			if (!scenes.ContainsKey(index))
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			DestroyRoots();
			loadedLevel = index;
			scenes[index]();
		}

		static void DestroyRoots()
		{
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
		}

		internal static void Clear()
		{
			DestroyRoots();
			// What OnDestroy made meanwhile dies too, so no static reference keeps a live object past the reset.
			foreach (var go in objects)
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			pendingLevel = null;
			loadedLevel = 0;
			time = fixedTime = unscaledTime = 0;
			deltaTime = unscaledDeltaTime = 0;
			timeScale = 1;
			frameCount = 0;
		}
	}
}
