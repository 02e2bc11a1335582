using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads scene 0 as the example builds it and plays it with the example's input events.
/// </summary>
static class Game {
	static Game () {
		PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "falling-blocks-tests-prefs.txt");
	}

	/// <summary>
	/// Starts a game whose first pieces are the given ones, with an empty high score table.
	/// </summary>
	public static TetrisVisualizer Start (params Shape[] pieces) {
		PlayerPrefs.DeleteAll();
		Engine.quit = false;
		Input.mouseHeld = false;
		Engine.levels[0] = Example.BuildScene;
		Engine.LoadLevel(0);
		TetrisVisualizer tv = Visualizer();
		tv.tetris.nextQueue.Clear();
		foreach (Shape shape in pieces) {
			tv.tetris.nextQueue.Enqueue(new Piece(shape));
		}
		Engine.Frame();
		return tv;
	}

	public static TetrisVisualizer Visualizer () {
		return (TetrisVisualizer)Object.FindObjectOfType(typeof(TetrisVisualizer));
	}

	public static void Play (params string[] events) {
		foreach (string e in events) {
			Example.Play(e);
		}
	}

	public static void Tap () {
		Play("press 240 400", "release");
	}

	/// <summary>
	/// One drag of a cell's threshold for each cell, right for positive counts.
	/// </summary>
	public static void Drag (int cells) {
		Play("press 240 400");
		for (int i = 1; i <= System.Math.Abs(cells); i++) {
			Play("move " + (240 + System.Math.Sign(cells) * 30 * i) + " 400");
		}
		Play("release");
	}

	public static void Flick () {
		Play("press 240 400", "move 240 390", "move 240 380", "release");
	}

	public static void Hold () {
		Play("press 240 400", "move 240 430", "release");
	}

	/// <summary>
	/// The printed rows of the screen, top first, without the texts.
	/// </summary>
	public static string[] Rows () {
		return Example.Show().Split("Score:")[0].TrimEnd('\n').Split('\n');
	}

	public static int Count (char c) {
		return string.Concat(Rows()).Count(x => x == c);
	}

	public static string Shown (PieceWindow window) {
		return window.transform.GetChild(0).renderer.material.name;
	}
}
