using UnityEngine;

public static class InternetUtils {

	/// <summary>
	/// Set false to check the device's network again on the next read of isOnline.
	/// </summary>
	public static bool isChecked = false;

	static bool _isOnline;
	static bool isReported = false;

	public static bool isOnline {
		get {
			if (!isChecked) {
				isChecked = true;
				_isOnline = Application.internetReachability != NetworkReachability.NotReachable;

				// The first check is reported once tracking is set up.
				if (!isReported && AnalyticsManager.isInit) {
					isReported = true;
					AnalyticsManager.IsOnline(_isOnline);
				}
			}
			return _isOnline;
		}
	}
}
