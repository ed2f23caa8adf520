// The host's calls into the engine stand-in (no Unity counterpart): scenes, frames, input and device settings.
using System;

namespace UnityEngine
{
	public static class Host
	{
		internal const float frameRate = 60;

		public static event Action onReset;
		public static event Action onUpdate;

		internal static void RaiseUpdate()
		{
			try { if (onUpdate != null) onUpdate(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		/// <summary>Destroys everything and clears the engine's state; registered scenes stay.</summary>
		public static void Reset()
		{
			Engine.Clear();
			Input.Clear();
			GUI.Clear();
			PlayerPrefs.Clear();
			SetOnline(true);
			if (onReset != null) onReset();
		}

		public static void RegisterScene(int index, Action build) { Engine.scenes[index] = build; }

		/// <summary>Loads a scene at once, as the engine loads the first one.</summary>
		public static void LoadScene(int index) { Engine.LoadScene(index); }

		public static void Run(float seconds) { RunFrames((int)Math.Round(seconds * frameRate)); }
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

		/// <summary>The key is down during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		public static void SetScreen(int width, int height) { Screen.SetSize(width, height); }
		public static void SetOnline(bool online)
		{
			Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		}
		public static void Seed(int seed) { Random.InitState(seed); }

		/// <summary>The next OnGUI pass answers true, once, for the button with this label.</summary>
		public static void ClickGui(string label) { GUI.Click(label); }
	}

	public static class Time
	{
		public static float time { get { return (float)(Engine.inFixed ? Engine.fixedTime : Engine.time); } }
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : Engine.deltaTime; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = Math.Max(0, value); } }
		public static float unscaledDeltaTime { get { return Engine.unscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.unscaledTime; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isEditor { get { return false; } }
		public static string unityVersion { get { return "stand-in"; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			Engine.pendingLevel = index;
		}

		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Engine.SendToAll("OnApplicationQuit");
		}
	}
}
