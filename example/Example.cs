using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Does the engine's part: builds scene 0 in code, runs a frame for each input event read from
/// standard input and prints the screen as text.
/// </summary>
public static class Example {
	static void Main () {
		Engine.levels[0] = BuildScene;
		Engine.LoadLevel(0);
		Engine.Frame();
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null){
			Console.Write(Play(line));
		}
		Console.Write(Show());
	}

	/// <summary>
	/// Scene 0, as the engine would load it.
	/// </summary>
	public static void BuildScene () {
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.pixelWidth = 480;
		camera.pixelHeight = 800;
		Transform blockPrefab = new GameObject("Block").transform;
		blockPrefab.gameObject.AddComponent<Renderer>().enabled = false;

		GameObject board = new GameObject("Board");
		TetrisVisualizer tv = board.AddComponent<TetrisVisualizer>();
		tv.blockPrefab = blockPrefab;
		tv.shapeI = ShapeMaterial("I", new Color(0, 1, 1));
		tv.shapeJ = ShapeMaterial("J", new Color(0, 0, 1));
		tv.shapeL = ShapeMaterial("L", new Color(1, 0.5f, 0));
		tv.shapeT = ShapeMaterial("T", new Color(0.5f, 0, 1));
		tv.shapeS = ShapeMaterial("S", new Color(0, 1, 0));
		tv.shapeZ = ShapeMaterial("Z", new Color(1, 0, 0));
		tv.shapeO = ShapeMaterial("O", new Color(1, 1, 0));
		tv.savedPiece = Window(-9, 8);
		tv.pieceQueue = new PieceWindow[]{Window(8, 8), Window(8, 4), Window(8, 0), Window(8, -4)};
		board.AddComponent<ShadowField>();
		board.AddComponent<BlockField>();
		board.AddComponent<DroppinBlocks>();
		board.AddComponent<BlockSploder>();
		board.AddComponent<BlackBoard>();
		board.AddComponent<TouchInput>();

		GameObject score = new GameObject("Score");
		score.AddComponent<TextMesh>();
		score.AddComponent<UpdatingScore>();
		GameObject highScore = new GameObject("High score");
		highScore.AddComponent<TextMesh>();
		highScore.AddComponent<HighScore>();
	}

	static Material ShapeMaterial (string name, Color color) {
		return new Material{name = name, color = color};
	}

	static PieceWindow Window (float x, float y) {
		GameObject window = new GameObject("Piece window");
		window.transform.localPosition = new Vector3(x, y, 0);
		return window.AddComponent<PieceWindow>();
	}

	/// <summary>
	/// Runs one input event: press X Y, move X Y, release, key NAME, type TEXT, wait N or show.
	/// Returns what it prints.
	/// </summary>
	public static string Play (string line) {
		string[] words = line.Trim().Split(' ', 2);
		string[] args = words.Length > 1 ? words[1].Split(' ') : new string[0];
		switch (words[0]) {
			case "press":
			case "move":
				Input.mouseHeld = true;
				Input.mousePosition = new Vector3(float.Parse(args[0]), float.Parse(args[1]), 0);
				break;
			case "release":
				Input.mouseHeld = false;
				break;
			case "key":
				Input.keyPressed = Enum.Parse<KeyCode>(args[0], true);
				break;
			case "type":
				Input.inputString = words[1]+"\n";
				break;
			case "wait":
				for (int i = 1; i < int.Parse(args[0]); i++) {
					Engine.Frame();
				}
				break;
			case "show":
				return Show();
			default:
				return "Unknown event: "+line+"\n";
		}
		Engine.Frame();
		return "";
	}

	/// <summary>
	/// Each enabled renderer as a character at its rounded position: a block by its material's
	/// letter, a faint shadow cell '.', a landing shadow cell '+'; then each TextMesh's text.
	/// </summary>
	public static string Show () {
		Dictionary<(int, int), char> cells = new Dictionary<(int, int), char>();
		int left = int.MaxValue, right = int.MinValue, bottom = int.MaxValue, top = int.MinValue;
		foreach (Renderer r in UnityEngine.Object.FindObjectsOfType(typeof(Renderer))) {
			(int x, int y) cell = ((int)Math.Round(r.transform.position.x), (int)Math.Round(r.transform.position.y));
			left = Math.Min(left, cell.x);
			right = Math.Max(right, cell.x);
			bottom = Math.Min(bottom, cell.y);
			top = Math.Max(top, cell.y);
			char shown = !r.enabled ? ' ' : r.material.color.a < 0.3f ? '.' : r.material.color.a < 1 ? '+' : r.material.name[0];
			if(!cells.ContainsKey(cell) || cells[cell] == ' ' || char.IsLetter(shown)){
				cells[cell] = shown;
			}
		}
		string screen = "";
		for (int y = top; y >= bottom; y--) {
			for (int x = left; x <= right; x++) {
				screen += cells.ContainsKey((x, y)) ? cells[(x, y)] : '#';
			}
			screen += "\n";
		}
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh))) {
			screen += text.gameObject.name+": "+text.text+"\n";
		}
		return screen;
	}
}
