/*
 * Fills a freshly emptied scene, as Engine.sceneBuilder, with the GameObjects and components its
 * scripts reach, wiring their public fields by hand. Build chooses the layout by scene name. The
 * start scene gets the analytics group and a menu. Both game scenes get the analytics group plus a
 * board, walls, tile prefabs, labels, clock, timer and pause objects; GameScene1 takes
 * Gridmanagerrev and its extra labels, and GameScene takes GridManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects that each scene's scripts reach through their public fields and lookups, as
/// the Unity scenes (not written here) would hold them. Art is blank placeholders. A scene that is
/// not built here (exit, tips, gameLoose, gamewin, gameLooserev, gamewinrev) is empty.
/// </summary>
public static class Scenes
{
    public static void Build(string name)
    {
        // Any other name matches no branch, so that scene stays empty.
        if (name == "start")
        {
            // The returned Agilelog is not needed here; only Game hands it on, to scene.
            Analytics();
            new GameObject("menu").AddComponent<scene2>();
        }
        else if (name == "GameScene" || name == "GameScene1")
        {
            // Both game scenes share one layout apart from which grid manager the board carries
            // and the fields wired into it.
            Game(name == "GameScene1");
        }
    }

    /// <summary>The analytics object with its token, the offline panel, the transaction tracker and the client.</summary>
    static Agilelog Analytics()
    {
        GameObject agile = new GameObject("agile");
        agile.AddComponent<token>();
        Agilelog agl = agile.AddComponent<Agilelog>();
        new GameObject("panel").AddComponent<PanelScript>().output = Label("output", "");
        new GameObject("transaction").AddComponent<AgileTransaction>();
        // The client is given this same Agilelog by field, so within a scene one logger is shared
        // between the client and, in the game, scene.
        new GameObject("client").AddComponent<client>().agl = agl;
        return agl;
    }

    static void Game(bool reverse)
    {
        Agilelog agl = Analytics();
        // Swipe comes before the grid manager, so its Update has read the pointer when the grid's runs.
        Swipe swipe = new GameObject("swipe").AddComponent<Swipe>();
        // Four walls 1 thick, tagged Border, whose inner faces sit at ±2.25, just outside the
        // outermost cell centres at ±1.65.
        Border(-2.75f, 0f, 1f, 6f);
        Border(2.75f, 0f, 1f, 6f);
        Border(0f, 2.75f, 6f, 1f);
        Border(0f, -2.75f, 6f, 1f);
        GameObject noTile = new GameObject("noTile");
        // tilePrefabs[power] is the next value up from 2^power: index 0 holds 2, index 11 holds 4096.
        GameObject[] prefabs = new GameObject[12];
        for (int i = 0; i < prefabs.Length; i++)
        {
            // The name is the tile's value. For i = 3, 2 << 3 gives "16", and power 4 gives
            // Tile.value 1 << 4 = 16.
            prefabs[i] = new GameObject((2 << i).ToString()) { isAsset = true, tag = "Tile" };
            prefabs[i].AddComponent<BoxCollider2D>();
            prefabs[i].AddComponent<Tile>().power = i + 1;
            prefabs[i].AddComponent<TileAnimationHandler>();
        }
        GameObject music = new GameObject("music");
        music.AddComponent<Image>();
        Button button = music.AddComponent<Button>();
        AudioSource swipesound = new GameObject("swipesound").AddComponent<AudioSource>();

        GameObject board = new GameObject("board");
        Text scoreText = Label("score", "0");
        Text moveText = Label("moves", "0");
        // Stays null in the reverse game, so scene gets null as its gridManager there.
        GridManager gridManager = null;
        if (reverse)
        {
            // Only the reverse board carries a Button of its own.
            board.AddComponent<Button>();
            Gridmanagerrev grid = board.AddComponent<Gridmanagerrev>();
            grid.scoreText = scoreText;
            grid.MoveText = moveText;
            grid.scorestartrevText = Label("lastscore", "");
            grid.HighscoreRevText = Label("highscore", "");
            grid.MoveStartrevText = Label("lastmoves", "");
            grid.swipeControl = swipe;
            grid.noTile = noTile;
            grid.tilePrefabs = prefabs;
            grid.mybutton = button;
            grid.blockA = new Sprite { name = "blockA" };
            grid.blockAdisable = new Sprite { name = "blockAdisable" };
            grid.swipesound = swipesound;
            grid.gamesounds = new GameObject("gamesounds").AddComponent<AudioSource>();
            new GameObject("scorelog").AddComponent<scriptcontroller>();
        }
        else
        {
            gridManager = board.AddComponent<GridManager>();
            gridManager.scoreText = scoreText;
            gridManager.MoveText = moveText;
            gridManager.scorestartText = Label("lastscore", "");
            gridManager.HighscoreText = Label("highscore", "");
            gridManager.MoveStartText = Label("lastmoves", "");
            gridManager.swipeControl = swipe;
            gridManager.noTile = noTile;
            gridManager.tilePrefabs = prefabs;
            gridManager.mybutton = button;
            gridManager.blockA = new Sprite { name = "blockA" };
            gridManager.blockAdisable = new Sprite { name = "blockAdisable" };
            gridManager.swipesound = swipesound;
        }

        Text clockText = Label("clock", "");
        clockText.gameObject.AddComponent<clock>();
        timer time = Label("timer", "0").gameObject.AddComponent<timer>();

        GameObject pauseImage = Label("pauseimage", "||").gameObject;
        // Starts hidden. Engine.Objects keeps only objects active in the hierarchy, so no
        // "pauseimage" line is printed until something activates it.
        pauseImage.SetActive(false);
        new GameObject("pause").AddComponent<pause>().gameimage = pauseImage;

        GameObject pausePanel = Label("pausepanel", "paused").gameObject;
        // Starts hidden for the same reason, so "paused" is not printed until the panel is
        // activated.
        pausePanel.SetActive(false);
        scene menu = new GameObject("scene").AddComponent<scene>();
        menu.agl = agl;
        menu.gameover = new GameObject("gameover").AddComponent<Animator>();
        menu.image = new Sprite { name = "fade" };
        menu.scenetoload = "start";
        menu.pausepanel = pausePanel;
        // scene reaches the grid, the swipe reader and the timer through these fields.
        menu.gridManager = gridManager;
        menu.swipepause = swipe;
        menu.timerpause = time;
    }

    static void Border(float x, float y, float width, float height)
    {
        // A border carries only its tag and a collider; its position is the collider's centre.
        GameObject border = new GameObject("border") { tag = "Border" };
        border.transform.position = new Vector3(x, y, 0f);
        border.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    static Text Label(string name, string text)
    {
        // Player.Screen prints the object's name before the text, for example "score: 0".
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }
}
