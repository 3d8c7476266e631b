/*
 * Shared harness for the tests. TestGame's static constructor runs once, pointing Host at a new
 * temporary data folder and registering the scenes. Play drives the Game scene by navigating to a
 * level, sending swipes and running frames, then reads GameBoard's private fields by reflection
 * through Field. Parallel test runs are disabled because every test shares this static engine and
 * game state.
 */
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One engine for the whole test run: a fresh data folder and the example's scenes.
/// </summary>
public static class TestGame
{
    static TestGame()
    {
        // A GUID-named folder keeps saved data from earlier runs out of this one.
        var folder = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
        Host.SetDataFolder(folder);
        Scenes.Register();
    }

    /// <summary>
    /// The empty body is enough: calling it forces the static constructor to run.
    /// </summary>
    public static void Init() { }

    public static T Field<T>(object target, string name)
    {
        // Walks from the runtime type up through its base types, using DeclaredOnly on each, so
        // private fields declared on a base class are found. It throws ArgumentException with the
        // name if no class declares the field.
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null) return (T)field.GetValue(target);
        }
        throw new System.ArgumentException(name);
    }

    /// <summary>
    /// Passing true allows non-public parameterless constructors, so managers can be built outside
    /// the scene with fresh state.
    /// </summary>
    public static T Create<T>() => (T)System.Activator.CreateInstance(typeof(T), true);

    /// <summary>What the game prints while the action runs.</summary>
    public static string Capture(System.Action action)
    {
        var output = new StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(output);
        // The finally block restores the original console writer even when the action throws.
        try { action(); }
        finally { System.Console.SetOut(console); }
        return output.ToString();
    }
}

/// <summary>
/// Plays the Game scene as the example builds it.
/// </summary>
public static class Play
{
    public static void Start()
    {
        TestGame.Init();
        Host.LoadScene("Splash");
        Host.Run(0.5f);
    }

    public static GameBoard Open(int order, int maxPassed)
    {
        TestGame.Init();
        // The best level is set before navigation, then half a second of frames runs before the
        // board is looked up.
        GameRecord.MaxPassedLevel = maxPassed;
        SceneNavigator.GotoLevel(order, true);
        Host.Run(0.5f);
        return Board;
    }

    public static GameBoard Board => Host.Find("GameBoard").GetComponent<GameBoard>();

    public static void Swipe(Direction direction, float wait = 1.5f)
    {
        // Each swipe covers 400 units, and any direction other than UP, DOWN or LEFT swipes right.
        Host.Swipe(direction == Direction.UP ? new Vector2(0, 400) : direction == Direction.DOWN ? new Vector2(0, -400)
            : direction == Direction.LEFT ? new Vector2(-400, 0) : new Vector2(400, 0));
        Host.Run(wait);
    }

    /// <summary>Swipes the level's answer, waiting after each swipe (after the last: lastWait).</summary>
    public static void Answer(int order, float lastWait = 1.5f)
    {
        var steps = LevelManager.Instance.LoadLevel(order).Board.AnswerSteps;
        // Each BoardMoveStep is cast to Direction by its integer value, so both enums must use the
        // same numbers.
        for (int i = 0; i < steps.Count; i++) Swipe((Direction)(int)steps[i], i == steps.Count - 1 ? lastWait : 1.5f);
    }

    public static (int, int) Player(GameBoard board) => (TestGame.Field<int>(board, "playerRow"), TestGame.Field<int>(board, "playerCol"));

    public static int Left(GameBoard board) => TestGame.Field<int>(board, "leftMarkCells");

    public static string State(GameBoard board) => TestGame.Field<object>(board, "gameState").ToString();

    public static bool Covered(GameBoard board, int row, int col) => TestGame.Field<GameBoardCell[,]>(board, "currentCells")[row, col].IsPassedBy;

    /// <summary>Runs frames until the board is won, at most ten seconds.</summary>
    public static bool RunUntilWon(GameBoard board)
    {
        // The loop runs at most 600 frames and matches the state by its enum name.
        for (int i = 0; i < 600 && State(board) != "GameOver"; i++) Host.Frame();
        return State(board) == "GameOver";
    }
}
