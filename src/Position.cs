using UnityEngine;

/// <summary>
/// A cell of the field, or an offset between cells.
/// </summary>
public struct Position {
	public int x, y;
	public static Position zero {get {return new Position(0,0);}}
	public static Position up {get {return new Position(0,1);}}
	public static Position right {get {return new Position(1,0);}}
	public Vector3 vector3 {get {return new Vector3(x, y, 0);}}

	public Position (int x, int y) {
		this.x = x;
		this.y = y;
	}

	public static Position operator + (Position a, Position b) {
		return new Position(a.x+b.x, a.y+b.y);
	}
	public static Position operator - (Position p) {
		return new Position(-p.x, -p.y);
	}
}
