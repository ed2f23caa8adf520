using UnityEngine;

/// <summary>
/// The game's tuning values, set on the GamePlayTuner of the scene and read through its statics.
/// </summary>
public class GamePlayTuner : MonoBehaviour {

	[System.Serializable]
	public class HeroTuning {
		public float maxSpeed = 10f;
		public float jumpForce = 400f;
		public float rollBoostSpeed_forward = 7f;
		public float rollBoostSpeed_backward = -15f;
		public float newMoveLerp = 0.1f;
	}

	[System.Serializable]
	public class GeneralTuning {
		// Seconds from the player's last death to the game end.
		public float ui_delayOnGameEnd = 1f;
		// Seconds before the die screen and the after-death fade.
		public float ui_MsgAfterDeath = 0.5f;
	}

	[System.Serializable]
	public class EnemyTuning {
		// Extra damage taken per unit of distance run.
		public float multiplIncreaseDamage = 0.01f;
	}

	public HeroTuning _hero = new HeroTuning();
	public GeneralTuning _general = new GeneralTuning();
	public EnemyTuning _enemy = new EnemyTuning();

	public static HeroTuning hero { get { return instance._hero; } }
	public static GeneralTuning general { get { return instance._general; } }

	private static GamePlayTuner s_Instance = null;
	/// <summary>
	/// The scene's tuner; if there is none, one with the default values is created.
	/// </summary>
	public static GamePlayTuner instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(GamePlayTuner)) as GamePlayTuner;
			}
			if (s_Instance == null) {
				var obj = new GameObject("GamePlayTuner");
				s_Instance = obj.AddComponent(typeof(GamePlayTuner)) as GamePlayTuner;
			}
			return s_Instance;
		}
	}
}
