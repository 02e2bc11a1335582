using UnityEngine;

/// <summary>
/// Game-wide state; lives in the scene, so loading the scene anew starts a game that is not over.
/// </summary>
public class BlackBoard : MonoBehaviour {
	public static bool gameOver = false;
	static TetrisVisualizer tv;
	/// <summary>
	/// True while the game is over or while the line removal effects play.
	/// </summary>
	public static bool GameInputNotAllowed {
		get {
			return gameOver || tv.EffectsInEffect;
		}
	}

	void Awake () {
		gameOver = false;
		tv = (TetrisVisualizer)FindObjectOfType(typeof(TetrisVisualizer));
	}

	public static void Log (string message) {
		Debug.Log(message);
	}
}
