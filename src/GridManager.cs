/*
 * Runs a sliding tile game on a 4 by 4 board, where the board is not stored as an array but read
 * back from physics: each tile is a pooled object with a 2D collider, and cell contents are found
 * by raycasting. Update drives a small state machine. Loaded spawns the first tile.
 * WaitingForInput turns a key or swipe into one of the four MoveTiles methods. CheckingMatches
 * spawns a new tile, then either clears the per-turn merge flags or ends the game. The tiles list
 * mirrors the live tile objects, and PlayerPrefs carries the high score, move count and last score
 * between scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class GridManager : MonoBehaviour {

    /// <summary>
    /// Phases of the turn loop in Update; only WaitingForInput reacts to input, and CheckingMatches
    /// lasts a single frame.
    /// </summary>
    enum State
    {
        Loaded,
        WaitingForInput,
        CheckingMatches,
        GameOver
    }

    Vector2 touchStartPosition = Vector2.zero;

    public GameObject gameOverPanel;
    public GameObject noTile;
    /// <summary>
    /// Any tile reaching this value makes Update load the win scene, and CanUpgrade refuses to
    /// merge a tile that already holds it.
    /// </summary>
    public int maxValue = 4096;
    public Text scoreText;
	public Text scorestartText;
    public Text HighscoreText;
    public Text MoveText;	
	public Text MoveStartText;
    public float minSwipeDistance = 10;
    public Swipe swipeControl;

    int points;
    Vector3 desiredPosition;
    List<GameObject> tiles;
    Rect resetButton;
    Rect gameOverButton;
	public Button mybutton;
    public Sprite blockA;
    public Sprite blockAdisable;
    /// <summary>
    /// Press count of the sound button; its parity picks on or off in music2.
    /// </summary>
    private int counter;
    private int movescount;
    private int finalmoves;
	private int finalScoreCount;
    public GameObject[] tilePrefabs;
    public LayerMask backgroundLayer;
    public AudioSource swipesound;
    public Sprite musicon;
    public Sprite musicoff;
    private SpriteRenderer spriteRenderer;


    /// <summary>
    /// Layout constants shared by the grid maths and the move methods; the cell pitch is 1 +
    /// borderSpacing = 1.1 world units, and grid row 0 is the top row.
    /// </summary>
    static int rows = 4;
    static int cols = 4;
    static int lowestNewTileValue = 2;
    static int highestNewTileValue = 4;
    static float borderOffset = 0.05f;
    static float horizontalSpacingOffset = -1.65f;
    static float verticalSpacingOffset = 1.65f;
    static float borderSpacing = 0.1f;
    static float halfTileWidth = 0.55f;
    /// <summary>
    /// Equal to the cell pitch, so a blocked tile is placed exactly one cell from the tile it hit.
    /// </summary>
    static float spaceBetweenTiles = 1.1f;

    State state;

    #region state machine
    /// <summary>
    /// Starts in Loaded so that the first Update spawns a tile and begins accepting input.
    /// </summary>
    void Awake()
    {
        points = 0;
        tiles = new List<GameObject>();        
        state = State.Loaded;
        
    }

    /// <summary>
    /// Shows the stored high score, the previous move count and the previous score; 0 is shown when
    /// a key was never written.
    /// </summary>
    void Start()

    {

        movescount = 0;
        points = 0; 

        HighscoreText.text = PlayerPrefs.GetInt("Highscore", 0).ToString();

        
        MoveStartText.text = PlayerPrefs.GetInt("MoveScore", 0).ToString();
        scorestartText.text = PlayerPrefs.GetInt("CurrentScore", 0).ToString();

    }



    /// <summary>
    /// The branches are exclusive per frame, so a move made here is only followed up by
    /// CheckingMatches on the next frame.
    /// </summary>
    void Update () {
        if (state == State.GameOver) {
            movescountfunction();
			finalScore();
			
            SceneManager.LoadScene("gameLoose");

        } else if (state == State.Loaded) {
            // The state changes before the tile is spawned, so the board starts with a single
            // tile.
            state = State.WaitingForInput;
            GenerateRandomTile();
        } 
        else if (state == State.WaitingForInput)
        {
            // The move counter and its display update on every recognised direction, before it is
            // known whether any tile moved.
            if (Input.GetButtonDown("Left") || swipeControl.SwipeLeft)
            {

                swipesound.Play();
                movescount++;
                movescountfunction();




                Debug.Log(movescount);
                desiredPosition += Vector3.left;
                // State advances only when the move returns true, so a direction that changes
                // nothing spawns no tile and the turn stays open.
                if (MoveTilesLeft())
                {
                    state = State.CheckingMatches;
                }
            }
                else if (Input.GetButtonDown ("Right") || swipeControl.SwipeRight)
            {
                swipesound.Play();
                movescount++;
                movescountfunction();
                Debug.Log(movescount);
                desiredPosition += Vector3.right;
                if (MoveTilesRight())
                {
                    state = State.CheckingMatches;
                }
            } 
            else if (Input.GetButtonDown ("Up") || swipeControl.SwipeUp)
                {
                swipesound.Play();
                movescount++;
                movescountfunction();
                Debug.Log(movescount);
                desiredPosition += Vector3.forward;
                if (MoveTilesUp())
                {
                    state = State.CheckingMatches;
                }
            }
                else if (Input.GetButtonDown ("Down") || swipeControl.SwipeDown)
            {
                swipesound.Play();
                movescount++;
                movescountfunction();
                Debug.Log(movescount);
                desiredPosition += Vector3.back;
                if (MoveTilesDown())
                {
                    state = State.CheckingMatches;
                }
            }
                else if (Input.GetButtonDown ("Reset"))
            {
                
                // Reset returns the state to Loaded, so the next frame spawns a fresh first tile.
                Reset ();           
            }
                else if (Input.GetButtonDown ("Quit"))
            {
            }
            
        }
        else if (state == State.CheckingMatches)
        {

        


            // The new tile is placed before the moves-left check, so a board filled by this spawn
            // is judged on the following lines.
            GenerateRandomTile();
           

            if (CheckForMovesLeft())
            {
                // Merge flags are cleared only when play continues, so each tile can merge at most
                // once per move.
                ReadyTilesForUpgrading();
                state = State.WaitingForInput;
            } else
            {
                state = State.GameOver;
            }
        }
        
        // Runs every frame in every state, so a tile created at or above maxValue by a merge
        // switches to the win scene straight away.
        if (tiles.Exists(go => go.GetComponent<Tile>().value >= maxValue))
        {
            movescountfunction();
            SceneManager.LoadScene("gamewin");
        }

    }
    #endregion

    #region grid utils
    /// <summary>
    /// Maps a cell to its world centre as x*1.1 - 1.65 and -y*1.1 + 1.65; for example (0,0) gives
    /// (-1.65, 1.65) and (3,3) gives (1.65, -1.65).
    /// </summary>
    static Vector2 GridToWorldPoint(int x, int y)
    {
        return new Vector2(x + horizontalSpacingOffset + (borderSpacing * x), -y + verticalSpacingOffset - (borderSpacing * y));
    }


    /// <summary>
    /// Inverse of GridToWorldPoint, returning fractional cell coordinates; for example (1.65,
    /// -1.65) gives (3, 3).
    /// </summary>
    static Vector2 WorldToGridPoint(float x, float y)
    {
        return new Vector2((x - horizontalSpacingOffset) / (1 + borderSpacing), (y - verticalSpacingOffset) / -(1 + borderSpacing));
    }

    /// <summary>
    /// A board with fewer than rows*cols tiles always has a free cell. A full board only has a move
    /// when two neighbours in a row or a column share a value, so each cell is compared only with
    /// its right and lower neighbours.
    /// </summary>
    bool CheckForMovesLeft()
    {
        if (tiles.Count < rows * cols)
        {
            return true;
        }
        for (int x = 0; x < cols; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                Tile myTile = GetObjectAtGridPosition(x, y).GetComponent<Tile>();
                Tile xNeighbor = GetObjectAtGridPosition(x + 1, y).GetComponent<Tile>();
                Tile yNeighbor = GetObjectAtGridPosition(x, y + 1).GetComponent<Tile>();
                // The edge guards stop the last column and the last row from being compared with a
                // cell outside the board.
                if (x != cols - 1 && myTile.value == xNeighbor.value)
                {
                    return true;
                }
                if (y != rows - 1 && myTile.value == yNeighbor.value)
                {
                    return true;
                }
            }
        }
        
        return false;
    }
    #endregion



    #region tile utils
    /// <summary>
    /// Called from the sound button. counter starts at 0, so the first press makes it 1 (odd) and
    /// mutes, the second makes it 2 and restores full volume; the button sprite follows the same
    /// parity.
    /// </summary>
    public void music2()
    {
        counter++;
        if (counter % 2 == 0)
        {
            mybutton.image.overrideSprite = blockA;
            swipesound.volume = 1f;
            Debug.Log("sound on");
        }
        else
        {
            mybutton.image.overrideSprite = blockAdisable;
            swipesound.volume = 0;
            Debug.Log("sound off");
        }
    }
    /// <summary>
    /// Spawns one 2 or 4 tile in an empty cell and adds it to tiles so the list keeps matching the
    /// board.
    /// </summary>
    public void GenerateRandomTile()
    {
        if (tiles.Count > rows * cols)
        {
            SceneManager.LoadScene("gameLoose");
        }
        int newTileValue;
        // The roll lies in [0, 0.99), so a 4 comes up for rolls of 0.9 or more, about 9 times in
        // 99, and a 2 otherwise.
        if (UnityEngine.Random.Range(0f, 0.99f) >= 0.9f)
        {
            newTileValue = highestNewTileValue;
        } else
        {
            newTileValue = lowestNewTileValue;
        }
        // Starts at a random cell and walks row by row, wrapping from the last cell back to (0,0).
        // The first empty cell reached is used, and the loop only ends once one is found.
        int x = UnityEngine.Random.Range(0, cols);
        int y = UnityEngine.Random.Range(0, rows);
        bool foundGridToUse = false;
        while (!foundGridToUse)
        {
            if (GetObjectAtGridPosition(x, y) == noTile)
            {
                foundGridToUse = true;
                Vector2 desiredPos = GridToWorldPoint(x, y);
                GameObject go;
                if (newTileValue == lowestNewTileValue)
                {
                    // Index 0 holds the 2 tile and index 1 the 4 tile; UpgradeTile relies on the
                    // same array when it indexes by power.
                    go = SimplePool.Spawn(tilePrefabs[0], desiredPos, transform.rotation);
                } else
                {
                    go = SimplePool.Spawn(tilePrefabs[1], desiredPos, transform.rotation);
                }
                tiles.Add(go);
                go.GetComponent<TileAnimationHandler>().AnimateEntry();
            }
            x++;
            if (x >= cols)
            {
                y++;
                x = 0;
            }
            if (y >= rows)
            {
                y = 0;
            }
        }
        
    }

    /// <summary>
    /// Casts a ray 0.1 units long to the right from the cell centre and counts only colliders
    /// carrying a Tile component. A border or an empty cell yields the noTile sentinel, which
    /// callers compare against by reference.
    /// </summary>
    GameObject GetObjectAtGridPosition(int x, int y)
    {
        
        Vector2 pos = GridToWorldPoint(x, y);
        RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.right, borderSpacing);
        if (hit && hit.collider.gameObject.GetComponent<Tile>() != null)
        {
            return hit.collider.gameObject;
        }
        return noTile;
    }

    /// <summary>
    /// Rows are walked from the bottom (grid row 3) upward, so the lower tiles settle first and
    /// each tile above stops against the one already moved. moved reports whether any tile merged
    /// or changed position.
    /// </summary>
    bool MoveTilesDown()
    {
        bool moved = false;
        for (int y = rows - 1; y >= 0; y--)
        {
            for (int x = 0; x < cols; x++)
            {
                GameObject go = GetObjectAtGridPosition(x, y);
                if (go == noTile)
                {
                    continue;
                }
                Vector2 origin = go.transform.position;
                // The ray starts at the tile's lower edge so that it finds the next collider
                // below, not the tile's own centre.
                origin.y -= halfTileWidth;
                RaycastHit2D hit = Physics2D.Raycast(origin, -Vector2.up, Mathf.Infinity);
                if (hit.collider != null)
                {
                    GameObject hitObject = hit.collider.gameObject;
                    // Guards against the ray reporting the moving tile's own collider.
                    if (hitObject != go)
                    {
                        if (hitObject.tag == "Tile")
                        {
                            Tile hitTileScript = hitObject.GetComponent<Tile>();
                            Tile movingTileScript = go.GetComponent<Tile>();
                            // Equal tiles that have not merged this move combine. Otherwise the
                            // tile stacks one cell pitch above the blocker.
                            if (CanUpgrade(movingTileScript, hitTileScript))
                            {
                                UpgradeTile(go, movingTileScript, hitObject, hitTileScript);
                                moved = true;
                            }
                            else
                            {
                                Vector3 dest = hitObject.transform.position;
                                dest.y += spaceBetweenTiles;
                                // Approximately keeps a tile that is already in place from
                                // counting as moved; otherwise every keypress would spawn a tile.
                                if (!Mathf.Approximately(go.transform.position.y, dest.y)) {
                                    go.transform.position = dest;
                                    moved = true;
                                }
                            }
                        }
                        else if (hitObject.tag == "Border")
                        {
                            Vector3 dest = go.transform.position;
                            // The tile centre sits halfTileWidth + borderOffset = 0.6 above the
                            // border contact point. For example, a border face at y = -2.25 puts
                            // the tile at -1.65, the centre of grid row 3.
                            dest.y = hit.point.y + halfTileWidth + borderOffset;
                            if (!Mathf.Approximately(go.transform.position.y, dest.y))
                            {
                                go.transform.position = dest;
                                moved = true;
                            }
                        }

                    }
                }

            }
        }
        return moved;
    }

    /// <summary>
    /// Column 0 is skipped because its tiles already touch the left border. Columns are walked left
    /// to right so that tiles nearer the wall move first.
    /// </summary>
    bool MoveTilesLeft()
    {

        bool moved = false;
        for (int x = 1; x < cols; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                GameObject go = GetObjectAtGridPosition(x, y);
                if (go == noTile)
                {
                    continue;
                }
                Vector2 origin = go.transform.position;
                origin.x -= halfTileWidth;
                RaycastHit2D hit = Physics2D.Raycast(origin, -Vector2.right, Mathf.Infinity);
                if (hit.collider != null)
                {
                    GameObject hitObject = hit.collider.gameObject;
                    if (hitObject != go)
                    {
                        if (hitObject.tag == "Tile")
                        {
                            Tile hitTileScript = hitObject.GetComponent<Tile>();
                            Tile movingTileScript = go.GetComponent<Tile>();
                            if (CanUpgrade(movingTileScript, hitTileScript))
                            {
                                UpgradeTile(go, movingTileScript, hitObject, hitTileScript);
                                moved = true;
                            }
                            else
                            {
                                Vector3 dest = hitObject.transform.position;
                                dest.x += spaceBetweenTiles;
                                if (!Mathf.Approximately(go.transform.position.x, dest.x)) { 
                                    go.transform.position = dest;
                                    moved = true;
                                }
                            }
                        }
                        else if (hitObject.tag == "Border")
                        {
                            Vector3 dest = go.transform.position;
                            dest.x = hit.point.x + halfTileWidth + borderOffset;
                            if (!Mathf.Approximately(go.transform.position.x, dest.x))
                            {
                                go.transform.position = dest;
                                moved = true;
                            }
                        }
                    }
                }

            }
        }
        return moved;
    }

    /// <summary>
    /// Columns are walked right to left. The rightmost column is included, and for a tile already
    /// against the border the Approximately check leaves moved unchanged.
    /// </summary>
    bool MoveTilesRight()
    {

        bool moved = false;
        for (int x = cols - 1; x >= 0; x--)
        {
            for (int y = 0; y < rows; y++)
            {
                GameObject go = GetObjectAtGridPosition(x, y);
                if (go == noTile)
                {
                    continue;
                }
                Vector2 origin = go.transform.position;
                origin.x += halfTileWidth;
                RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.right, Mathf.Infinity);
                if (hit.collider != null)
                {
                    GameObject hitObject = hit.collider.gameObject;
                    if (hitObject != go)
                    {
                        if (hitObject.tag == "Tile")
                        {
                            Tile hitTileScript = hitObject.GetComponent<Tile>();
                            Tile movingTileScript = go.GetComponent<Tile>();
                            if (CanUpgrade(movingTileScript, hitTileScript))
                            {
                                UpgradeTile(go, movingTileScript, hitObject, hitTileScript);
                                moved = true;
                            }
                            else
                            {
                                Vector3 dest = hitObject.transform.position;
                                dest.x -= spaceBetweenTiles;
                                if (!Mathf.Approximately(go.transform.position.x, dest.x)) { 
                                    go.transform.position = dest;
                                    moved = true;
                                }
                            }
                        }
                        else if (hitObject.tag == "Border")
                        {
                            Vector3 dest = go.transform.position;
                            dest.x = hit.point.x - halfTileWidth - borderOffset;
                            if (!Mathf.Approximately(go.transform.position.x, dest.x))
                            {
                                go.transform.position = dest;
                                moved = true;
                            }
                        }

                    }
                }

            }
        }
        return moved;
    }

    /// <summary>
    /// Row 0 is the top row and is skipped, since its tiles already touch the upper border; rows
    /// are walked downward from row 1.
    /// </summary>
    bool MoveTilesUp()
    {
        bool moved = false;
        for(int y = 1; y < rows; y++)
        {
            for (int x = 0; x < cols; x++)
            {
                GameObject go = GetObjectAtGridPosition(x, y);
                if (go == noTile)
                {
                    continue;
                }
                Vector2 origin = go.transform.position;
                origin.y += halfTileWidth;
                RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.up, Mathf.Infinity);
                if (hit.collider != null)
                {
                    GameObject hitObject = hit.collider.gameObject;
                    if (hitObject != go)
                    {
                        if (hitObject.tag == "Tile")
                        {
                            Tile hitTileScript = hitObject.GetComponent<Tile>();
                            Tile movingTileScript = go.GetComponent<Tile>();
                            if (CanUpgrade(movingTileScript, hitTileScript))
                            {
                                UpgradeTile(go, movingTileScript, hitObject, hitTileScript);
                                moved = true;
                            }
                            else
                            {
                                Vector3 dest = hitObject.transform.position;
                                dest.y -= spaceBetweenTiles;
                                if (!Mathf.Approximately(go.transform.position.y, dest.y)) { 
                                    go.transform.position = dest;
                                    moved = true;
                                }
                            }
                        }
                        else if (hitObject.tag == "Border")
                        {
                            Vector3 dest = go.transform.position;
                            dest.y = hit.point.y - halfTileWidth - borderOffset;
                            if (!Mathf.Approximately(go.transform.position.y, dest.y))
                            {
                                go.transform.position = dest;
                                moved = true;
                            }
                        }

                    }
                }

            }
        }
        return moved;
    }

    bool CanUpgrade(Tile thisTile, Tile thatTile)
    {
        return thisTile.value != maxValue && thisTile.power == thatTile.power && !thisTile.upgradedThisTurn && !thatTile.upgradedThisTurn;
    }

    /// <summary>
    /// Clears the once-per-move merge flag on every tile in the list.
    /// </summary>
    void ReadyTilesForUpgrading()
    {
        foreach (GameObject go in tiles)
        {
            Tile script = go.GetComponent<Tile>();
            script.upgradedThisTurn = false;
        }
    }

    /// <summary>
    /// Despawns every tracked tile and zeroes the score and move count. The high score in
    /// PlayerPrefs is kept.
    /// </summary>
    public void Reset()
    {
        foreach (GameObject go in tiles)
        {
            SimplePool.Despawn(go);
        }
        tiles.Clear();
        points = 0;
        scoreText.text = "0";
        state = State.Loaded;
		movescount = 0;
    }

    /// <summary>
    /// Replaces both merging tiles with one new tile at the position of the tile that was hit. Both
    /// old tiles leave the list and the pool before the new one is added.
    /// </summary>
    void UpgradeTile(GameObject toDestroy, Tile destroyTile, GameObject toUpgrade, Tile upgradeTile)
    {
        Vector3 position = toUpgrade.transform.position;
        tiles.Remove(toDestroy);
        tiles.Remove(toUpgrade);
        SimplePool.Despawn(toDestroy);
        SimplePool.Despawn(toUpgrade);
        // The new prefab is found by indexing tilePrefabs with the merged tiles' power. It is
        // flagged at once so that it cannot merge again in this move.
        GameObject go = SimplePool.Spawn(tilePrefabs[upgradeTile.power], position, transform.rotation);
        tiles.Add(go);
        go.GetComponent<Tile>().upgradedThisTurn = true;
        // Adds the merged value, twice the tile value; for example, two 8 tiles add 16 points.
        points += upgradeTile.value * 2;
        scoreText.text = points.ToString();
        // The stored high score and its label are raised as soon as the running score passes them,
        // not only at game over.
        if (points > PlayerPrefs.GetInt("Highscore", 0))
        {
            PlayerPrefs.SetInt("Highscore", points);
            HighscoreText.text = points.ToString();
        }
        go.GetComponent<TileAnimationHandler>().AnimateUpgrade();
    }
    #endregion
    /// <summary>
    /// Stores the current move count under MoveScore and refreshes the label from the stored value.
    /// It is called on every move as well as at game over and on a win.
    /// </summary>
    public void movescountfunction()
    {
        finalmoves = movescount;
        Debug.Log("your final move count is" + finalmoves);
        PlayerPrefs.SetInt("MoveScore", finalmoves);

        MoveText.text = PlayerPrefs.GetInt("MoveScore", 0).ToString();
		
    }
	
	 /// <summary>
	 /// Stores the current points under CurrentScore for the next scene and for the start label the
	 /// next time this scene starts.
	 /// </summary>
	 public void finalScore()
    {
        finalScoreCount = points;
        Debug.Log("your final score count is =" + finalScoreCount);
        PlayerPrefs.SetInt("CurrentScore", finalScoreCount);

        scoreText.text = PlayerPrefs.GetInt("CurrentScore", 0).ToString();
    }
}
