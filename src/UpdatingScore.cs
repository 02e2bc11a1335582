/*
 * Shows the current game score in the attached TextMesh each frame once the game exists.
 */
using UnityEngine;

public class UpdatingScore : MonoBehaviour {
	TextMesh tm;
	TetrisVisualizer tv;
	void Start () {
		tm = GetComponent<TextMesh>();
		tv = (TetrisVisualizer)FindObjectOfType(typeof(TetrisVisualizer));
	}
	void Update () {
		if(tv.tetris == null){
			return;
		}
		tm.text = tv.tetris.score.ToString();
	}
}
