/*
 * Models one falling piece as four block offsets around a pivot, with a board position and a
 * rotation index. The constructor picks the offsets and the number of rotation states for the
 * shape, then places the piece at its spawn point. Rotate only changes the index.
 * GetLocalPositions rotates the base offsets lazily and caches them, and GetPositions adds the
 * board position to those offsets.
 */
using UnityEngine;
using System;

public enum Shape{
	L,
	J,
	S,
	Z,
	T,
	I,
	O
}
public class Piece{
	public Shape shape;
	static Position origin = new Position(5,20);
	Position[] _localBlockPositions;
	public int rotation {get; private set;}
	public Position position = Position.zero;
	/// <summary>
	/// Number of rotation states. With steps of plus or minus one, Rotate keeps rotation between 0
	/// and this value minus one, so I, S and Z toggle between two states and O never turns.
	/// </summary>
	int _maxRotations = 2;
	int _spinDirection = 1;
	/// <summary>
	/// Rotation for which _rotatedBlockPositions was last filled. Starting at -1 makes the first
	/// GetLocalPositions call compute it.
	/// </summary>
	int _appliedRotation = -1;
	Position[] _rotatedBlockPositions = new Position[4];
	static Shape[] _shapes;

	public Piece(Shape shape){
		this.shape = shape;
		rotation = 0;
		InitLocalBlockPositions(this.shape);
		ResetPosition();
	}

	void InitLocalBlockPositions (Shape s) {
		if(s == Shape.I){
			_localBlockPositions = new Position[]{new Position(-2, 0), new Position(-1, 0), new Position(0, 0), new Position(1, 0)};
			_maxRotations = 2;
		}else if(s == Shape.L){
			_localBlockPositions = new Position[]{new Position(-1, -1), new Position(-1, 0), new Position(0, 0), new Position(1, 0)};
			_maxRotations = 4;
		}else if(s == Shape.J){
			_localBlockPositions = new Position[]{new Position(-1, 0), new Position(0, 0), new Position(1, 0), new Position(1, -1)};
			_maxRotations = 4;
		}else if(s == Shape.T){
			_localBlockPositions = new Position[]{new Position(-1, 0), new Position(0, 0), new Position(1, 0), new Position(0, -1)};
			_maxRotations = 4;
		}else if(s == Shape.Z){
			_localBlockPositions = new Position[]{new Position(-1, 1), new Position(0, 1), new Position(0, 0), new Position(1, 0)};
			_maxRotations = 2;
		}else if(s == Shape.S){
			_localBlockPositions = new Position[]{new Position(-1, 0), new Position(0, 0), new Position(0, 1), new Position(1, 1)};
			_maxRotations = 2;
		}else if(s == Shape.O){
			_localBlockPositions = new Position[]{new Position(0, 0), new Position(-1, 0), new Position(-1, 1), new Position(0, 1)};
			_maxRotations = 1;
		}
	}

	/// <summary>
	/// Returns the cached array itself, so a later rotation overwrites the contents that a caller
	/// is still holding.
	/// </summary>
	public Position[] GetLocalPositions(){
		if(_appliedRotation == rotation){
			return _rotatedBlockPositions;
		}
		_appliedRotation = rotation;
		RefreshRotatedPositions();
		return _rotatedBlockPositions;
	}

	void RefreshRotatedPositions () {
		for(int i=0; i<4; i++){
			_rotatedBlockPositions[i] = RotatePosition(_localBlockPositions[i]);
		}
	}

	public Position[] GetPositions () {
		Position[] localPositions = GetLocalPositions();
		Position[] outPositions = new Position[4];
		for (int i = 0; i < 4; i++) {
			outPositions[i] = localPositions[i] + position;
		}
		return outPositions;
	}

	/// <summary>
	/// Adding _maxRotations before the modulo keeps a step of -1 from going negative. With four
	/// states, rotation 0 turned by -1 gives (0-1+4)%4 = 3.
	/// </summary>
	public Position[] Rotate(int direction = 1){
		rotation = (rotation+direction*_spinDirection+_maxRotations)%_maxRotations;
		return GetLocalPositions();
	}

	Position RotatePosition (Position p) {
		if(rotation == 0){
			return p;
		}
		if(rotation == 1){
			return new Position(-p.y,p.x);
		}
		if(rotation == 2){
			return new Position(-p.x,-p.y);
		}
		return new Position(p.y,-p.x);
	}

	public static Shape GetRandomShape () {
		if(_shapes == null){
			_shapes = (Shape[])Enum.GetValues(typeof(Shape));
		}
		// The upper bound is exclusive, so this can draw one index past the last shape. That extra
		// value, or a repeat of the previous shape, gets a single reroll over the valid shapes,
		// and the reroll may repeat again.
		int rand = UnityEngine.Random.Range(0,_shapes.Length+1);
		if(rand == _shapes.Length || rand == previousRandomShape){
			rand = UnityEngine.Random.Range(0,_shapes.Length);
		}
		previousRandomShape = rand;
		return _shapes[rand];
	}
	static int previousRandomShape = 0;
	public static Piece MakeRandomPiece () {
		return new Piece(GetRandomShape());
	}
	
	internal Piece Clone () {
		return new Piece(shape){
			position = position,
			rotation = rotation
		};
	}

	/// <summary>
	/// I, L, J and T spawn one Position.up above origin, while S, Z and O stay at origin.
	/// </summary>
	internal void ResetPosition () {
		position = origin;
		// move to top
		if(shape == Shape.I){
			position += Position.up;
		}else if(shape == Shape.L){
			position += Position.up;
		}else if(shape == Shape.J){
			position += Position.up;
		}else if(shape == Shape.T){
			position += Position.up;
		}
	}
}
