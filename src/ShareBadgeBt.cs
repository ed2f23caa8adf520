/*
 * Copies the linked badge's ID into a static field, logs the share, then asks the UI manager to
 * share it.
 */
using UnityEngine;

public class ShareBadgeBt : MonoBehaviour
{
	private void Awake()
	{
	}

	public void ShareBadge()
	{
		ShareBadgeBt.badgeToShareName = this.badgeBox.badgeNameID;
		AnalyticsManager.Share("Badge", ShareBadgeBt.badgeToShareName);
		UI_Manager.instance.ShareBadgeSocNet();
	}

	public BadgeBox badgeBox;

	public static string badgeToShareName = "NA";
}
