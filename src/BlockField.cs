using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The glued block objects, one cell of the field each.
/// </summary>
public class BlockField : MonoBehaviour {
	internal Transform[,] blocks;

	void Start () {
		blocks = new Transform[Tetris.width,Tetris.height];
	}

	/// <summary>
	/// Rows are numbered as before the pop, as Tetris.CheckLines reports them.
	/// </summary>
	public void ExplodeLines (List<int> poppedLines, BlockSploder sploder) {
		foreach (int y in poppedLines) {
			for (int x = 0; x < Tetris.width; x++) {
				sploder.Explode(blocks[x,y]);
				blocks[x,y] = null;
			}
		}
	}
}
