using UnityEngine;

/// <summary>
/// Shows one piece, such as the saved one or one of the queue, with four blocks made once.
/// </summary>
public class PieceWindow : MonoBehaviour {
	Transform[] blocks;

	public void SetPiece (Piece piece) {
		TetrisVisualizer tv = (TetrisVisualizer)FindObjectOfType(typeof(TetrisVisualizer));
		if(blocks == null){
			blocks = new Transform[4];
			for (int i = 0; i < 4; i++) {
				blocks[i] = (Transform)Instantiate(tv.blockPrefab);
				blocks[i].parent = transform;
			}
		}
		Position[] positions = piece.GetLocalPositions();
		for (int i = 0; i < 4; i++) {
			blocks[i].localPosition = positions[i].vector3;
			blocks[i].renderer.enabled = true;
			blocks[i].renderer.material = tv.SelectMaterial(piece.shape);
		}
	}
}
