// Stand-in for GoogleAnalyticsV4: logs the screens, events and timings it is told; no network.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void LogScreen(string title)
	{
		Debug.Log("[GA] screen " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("[GA] event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}

	public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
	{
		Debug.Log("[GA] timing " + timingCategory + " " + timingInterval + " / " + timingName + " / " + timingLabel);
	}
}
