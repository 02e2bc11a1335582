/*
 * Each test starts scene 0 with chosen pieces through Game.Start, drives it with the example's
 * input events and checks tv.tetris, BlackBoard or the printed screen. Each event sent here runs
 * one frame of 1/60 s, and "wait N" runs N frames, so all timings are frame counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, played through the example's scene.
/// </summary>
public class JobTests {
	[Fact]
	public void StartShowsPieceShadowQueueAndScore () {
		Game.Start(Shape.I, Shape.O, Shape.T, Shape.S, Shape.Z);
		Assert.Contains("IIII", Game.Rows()[0]);
		Assert.Equal(4, Game.Count('+'));
		Assert.True(Game.Count('.') > 0);
		foreach (char shape in "IOTSZ") {
			Assert.Equal(4, Game.Count(shape));
		}
		Assert.Contains("Score: 0", Example.Show());
	}

	[Fact]
	public void GravityDropsThePieceARowPerFallDelay () {
		TetrisVisualizer tv = Game.Start(Shape.O);
		// Counting the frame Start runs, the two checks come after 41 and 61 frames.
		Game.Play("wait 40");
		Assert.Equal(20, tv.tetris.movingPiece.position.y);
		Game.Play("wait 20");
		Assert.Equal(19, tv.tetris.movingPiece.position.y);
	}

	[Fact]
	public void SidewaysDragMovesACellPerThresholdUntilTheWall () {
		TetrisVisualizer tv = Game.Start(Shape.I);
		Game.Drag(4);
		Assert.Equal(8, tv.tetris.movingPiece.position.x);
		Assert.Equal("      IIII#####", Game.Rows()[0]);
	}

	[Fact]
	public void TapRotatesAndShiftsOffTheWall () {
		TetrisVisualizer tv = Game.Start(Shape.I);
		Game.Tap();
		Assert.Equal(1, tv.tetris.movingPiece.rotation);
		Game.Drag(-4);
		Game.Tap();
		Assert.Equal(0, tv.tetris.movingPiece.rotation);
		Assert.Equal(2, tv.tetris.movingPiece.position.x);
		Assert.StartsWith("IIII", Game.Rows()[0]);
	}

	[Fact]
	public void SlideDownMovesARowAndNeverGlues () {
		TetrisVisualizer tv = Game.Start(Shape.O);
		// Twenty-two 10-pixel moves take the held press 220 pixels down and bring the O to row 0
		// without gluing it.
		Game.Play("press 240 700");
		for (int y = 690; y >= 480; y -= 10) {
			Game.Play("move 240 " + y);
		}
		Game.Play("wait 20", "release");
		Assert.Equal(0, tv.tetris.movingPiece.position.y);
		Assert.Equal(Shape.O, tv.tetris.movingPiece.shape);
		Assert.DoesNotContain(true, tv.tetris.field.Cast<bool>());
	}

	[Fact]
	public void FlickDropsAndGluesThePiece () {
		TetrisVisualizer tv = Game.Start(Shape.O, Shape.I);
		Game.Flick();
		Assert.True(tv.tetris.field[4,0] && tv.tetris.field[5,1]);
		Assert.Equal(Shape.I, tv.tetris.movingPiece.shape);
		Assert.Equal("    OO    #####", Game.Rows().Last());
	}

	[Fact]
	public void UpwardDragHoldsThePieceOnce () {
		TetrisVisualizer tv = Game.Start(Shape.O, Shape.I, Shape.T);
		Game.Hold();
		Assert.Equal(Shape.I, tv.tetris.movingPiece.shape);
		Assert.Equal("O", Game.Shown(tv.savedPiece));
		Game.Hold();
		Assert.Equal(Shape.I, tv.tetris.movingPiece.shape);
	}

	[Fact]
	public void FullRowIsRemovedAndScoredWhileInputWaits () {
		TetrisVisualizer tv = Game.Start(Shape.I, Shape.I, Shape.O, Shape.T);
		Game.Drag(-3);
		Game.Flick();
		Game.Drag(1);
		Game.Flick();
		Game.Drag(4);
		Game.Flick();
		Assert.Equal(4, tv.tetris.score);
		Assert.True(BlackBoard.GameInputNotAllowed);
		Game.Tap();
		Assert.Equal(0, tv.tetris.movingPiece.rotation);
		Game.Play("wait 40");
		Assert.False(BlackBoard.GameInputNotAllowed);
		// The 22 letters are the O's 2 fallen blocks, the T's 4 and 16 in the four queue windows.
		Assert.Equal("     +  OO#####", Game.Rows().Last());
		Assert.Equal(22, string.Concat(Game.Rows()).Count(char.IsLetter));
	}

	[Fact]
	public void ShadowLightsTheColumnAndTheLandingCells () {
		Game.Start(Shape.O);
		// There are 36 faint cells down the O's two columns and 4 landing cells.
		Assert.Equal(36, Game.Count('.'));
		Assert.Equal(4, Game.Count('+'));
		Assert.Contains("++", Game.Rows().Last());
	}

	[Fact]
	public void QueueWindowsShowTheComingPieces () {
		TetrisVisualizer tv = Game.Start(Shape.O, Shape.I, Shape.T, Shape.S, Shape.Z, Shape.L);
		Assert.Equal("ITSZ", string.Concat(tv.pieceQueue.Select(Game.Shown)));
		Game.Flick();
		Assert.Equal("TSZL", string.Concat(tv.pieceQueue.Select(Game.Shown)));
	}

	[Fact]
	public void ScoreTextFollowsTheScore () {
		TetrisVisualizer tv = Game.Start();
		tv.tetris.score = 120;
		Game.Play("wait 1");
		Assert.Contains("Score: 120", Example.Show());
	}

	[Fact]
	public void EscapeEndsTheGameAndTheTypedNameEntersTheTable () {
		TetrisVisualizer tv = Game.Start();
		tv.tetris.score = 50;
		Game.Play("key Escape");
		Assert.True(BlackBoard.gameOver);
		Assert.Contains("New high score", Example.Show());
		// \b is a backspace, so z is erased; the newline that Play appends saves "Ada" at rank 0.
		Game.Play("type Adz\ba");
		Assert.Contains("HIGH SCORES\n1. Ada 50", Example.Show());
		Assert.Contains("HighScoreName0=Ada", System.IO.File.ReadAllText(PlayerPrefs.file));
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void AfterTheTableATapRestartsAndEscapeQuits () {
		TetrisVisualizer tv = Game.Start();
		Game.Play("key Escape");
		// A score of 0 shows the table at once for 3 seconds, and a tap within them does not
		// restart.
		Game.Tap();
		Assert.Same(tv, Game.Visualizer());
		// 180 frames make those 3 seconds, so this tap loads a new scene.
		Game.Play("wait 180", "press 240 400", "release");
		Assert.NotSame(tv, Game.Visualizer());
		Assert.False(BlackBoard.gameOver);
		int top = Game.Visualizer().tetris.movingPiece.position.y;
		Game.Play("wait 60");
		Assert.True(Game.Visualizer().tetris.movingPiece.position.y < top);
		Game.Play("key Escape", "key Escape");
		Assert.True(Engine.quit);
	}
}
