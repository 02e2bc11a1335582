/*
 * Drives one game on screen. It owns the Tetris model, builds a GameObject with four block
 * children for the moving piece, and keeps that object, the shadow and the preview windows in step
 * with the model. Gravity runs from Update through the downFallTicker timer, which MoveDown
 * advances and which successful sideways moves and rotations delay through currentFallExtension. A
 * piece that cannot fall is glued, full lines trigger removal effects, and the next piece spawns.
 */
using UnityEngine;
using System.Collections.Generic;

public class TetrisVisualizer : MonoBehaviour {
	internal Tetris tetris;
	HighScore highScore;
	Transform _t;
	BlockSploder blockSploder;
	BlockField bf;
	ShadowField sf;
	DroppinBlocks blockDropper;
	Transform movingPiece;
	float maxFallExtension = 1;
	float downFallTicker = -1;
	float currentFallExtension = 0;
	/// <summary>
	/// Gives seconds per row. Below level 10 it is 53 - 5*level frames at 60 per second, so level 1
	/// gives 0.8 s. Up to level 19 it is 6 - (level-8)/3 frames with integer division, so level 11
	/// gives 5 frames. It is 2 frames up to level 29 and 1 frame after that.
	/// </summary>
	float fallDelay {
		get {
			int level = tetris.GetLevel();
			float fallbaseDelay = 1/60f;
			if(level < 10){
				return fallbaseDelay*(53-level*5);
			}
			if(level < 20){
				return fallbaseDelay*(6-(level-8)/3);
			}
			if(level < 30){
				return fallbaseDelay*(2f);
			}
			return fallbaseDelay;
		}
	}
	internal float effectsDuration = 0.5f;
	internal float effectsEndAt = -1;
	public bool EffectsInEffect {
		get {
			return effectsEndAt > Time.time;
		}
	}
	bool pieceAlreadySwappedSinceLastGlue = false;
	public PieceWindow savedPiece;
	public PieceWindow[] pieceQueue;
	public Transform blockPrefab;
	public Material shapeI, shapeJ, shapeL, shapeT, shapeS, shapeZ, shapeO;

	void Awake(){
		tetris = new Tetris();
		_t = transform;
	}

	void Start () {
		if(pieceQueue == null){
			pieceQueue = new PieceWindow[0];
			// queueLenght follows the number of preview windows. CycleQueue keeps at least that
			// many pieces queued, so RefreshQueue finds a piece for each window.
			tetris.queueLenght = 0;
		}else{
			tetris.queueLenght = pieceQueue.Length;
		}
		bf = (BlockField)FindObjectOfType(typeof(BlockField));
		sf = (ShadowField)FindObjectOfType(typeof(ShadowField));
		highScore = (HighScore)FindObjectOfType(typeof(HighScore));
		blockSploder = (BlockSploder)FindObjectOfType(typeof(BlockSploder));
		blockDropper = (DroppinBlocks)FindObjectOfType(typeof(DroppinBlocks));
		CreatePiece();
	}

	internal Vector3 GetLocalPosition (Position p) {
		return GetLocalPosition(p.x, p.y);
	}
	internal Vector3 GetLocalPosition (int x, int y) {
		// Centres the board on this transform. On a 10 by 22 board, cell (0,0) maps to (-5,-11,0).
		return new Vector3(x - (Tetris.width/2f), y - (Tetris.height/2f), 0);
	}

	void CreatePiece () {
		downFallTicker = Time.time + fallDelay;
		bool validMove = tetris.NextPiece(); // if the new piece could'nt be placed at the top: GAMEOVER
		if(!validMove){
			GameOver();
		}
		ResetMovingPiece();
	}
	void ResetMovingPiece () {
		movingPiece = new GameObject("Piece "+tetris.movingPiece.shape).transform;
		movingPiece.parent = _t;
		RefreshMoverPosition();
		Position[] positions = tetris.movingPiece.GetLocalPositions();
		// Children are created in the piece's block order. RotatePiece relies on this when it
		// moves child i to block offset i.
		for (int i = 0; i < 4; i++) {
			Transform block = (Transform)Instantiate(blockPrefab);
			block.parent = movingPiece;
			block.localPosition = positions[i].vector3;
			block.renderer.enabled = true;
			block.renderer.material = SelectMaterial(tetris.movingPiece.shape);
		}
		RefreshQueue();
	}

	void RefreshMoverPosition () {
			movingPiece.localPosition = GetLocalPosition(tetris.movingPiece.position);
			sf.RefreshShadow();
	}

	public void RotatePiece (int direction = 1) {
		// Tries the rotation in place, then one column right, then one column left. Each failed
		// MoveRotate undoes its rotation, so every attempt starts from the same state.
		if(tetris.MoveRotate(Position.zero,direction) || tetris.MoveRotate(Position.right,direction) || tetris.MoveRotate(-Position.right,direction)){
			GrowFallExtension();
			Position[] positions = tetris.movingPiece.GetLocalPositions();
			for (int i = 0; i < 4; i++) {
				movingPiece.GetChild(i).localPosition = positions[i].vector3;
			}
			RefreshMoverPosition();
		}
	}

	void GrowFallExtension () {
		// Moves the extension 30% of the way toward maxFallExtension, so repeated moves give 0.3,
		// 0.51, 0.657 and never pass 1.
		currentFallExtension = Mathf.Clamp(currentFallExtension+(maxFallExtension-currentFallExtension)*0.3f, 0, maxFallExtension);
	}

	public Material SelectMaterial(Shape shape){
		switch (shape) {
			case Shape.I:
				return shapeI;
			case Shape.J:
				return shapeJ;
			case Shape.L:
				return shapeL;
			case Shape.T:
				return shapeT;
			case Shape.S:
				return shapeS;
			case Shape.Z:
				return shapeZ;
			default:
				return shapeO;
		}
	}

	public void MoveRight () {
		if(tetris.MoveRotate(Position.right,0)){
			GrowFallExtension();
		}
		RefreshMoverPosition();
	}
	public void MoveLeft () {
		if(tetris.MoveRotate(-Position.right,0)){
			GrowFallExtension();
		}
		RefreshMoverPosition();
	}
	public bool MoveDown () {
		// The next fall is due one fallDelay plus any extension after the last one, but no later
		// than one fallDelay from now. The method returns true only when the piece could not move
		// and was glued and replaced, which is the condition DropPiece loops on.
		downFallTicker = Mathf.Min(downFallTicker+fallDelay+currentFallExtension, Time.time+fallDelay);
		currentFallExtension = 0;
		if(tetris.MoveRotate(-Position.up, 0)){
			RefreshMoverPosition();
			return false;
		}
		// glue
		GluePiece();
		CreatePiece();
		return true;
	}
	void GluePiece () {
		if(movingPiece == null){
			throw new System.Exception("Gluing null block.");
		}
		blockDropper.Glue(movingPiece);
		tetris.GlueBlock();
		pieceAlreadySwappedSinceLastGlue = false;
		List<int> poppedLines = new List<int>();
		tetris.CheckLines(ref poppedLines);
		if(poppedLines.Count > 0){
			DoRemovalEffects(poppedLines);
		}
	}
	void DoRemovalEffects (List<int> poppedLines) {
		effectsEndAt = Time.time+effectsDuration;
		// Delays gravity by the effect length for each removed row, for example 1 s for two rows.
		downFallTicker += effectsDuration*poppedLines.Count;
		bf.ExplodeLines(poppedLines, blockSploder);
		blockDropper.DropLines(poppedLines);
	}

	internal void SwapSavedPiece () {
		// Only one swap is allowed between glues, and GluePiece clears this flag.
		if(pieceAlreadySwappedSinceLastGlue){
			return;
		}
		pieceAlreadySwappedSinceLastGlue = true;
		Destroy(movingPiece.gameObject);
		bool validMove = tetris.SwapSavedPiece(); // if the new piece could'nt be placed at the top: GAMEOVER
		if(!validMove){
			GameOver();
		}
		ResetMovingPiece();
	}

	void RefreshQueue () {
		Piece[] queued = tetris.nextQueue.ToArray();
		for (int i = 0; i < pieceQueue.Length; i++) {
			pieceQueue[i].SetPiece(queued[i]);
		}
		if(tetris.savedPieceExists){
			savedPiece.SetPiece(tetris.savedPiece);
		}
	}

	void GameOver () {
		BlackBoard.gameOver = true;
		highScore.GetPlayerNameForHighScores(tetris.score);
	}

	void Update () {
		// After game over, input waits until the high score keyboard is closed. Escape quits, and
		// once the admiring time has passed, any key, click or touch reloads scene 0.
		if(BlackBoard.gameOver){
			// retry
			if(!highScore.keyboardActive){
				if(Input.GetKeyDown(KeyCode.Escape)){
					Quit();
				}
				if(highScore.playerAdmiringHighScoreTimeOver < Time.time && !highScore.keyboardActive && Time.time > highScore.playerAdmiringHighScoreTimeOver){
					if(Input.anyKeyDown || Input.GetMouseButtonDown(0) || Input.touchCount > 0){
						Application.LoadLevel(0);
					}
				}
			}
		}else{
			KeyboardInput();
		}
	}

	void Quit () {
		Application.Quit();
	}

	internal bool IsMoveRotationPossible (Position movement, int rotation) {
		return Tetris.MoveRotate(tetris, tetris.movingPiece.Clone(), movement, rotation);
	}

	internal bool MoveDownWouldGlue (){
		return !IsMoveRotationPossible(-Position.up, 0);
	}

	internal void DropPiece () {
		while(!MoveDown()){}
	}

	void KeyboardInput () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			GameOver();
		}
		// Auto-fall waits an extra fraction of fallDelay set by currentFallExtension, so recent
		// moves postpone the drop.
		if(Time.time > downFallTicker + currentFallExtension*fallDelay){
			MoveDown();
		}
	}
}
