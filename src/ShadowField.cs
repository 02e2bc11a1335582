/*
 * Draws a landing preview for the falling piece on a hidden grid of block renderers that mirrors
 * the board. EnsureInit builds the grid from the visualizer's block prefab and derives two
 * translucent material sets per shape. RefreshShadow hides every cell and then steps a clone of
 * the moving piece down with the static Tetris.MoveRotate. It lights the cells passed on the way
 * with the faint set and the resting cells with the stronger set.
 */
using UnityEngine;

public class ShadowField : MonoBehaviour {
	private TetrisVisualizer tv;
	Renderer[,] field;
	float shadowOpacity = 0.1f, shadowEndOpacity = 0.5f;
	internal Material shadowI, shadowJ, shadowL, shadowT, shadowS, shadowZ, shadowO;
	internal Material shadow2I, shadow2J, shadow2L, shadow2T, shadow2S, shadow2Z, shadow2O;
	void Start () {
		EnsureInit();
	}
	/// <summary>
	/// Runs lazily because RefreshShadow can be reached from the visualizer's Start before this
	/// object's Start. A non-null field means setup has already run.
	/// </summary>
	void EnsureInit () {
		if(field != null) {
			return;
		}
		tv = (TetrisVisualizer)FindObjectOfType(typeof(TetrisVisualizer));
		field = new Renderer[Tetris.width,Tetris.height];
		for (int x = 0; x < Tetris.width; x++) {
			for (int y = 0; y < Tetris.height; y++) {
				field[x,y] = ((Transform)Instantiate(tv.blockPrefab)).renderer;
				field[x,y].transform.parent = transform;
				field[x,y].transform.localPosition = tv.GetLocalPosition(x,y);
				field[x,y].enabled = false;
			}
		}

		shadowI = new Material(tv.shapeI);
		shadowJ = new Material(tv.shapeJ);
		shadowL = new Material(tv.shapeL);
		shadowT = new Material(tv.shapeT);
		shadowS = new Material(tv.shapeS);
		shadowZ = new Material(tv.shapeZ);
		shadowO = new Material(tv.shapeO);
		// Subtracting 1 - shadowOpacity from the alpha leaves an opaque source material at alpha
		// 0.1.
		shadowI.color = shadowI.color-new Color(0,0,0,1-shadowOpacity);
		shadowJ.color = shadowJ.color-new Color(0,0,0,1-shadowOpacity);
		shadowL.color = shadowL.color-new Color(0,0,0,1-shadowOpacity);
		shadowT.color = shadowT.color-new Color(0,0,0,1-shadowOpacity);
		shadowS.color = shadowS.color-new Color(0,0,0,1-shadowOpacity);
		shadowZ.color = shadowZ.color-new Color(0,0,0,1-shadowOpacity);
		shadowO.color = shadowO.color-new Color(0,0,0,1-shadowOpacity);

		// The second set is copied before mainTexture is cleared, so only the first set loses its
		// texture. The second set's alpha is then raised by 0.4, giving 0.5 from an opaque source.
		shadow2I = new Material(shadowI);
		shadow2J = new Material(shadowJ);
		shadow2L = new Material(shadowL);
		shadow2T = new Material(shadowT);
		shadow2S = new Material(shadowS);
		shadow2Z = new Material(shadowZ);
		shadow2O = new Material(shadowO);
		shadowI.mainTexture = null;
		shadowJ.mainTexture = null;
		shadowL.mainTexture = null;
		shadowT.mainTexture = null;
		shadowS.mainTexture = null;
		shadowZ.mainTexture = null;
		shadowO.mainTexture = null;
		shadow2I.color = shadowI.color+new Color(0,0,0,shadowEndOpacity-shadowOpacity);
		shadow2J.color = shadowJ.color+new Color(0,0,0,shadowEndOpacity-shadowOpacity);
		shadow2L.color = shadowL.color+new Color(0,0,0,shadowEndOpacity-shadowOpacity);
		shadow2T.color = shadowT.color+new Color(0,0,0,shadowEndOpacity-shadowOpacity);
		shadow2S.color = shadowS.color+new Color(0,0,0,shadowEndOpacity-shadowOpacity);
		shadow2Z.color = shadowZ.color+new Color(0,0,0,shadowEndOpacity-shadowOpacity);
		shadow2O.color = shadowO.color+new Color(0,0,0,shadowEndOpacity-shadowOpacity);
	}
	internal void RefreshShadow () {
		EnsureInit();
		//hide all
		for (int x = 0; x < Tetris.width; x++) {
			for (int y = 0; y < Tetris.height; y++) {
				field[x,y].enabled = false;
			}
		}
		Piece shadowPiece = tv.tetris.movingPiece.Clone();
		// Each successful one-row step lights the clone's new cells with the trail material. The
		// loop ends when the clone can no longer move down.
		while(Tetris.MoveRotate(tv.tetris, shadowPiece, -Position.up, 0)){
			Position[] positions = shadowPiece.GetPositions();
			for(int i=0; i<4; i++){
				field[positions[i].x,positions[i].y].enabled = true;
				field[positions[i].x,positions[i].y].material = SelectMaterial(tv.tetris.movingPiece.shape, 1);
			}
		}
		Position[] finalPositions = shadowPiece.GetPositions();
		// Cells at or above the board height lie outside the field array, because MoveRotate lets
		// a piece occupy rows above the visible board.
		for(int i=0; i<4; i++){
			if(finalPositions[i].y >= Tetris.height){
				continue;
			}
			field[finalPositions[i].x,finalPositions[i].y].enabled = true;
			field[finalPositions[i].x,finalPositions[i].y].material = SelectMaterial(tv.tetris.movingPiece.shape, 2);
		}
	}
	/// <summary>
	/// A shadow value of 1 selects the textureless trail set. Any other value, including the
	/// default 0, selects the resting set, and unlisted shapes fall to O.
	/// </summary>
	public Material SelectMaterial(Shape shape, int shadow = 0){
		switch (shape) {
			case Shape.I:
				return shadow == 1 ? shadowI : shadow2I;
			case Shape.J:
				return shadow == 1 ? shadowJ : shadow2J;
			case Shape.L:
				return shadow == 1 ? shadowL : shadow2L;
			case Shape.T:
				return shadow == 1 ? shadowT : shadow2T;
			case Shape.S:
				return shadow == 1 ? shadowS : shadow2S;
			case Shape.Z:
				return shadow == 1 ? shadowZ : shadow2Z;
			default:
				return shadow == 1 ? shadowO : shadow2O;
		}
	}
}
