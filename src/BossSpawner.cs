/// <summary>
/// Boss state kept between restarts; nothing in the game spawns a boss yet.
/// </summary>
public static class BossSpawner {

	public static bool isBossSpawned = false;

	public static void Reset() {
		isBossSpawned = false;
	}
}
