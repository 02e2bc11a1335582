/*
 * Holds the game rules: an occupancy grid with a parallel grid of shapes, the moving piece, the
 * upcoming queue, a held piece, the score and the cleared-row count. MoveRotate validates moves
 * and rotations before applying them. GlueBlock writes a piece into the grid, after which
 * CheckLines removes full rows and scores them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tetris {
	internal int queueLenght = 4;
	/// <summary>
	/// The constructor sets these to 10 by 22. They are static, so they hold the values from the
	/// most recently built Tetris.
	/// </summary>
	public static int width {get; private set;}
	public static int height {get; private set;}
	internal bool[,] field;
	internal Shape[,] shapeField;
	public bool savedPieceExists;
	public Piece savedPiece;
	public Piece movingPiece;
	public Queue<Piece> nextQueue;
	public int score;
	public int rowsPopped;

	public Tetris(){
		width = 10;
		height = 22;
		field = new bool[width,height];
		shapeField = new Shape[width,height];
		nextQueue = new Queue<Piece>();
		for(int i=0; i<queueLenght; i++){
			nextQueue.Enqueue(Piece.MakeRandomPiece());
		}
	}
	
	public bool NextPiece () {
		AddPiece(CycleQueue());
		return this.MoveRotate(Position.zero,0); // false if lost
	}

	Piece CycleQueue () {
		// Tops the queue up to one more than queueLenght before taking the head, so queueLenght
		// pieces remain queued afterwards.
		while(nextQueue.Count <= queueLenght){
			nextQueue.Enqueue(Piece.MakeRandomPiece());
		}
		return nextQueue.Dequeue();
	}
	public void AddPiece (Piece block) {
		movingPiece = block;
		movingPiece.ResetPosition();
	}
	public void GlueBlock () {
		Position[] positions = movingPiece.GetPositions();
		for (int i = 0; i < 4; i++) {
			if(positions[i].y >= height){
				continue;
			}
			field[positions[i].x,positions[i].y] = true;
			shapeField[positions[i].x,positions[i].y] = movingPiece.shape;
		}
	}
	public void CheckLines (ref List<int> poppedLines) {
		for (int y = 0; y < height; y++) {
			bool lineFull = true;
			for (int x = 0; x < width; x++) {
				if(!field[x,y]){
					lineFull = false;
					break;
				}
			}
			if(lineFull){
				PopLine(y);
				if(poppedLines == null){
					poppedLines = new List<int>();
				}
				// Adding the earlier pop count gives each row's index before any shifting. If rows
				// 0 and 1 are full, row 0 is popped and recorded as 0. Row 1 then drops to 0, y--
				// rechecks it, and it is recorded as 0+1 = 1.
				poppedLines.Add(y+(poppedLines.Count));
				y--;
			}
		}
		if(poppedLines != null && poppedLines.Count > 0){
			// The level is read after rowsPopped grows. With 8 rows cleared before, a double
			// raises the total to 10, which gives level 2 and 20 points.
			rowsPopped += poppedLines.Count;
			switch (poppedLines.Count) {
				case 1:
					score += 4*GetLevel();
					break;
				case 2:
					score += 10*GetLevel();
					break;
				case 3:
					score += 30*GetLevel();
					break;
				case 4:
					score += 120*GetLevel();
					break;
				default:
					BlackBoard.Log("Somehow "+poppedLines.Count+" lines were destroyed at once.");
					break;
			}
		}
	}
	public int GetLevel () {
		return 1 + rowsPopped/10;
	}
	void PopLine (int lineNo) {
		// Moves every row above lineNo down by one and empties the top row of field. The top row
		// of shapeField keeps its old shapes.
		for (int y = lineNo; y < height - 1; y++) {
			for (int x = 0; x < width; x++) {
				field[x,y] = field[x,y+1];
				shapeField[x,y] = shapeField[x,y+1];
			}
		}
		for (int x = 0; x < width; x++) {
			field[x,height-1] = false;
		}
	}
	public bool MoveRotate (Position movement, int rotation) {
		movingPiece.Rotate(rotation);
		Position[] positions = movingPiece.GetPositions();
		for (int i = 0; i < 4; i++) {
			Position p = positions[i]+movement;
			// Cells past the sides or below row 0 are blocked. Cells at or above height pass
			// without a grid lookup, so pieces can sit above the visible rows. A failed test
			// undoes the rotation and leaves the piece unchanged.
			if(p.x < 0 || p.x >= width || p.y < 0 || (p.y < height && field[p.x,p.y])){
				movingPiece.Rotate(-rotation);
				return false;
			}
		}
		movingPiece.position += movement;
		return true;
	}
	
	public static bool MoveRotate (Tetris tetris, Piece piece, Position movement, int rotation) {
		piece.Rotate(rotation);
		Position[] positions = piece.GetPositions();
		for (int i = 0; i < 4; i++) {
			Position p = positions[i]+movement;
			if(p.x < 0 || p.x >= width || p.y < 0 || (p.y < height && tetris.field[p.x,p.y])){
				piece.Rotate(-rotation);
				return false;
			}
		}
		piece.position += movement;
		return true;
	}
	/// <summary>
	/// The first swap takes its replacement from the queue. The held piece keeps its rotation and
	/// regains its spawn position when it comes back.
	/// </summary>
	public bool SwapSavedPiece () {
		Piece currentMoveSavedPiece;
		if(savedPieceExists){
			currentMoveSavedPiece = savedPiece;
		}else{
			currentMoveSavedPiece = CycleQueue();
			savedPieceExists = true;
		}
		savedPiece = movingPiece;
		movingPiece = currentMoveSavedPiece;
		movingPiece.ResetPosition();
		return this.MoveRotate(Position.zero,0); // false if lost
	}

}
