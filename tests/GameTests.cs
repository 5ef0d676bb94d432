/*
 * Plays the game through the player's commands and checks boards, scores, saved preferences and
 * which scene is active. SetBoard replaces the grid's tiles with a given layout, and a move
 * command then acts on it. Player.Rows and Count read the board back, where one tile more than the
 * move itself leaves shows that a tile was spawned. The normal and reverse games use separate
 * PlayerPrefs keys, and each Boot starts again from the start scene.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Harness;

/// <summary>The game, its menus and its clock through the scenes as the player builds them, then their rules.</summary>
public class GameTests
{
    static string Scene()
    {
        // The name of the active scene is the check for every menu and end-of-game transition.
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void NormalGameSlidesMergesScoresAndEnds()
    {
        Boot();
        // These values are set before the game is entered, and the game shows them as the high
        // score and the last moves.
        PlayerPrefs.SetInt("Highscore", 6);
        PlayerPrefs.SetInt("MoveScore", 9);
        Run("click normal");
        Assert.Equal("GameScene", Scene());
        Assert.Equal(1, Count(Player.Rows()));
        Assert.Equal("6", Text("highscore"));
        Assert.Equal("9", Text("lastmoves"));

        GridManager grid = Find<GridManager>();
        SetBoard(grid, "2 2 2 2", ". . . .", ". . . .", ". . . 4");
        // A row of 2 2 2 2 moved left gives 4 4, the lone 4 slides to the left edge, and one new
        // tile makes 4 tiles in all; the score is 4+4=8, which beats the saved 6, so the high
        // score becomes 8.
        Run("swipe left");
        string[] rows = Player.Rows();
        Assert.StartsWith("4 4", rows[0]);
        Assert.StartsWith("4", rows[3]);
        Assert.Equal(4, Count(rows));
        Assert.Equal("8", Text("score"));
        Assert.Equal("8", Text("highscore"));
        Assert.Equal(8, PlayerPrefs.GetInt("Highscore"));
        Assert.Equal("1", Text("moves"));

        // music2 toggles the sound: the first click sets the swipe sound to 0 and shows
        // blockAdisable, the second sets the volume back to 1.
        Run("click music2");
        Assert.Equal(0f, Named("swipesound").GetComponent<AudioSource>().volume);
        Assert.Equal("blockAdisable", Named("music").GetComponent<UnityEngine.UI.Image>().overrideSprite.name);
        Run("click music2");
        Assert.Equal(1f, Named("swipesound").GetComponent<AudioSource>().volume);

        // Reset clears the board to a single tile and the score to 0.
        Run("reset");
        Assert.Equal(1, Count(Player.Rows()));
        Assert.Equal("0", Text("score"));

        // Moving right fills the only empty cell with a new tile, after which no two neighbours
        // are equal, so the lose scene opens within 0.1 seconds; the normal game's CurrentScore is
        // then 0.
        SetBoard(grid, "8 16 8 .", "32 64 32 64", "64 32 64 32", "32 64 32 64");
        Run("right", "wait 0.1");
        Assert.Equal("gameLoose", Scene());
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentScore"));

        Boot();
        Run("click normal");
        // Merging two 2048 tiles into 4096 opens the win scene.
        SetBoard(Find<GridManager>(), ". . . .", "2 2048 2048 .", ". . . .", ". . . .");
        Run("right");
        Assert.Equal("gamewin", Scene());
    }

    [Fact]
    public void ReverseGameKeepsItsOwnScores()
    {
        Boot();
        // A normal-game score is set here to show that the reverse game does not use it.
        PlayerPrefs.SetInt("CurrentScore", 999);
        Run("click rev");
        Assert.Equal("GameScene1", Scene());
        Gridmanagerrev grid = Find<Gridmanagerrev>();
        SetBoard(grid, "4 4 . .", ". . . .", ". . . .", ". . . .");
        // 4 4 moved right merges to 8 at the right edge, and the new tile makes two tiles; 8 is
        // saved as Highscorerev, with one move in MoveScorerev.
        Run("right");
        Assert.EndsWith(" 8", Player.Rows()[0]);
        Assert.Equal(2, Count(Player.Rows()));
        Assert.Equal(8, PlayerPrefs.GetInt("Highscorerev"));
        Assert.Equal(1, PlayerPrefs.GetInt("MoveScorerev"));
        Assert.Contains("the score is8", Log.ToString());

        Run("click music");
        Assert.Equal("blockAdisable", Named("music").GetComponent<UnityEngine.UI.Image>().overrideSprite.name);
        Run("click music2");
        Assert.Equal(1f, Named("gamesounds").GetComponent<AudioSource>().volume);

        // The score text is taken before the loss so that it can still be read once gameLooserev
        // is active; unlike the normal game, CurrentScorerev keeps 8.
        UnityEngine.UI.Text score = Named("score").GetComponent<UnityEngine.UI.Text>();
        SetBoard(grid, "8 16 8 .", "32 64 32 64", "64 32 64 32", "32 64 32 64");
        Run("right", "wait 0.1");
        Assert.Equal("gameLooserev", Scene());
        Assert.Equal(8, PlayerPrefs.GetInt("CurrentScorerev"));
        Assert.Equal("8", score.text);

        Boot();
        Run("click rev");
        SetBoard(Find<Gridmanagerrev>(), ". . . .", "2 2048 2048 .", ". . . .", ". . . .");
        Run("right");
        Assert.Equal("gamewinrev", Scene());
        // The 2048+2048 merge leaves 4096 as CurrentScorerev.
        Assert.Equal(4096, PlayerPrefs.GetInt("CurrentScorerev"));
    }

    [Fact]
    public void StartMenuOpensScenesAndAddresses()
    {
        Boot();
        // Opened addresses are written to the log as OpenURL lines, which is how these buttons are
        // checked.
        Run("click rate", "click termsofuse", "click Privacypolicy");
        Assert.Contains("OpenURL market://details?id=com.game.game4096", Log.ToString());
        Assert.Contains("OpenURL http://studio.example/terms_of_service.php", Log.ToString());
        Assert.Contains("OpenURL http://studio.example/privacy_policy.php", Log.ToString());
        Run("click opentips");
        Assert.Equal("tips", Scene());
        Boot();
        Run("click rev");
        Assert.Equal("GameScene1", Scene());
    }

    [Fact]
    public void EscapeTwiceWithinAShortTimeLeaves()
    {
        Boot();
        // Escapes 0.5 seconds apart stay in start, while two with no wait between them go to exit.
        Run("escape", "wait 0.5", "escape");
        Assert.Equal("start", Scene());
        Run("wait 0.5", "escape", "escape");
        Assert.Equal("exit", Scene());
    }

    [Fact]
    public void InGameMenuPausesAndNavigates()
    {
        Boot();
        Run("click normal", "wait 1");
        // The timer counts seconds of play: it shows 1 after one second and still shows 1 after
        // another second with the pause panel open and Swipe disabled.
        Assert.Equal("1", Text("timer"));
        Run("escape");
        GameObject panel = Named("pausepanel");
        Assert.True(Named("pauseimage").activeSelf);
        Assert.False(Find<Swipe>().enabled);
        Run("wait 1");
        Assert.Equal("1", Text("timer"));
        Run("click Onresume");
        Assert.False(panel.activeSelf);
        Assert.True(Find<Swipe>().enabled);

        // Pause and Resume set Time.timeScale to 0 and to 1.
        Run("click Pause");
        Assert.Equal(0f, Time.timeScale);
        Run("click Resume");
        Assert.Equal(1f, Time.timeScale);

        Run("click opengmail", "click scene.rate");
        Assert.Contains("OpenURL https://accounts.google.com/ServiceLogin", Log.ToString());
        Assert.Contains("OpenURL market://details?id=com.obleza.neon", Log.ToString());

        // backtohome leaves the game between 1 and 2.1 seconds after the click.
        Run("click backtohome", "wait 1");
        Assert.Equal("GameScene", Scene());
        Run("wait 1.1");
        Assert.Equal("start", Scene());
        // Each in-game button is tried from a fresh boot, and each pair gives the button and the
        // scene it must open.
        foreach (string[] pair in new[] { new[] { "rev", "GameScene1" }, new[] { "normal", "GameScene" }, new[] { "Backtostart", "start" }, new[] { "opentips", "tips" }, new[] { "gameoverpopup", "exit" } })
        {
            Boot();
            Run("click normal", "click scene." + pair[0]);
            Assert.Equal(pair[1], Scene());
        }
    }

    [Fact]
    public void ClockShowsLocalDateAndTime()
    {
        Boot();
        Run("click normal");
        // The clock text uses day/month/year, four spaces, then 24-hour time, and it must be no
        // more than five seconds before now.
        DateTime shown = DateTime.ParseExact(Text("clock"), "dd/MM/yyyy    HH:mm:ss", CultureInfo.InvariantCulture);
        Assert.InRange((DateTime.Now - shown).TotalSeconds, 0, 5);
    }

    [Fact]
    public void TilesMergeOnceAMoveAndNoTileFollowsAMoveThatChangedNothing()
    {
        Boot();
        Run("click normal");
        GridManager grid = Find<GridManager>();
        SetBoard(grid, "2 2 4 .", "2 . . .", ". . . .", ". . . .");
        // 2 2 4 moved left gives 4 4, because the new 4 does not merge again with the 4 in the
        // same move; the 2 stays in row 1, and one new tile makes 4 tiles.
        Run("left");
        Assert.StartsWith("4 4 ", Player.Rows()[0]);
        Assert.DoesNotContain("8", string.Join(" ", Player.Rows()));
        Assert.Equal(4, Count(Player.Rows()));

        SetBoard(grid, "2 4 . .", "4 . . .", ". . . .", ". . . .");
        // Moving left changes nothing here, so no tile is added and 3 remain, yet the moves text
        // still goes to 2.
        Run("left");
        Assert.Equal(3, Count(Player.Rows()));
        Assert.Equal("2", Text("moves"));
    }

    [Fact]
    public void ASwipeCountsPastTheDeadZoneAlongItsLongerAxis()
    {
        Boot();
        Run("click normal");
        SetBoard(Find<GridManager>(), ". . . .", ". 2 . .", ". . . .", ". . . .");
        // Both gestures start at the origin: the first ends 60 across and 60 down and moves
        // nothing, the second is longer across (150 against 120) and moves the tile right.
        foreach (Vector3 end in new[] { new Vector3(60f, -60f, 0f), new Vector3(150f, -120f, 0f) })
        {
            Input.Pointer(true, new Vector3(0f, 0f, 0f));
            Engine.Step();
            Input.Pointer(false, end);
            Engine.Step();
            Engine.Step();
        }
        // Board is indexed by column, then row: the tile from column 1 of row 1 is now in column
        // 3, and moves shows 1, so only the second gesture counted.
        Assert.Equal("2", Player.Board()[3, 1]);
        Assert.Equal("1", Text("moves"));
    }

    [Fact]
    public void GameIsOverOnlyOnAFullBoardWithoutEqualNeighbours()
    {
        Boot();
        Run("click normal");
        // This is the losing board except that the bottom row puts 64 under 64 in the first
        // column, so after the right move the board is full with 16 tiles yet the game goes on.
        SetBoard(Find<GridManager>(), "8 16 8 .", "32 64 32 64", "64 32 64 32", "64 16 32 64");
        Run("right", "wait 0.1");
        Assert.Equal("GameScene", Scene());
        Assert.Equal(16, Count(Player.Rows()));
    }
}
