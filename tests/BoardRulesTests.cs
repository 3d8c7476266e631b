/*
 * Drives the Game scene through the test host. Each test opens a level with Play.Open, may swap in
 * a board from a JSON grid, then moves the player by swipes or arrow keys. It checks the player's
 * (row, column) cell, the covered cells, the count left, the stone's sink state and the board
 * state. The constructor resets the game and clears Host.Errors, so each closing Assert.Empty sees
 * only errors raised by that test.
 */
using UnityEngine;
using Xunit;

/// <summary>The move rules of GameBoard, played by swipes on the Game scene.</summary>
public class BoardRulesTests
{
    public BoardRulesTests()
    {
        TestGame.Init();
        Host.Errors.Clear();
    }

    /// <summary>
    /// Takes the level that Play.Open(3, 2) shows and replaces its board with the given rows,
    /// wrapped as the board field of a level JSON. It then runs the host for half a second before
    /// the caller's first move.
    /// </summary>
    static GameBoard Custom(string cells)
    {
        var board = Play.Open(3, 2);
        board.ResetBoard(new Level("{\"board\": " + cells + "}").Board);
        Host.Run(0.5f);
        return board;
    }

    [Fact]
    public void SlidesStopAtObstaclesEdgesCoveredTilesAndTheUnsunkStone()
    {
        // Reading 2 as the player, 1 as an obstacle and 10 as the stone gives this path: right
        // stops at (0,2) before the obstacle at (0,3), down reaches (2,2), right is blocked by the
        // unsunk stone, left reaches (2,0), and up stops at (1,0) beside the covered start.
        var board = Custom("[[2, 0, 0, 1], [0, 1, 0, 0], [0, 0, 0, 10]]");
        Play.Swipe(Direction.RIGHT);
        Assert.Equal((0, 2), Play.Player(board));
        Play.Swipe(Direction.DOWN);
        Assert.Equal((2, 2), Play.Player(board));
        Play.Swipe(Direction.RIGHT);
        Assert.Equal((2, 2), Play.Player(board));
        Play.Swipe(Direction.LEFT);
        Assert.Equal((2, 0), Play.Player(board));
        Play.Swipe(Direction.UP);
        Assert.Equal((1, 0), Play.Player(board));
        Assert.True(Play.Covered(board, 2, 0));
        Assert.False(Play.Covered(board, 1, 0));

        var target = TestGame.Field<Target>(board, "target");
        // The two cells left fit (1,3), which the slides never reach, and (1,0), where the player
        // stands and which Covered still reports as uncovered.
        Assert.Equal(2, Play.Left(board));
        Assert.Equal(1, target.SinkState);
        Assert.False(target.CanStandingOn());
        Assert.Equal("Ready", Play.State(board));

        // Without a touch the arrow keys slide the player; facing down leaves the sprite on the player.
        board = Custom("[[2, 0, 0], [0, 0, 10]]");
        Host.Key(KeyCode.DownArrow);
        Host.Run(1.5f);
        Assert.Equal((1, 0), Play.Player(board));
        var player = TestGame.Field<Player>(board, "player");
        Assert.Equal(player.transform.position.x, player.spriterenderer.transform.position.x);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OneWayLanesBlockCrossingMoves()
    {
        var board = Custom("[[2, 5, 0], [4, 1, 1], [0, 0, 10]]");
        Play.Swipe(Direction.RIGHT);
        Play.Swipe(Direction.DOWN);
        // Neither swipe moves the player off (0,0), so the lanes at (0,1) and (1,0) both refuse
        // entry in these directions.
        Assert.Equal((0, 0), Play.Player(board));

        board = Custom("[[1, 0, 1], [2, 4, 1], [1, 1, 10]]");
        Play.Swipe(Direction.RIGHT);
        // The lane at (1,1) takes the player entering from the left but refuses the upward slide
        // toward the open cell (0,1).
        Assert.Equal((1, 1), Play.Player(board));
        Play.Swipe(Direction.UP);
        Assert.Equal((1, 1), Play.Player(board));
        Assert.False(Play.Covered(board, 1, 1));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AutoTurnTilesRedirectTheSlideAndStayUncovered()
    {
        var board = Play.Open(5, 4);
        Play.Swipe(Direction.RIGHT, 2f);
        // The expected cells fit a slide along row 0, a turn down at (0,2), which stays uncovered,
        // and a stop at (2,2).
        Assert.Equal((2, 2), Play.Player(board));
        Assert.True(Play.Covered(board, 0, 1));
        Assert.False(Play.Covered(board, 0, 2));
        Assert.True(Play.Covered(board, 1, 2));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheLastTileSinksTheStoneAndTheWinCountsOnce()
    {
        var board = Play.Open(1, 0);
        Play.Swipe(Direction.RIGHT);
        Play.Swipe(Direction.DOWN);
        var target = TestGame.Field<Target>(board, "target");
        Assert.Equal(1, target.SinkState);
        Play.Swipe(Direction.LEFT, 0.5f);
        Assert.Equal("LastTile", Play.State(board));
        Assert.Equal(2, target.SinkState);
        Assert.True(Play.RunUntilWon(board));
        Assert.Equal((2, 0), Play.Player(board));

        // After the win, a further swipe must not move the player, and the level counters must
        // show a single pass: max passed 1, current 2.
        Host.Run(3f);
        Play.Swipe(Direction.RIGHT);
        Assert.Equal((2, 0), Play.Player(board));
        Assert.Equal(1, GameRecord.MaxPassedLevel);
        Assert.Equal(2, GameRecord.CurrentLevel);
        Assert.NotNull(Host.Find("AttackWinDialog(Clone)"));
        Assert.Empty(Host.Errors);
    }
}
