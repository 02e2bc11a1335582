using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves the blocks of landed pieces into the BlockField and down over removed rows.
/// </summary>
public class DroppinBlocks : MonoBehaviour {
	TetrisVisualizer tv;
	BlockField bf;

	void Start () {
		tv = (TetrisVisualizer)FindObjectOfType(typeof(TetrisVisualizer));
		bf = (BlockField)FindObjectOfType(typeof(BlockField));
	}

	public void Glue (Transform piece) {
		// The piece's children are its four blocks in the order of its positions.
		Position[] positions = tv.tetris.movingPiece.GetPositions();
		Transform[] blocks = new Transform[4];
		for (int i = 0; i < 4; i++) {
			blocks[i] = piece.GetChild(i);
		}
		for (int i = 0; i < 4; i++) {
			// Blocks above the top row are dropped, as Tetris.GlueBlock drops them.
			if(positions[i].y >= Tetris.height){
				Destroy(blocks[i].gameObject);
				continue;
			}
			blocks[i].parent = bf.transform;
			blocks[i].localPosition = tv.GetLocalPosition(positions[i]);
			bf.blocks[positions[i].x,positions[i].y] = blocks[i];
		}
		Destroy(piece.gameObject);
	}

	/// <summary>
	/// Each remaining block falls by the number of removed rows below it.
	/// </summary>
	public void DropLines (List<int> poppedLines) {
		for (int y = 0; y < Tetris.height; y++) {
			int fall = poppedLines.FindAll(line => line < y).Count;
			for (int x = 0; x < Tetris.width; x++) {
				Transform block = bf.blocks[x,y];
				if(fall == 0 || block == null){
					continue;
				}
				bf.blocks[x,y] = null;
				bf.blocks[x,y-fall] = block;
				block.localPosition = tv.GetLocalPosition(x,y-fall);
			}
		}
	}
}
