/*
 * Runs a 4 by 4 merge-tile game whose tiles are pooled GameObjects found by short physics raycasts
 * at cell centers instead of being kept in an array. Update drives a state machine: Loaded spawns
 * a tile, WaitingForInput turns at most one direction per frame into a counted move and a
 * MoveTiles call, and a move that changed the board goes to CheckingMatches, which spawns the next
 * tile and then either clears merge flags and waits again or ends the game. The tiles list has to
 * stay in step with every pool Spawn and Despawn, since the move checks and the win check read it.
 * Score, high score and move count go to PlayerPrefs before the loss or win scene is loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity adds a Button to the GameObject along with this component if it has none.
/// </summary>
[RequireComponent(typeof(Button))]

public class Gridmanagerrev : MonoBehaviour
{
    public Button mybutton;
    public Sprite blockA;
    public Sprite blockAdisable;
    /// <summary>
    /// Shared by music and music2, so a click on either flips the parity that picks the button
    /// sprite; music2 also sets the sound volume from it.
    /// </summary>
    int counter;
    public Swipe swipeControl;
    /// <summary>
    /// Loaded leads to WaitingForInput, which leads to CheckingMatches after a move that changed
    /// the board; CheckingMatches goes back to WaitingForInput or on to GameOver.
    /// </summary>
    enum State
    {
        Loaded,
        WaitingForInput,
        CheckingMatches,
        GameOver
    }

    Vector2 touchStartPosition = Vector2.zero;

	/// <summary>
	/// A tile at or above this value loads the win scene, and CanUpgrade refuses to merge a moving
	/// tile that already holds it.
	/// </summary>
	public int maxValue = 4096;
	public float minSwipeDistance = 10; //this is the minimum distance in pixels that must be covered before it will register as a swipe instead of a tap.
	public bool Soundtoggle = true;
    Vector3 desiredPosition;
    public int points;

    /// <summary>
    /// Counts direction inputs, including ones that moved nothing; only Start sets it back to zero.
    /// </summary>
    int revmovescount;
    int revfinalmoves;

	/// <summary>
	/// Board size and the values a new tile can get; CheckForMovesLeft treats fewer than rows *
	/// cols tiles as a board with an empty cell.
	/// </summary>
	static int rows = 4;
	static int cols = 4;
	static int lowestNewTileValue = 2;
	static int highestNewTileValue = 4;

	/// <summary>
	/// World-unit layout: cell centers sit 1 + borderSpacing = 1.1 apart, matching
	/// spaceBetweenTiles, and a tile stopped by a border rests halfTileWidth + borderOffset = 0.6
	/// from the ray's hit point.
	/// </summary>
	static float borderOffset = 0.05f;
	static float horizontalSpacingOffset = -1.65f;
	static float verticalSpacingOffset = 1.65f;
	static float borderSpacing = 0.1f;
	static float halfTileWidth = 0.55f;
	static float spaceBetweenTiles = 1.1f;

	/// <summary>
	/// Live tiles in play; counted by CheckForMovesLeft and GenerateRandomTile and searched by the
	/// win check, so every Spawn must add to it and every Despawn remove from it.
	/// </summary>
	List<GameObject> tiles;
	Rect resetButton;
	Rect gameOverButton;

    public GameObject game_over_panel;
    /// <summary>
    /// Returned by GetObjectAtGridPosition for a cell with no tile, so comparing against it is the
    /// emptiness test.
    /// </summary>
    public GameObject noTile;
	public Text scoreText;

    public Text scorestartrevText;
    public Text HighscoreRevText;

	public Text MoveText;
    public Text MoveStartrevText;


    /// <summary>
    /// Index 0 and 1 are the new low and high tiles; UpgradeTile picks the merged tile's prefab by
    /// the stationary tile's power.
    /// </summary>
    public GameObject[] tilePrefabs;
	public LayerMask backgroundLayer;
	State state;

    public GameObject gamewonpanel;
    public AudioSource swipesound;
    public AudioSource gamesounds;

    public Sprite musicon;
    public Sprite musicoff;
    SpriteRenderer spriteRenderer;

    public int finalScoreCount;


    void Awake()
    {
        // Created here, before any Update reads it; Loaded makes the first Update spawn the
        // opening tile.
        tiles = new List<GameObject>();

        state = State.Loaded;
    }
    // Use this for initialization
    void Start()
    {
        revmovescount = 0;
        // Shows the high score, move count and last final score saved by earlier games, each
        // defaulting to 0.
        HighscoreRevText.text = PlayerPrefs.GetInt("Highscorerev", 0).ToString();
        MoveStartrevText.text = PlayerPrefs.GetInt("MoveScorerev", 0).ToString();
        scorestartrevText.text = PlayerPrefs.GetInt("CurrentScorerev", 0).ToString();
        points = 0;
    }

    // Update is called once per frame
    void Update()
    {

        // Saves the move count and score, then asks for the loss scene; the state is left as
        // GameOver, so this repeats each frame until the scene switches.
        if (state == State.GameOver)
        {
            revmovescountfunction();
            finalScore();
            SceneManager.LoadScene("gameLooserev");
            Debug.Log("getting scene");
        }
        else if (state == State.Loaded)
        {
            // The state changes before the spawn so the opening tile is made only once.
            state = State.WaitingForInput;
            GenerateRandomTile();
        }
        else if (state == State.WaitingForInput)
        {
            
            // The move is counted and saved even when no tile ends up moving.
            if (Input.GetButtonDown("Left") || swipeControl.SwipeLeft)
            {
                swipesound.Play();
                revmovescount++;
                revmovescountfunction();

                Debug.Log(revmovescount);
                desiredPosition += Vector3.left;
                // Only a move that changed the board spawns a new tile; otherwise the game keeps
                // waiting for input.
                if (MoveTilesLeft())
                    state = State.CheckingMatches;
            }
            else if (Input.GetButtonDown("Right") || swipeControl.SwipeRight)
            {
                
                swipesound.Play();
                revmovescount++;
                revmovescountfunction();
                Debug.Log(revmovescount);
                desiredPosition += Vector3.right;
                if (MoveTilesRight())
                    state = State.CheckingMatches;
            }
            else if (Input.GetButtonDown("Up") || swipeControl.SwipeUp)
            {
                
                swipesound.Play();
                revmovescount++;
                revmovescountfunction();
                Debug.Log(revmovescount);
                desiredPosition += Vector3.forward;
                if (MoveTilesUp())
                    state = State.CheckingMatches;
            }
            else if (Input.GetButtonDown("Down") || swipeControl.SwipeDown)
            {
                
                swipesound.Play();
                revmovescount++;
                revmovescountfunction();
                Debug.Log(revmovescount);
                desiredPosition += Vector3.back;
                if (MoveTilesDown())
                    state = State.CheckingMatches;
            }
            else if (Input.GetButtonDown("Reset"))
            {
		   
                Reset();
            }
            else if (Input.GetButtonDown("Quit"))
            {
			   
            }
        }
        else if (state == State.CheckingMatches)
        {
            // The new tile is placed first so the moves-left check sees the board with it.
            GenerateRandomTile();
            if (CheckForMovesLeft())
            {
                // Merge flags are cleared only once a move is finished, so a tile made by a merge
                // cannot merge again within the same move.
                ReadyTilesForUpgrading();
                state = State.WaitingForInput;
            }
            else
            {
                state = State.GameOver;
            }
            
        }
        // Any tile on the board that has reached maxValue saves moves and score and loads the win
        // scene.
        if(tiles.Exists(tile => tile.GetComponent<Tile>().value >= maxValue))
        {
           revmovescountfunction();
            finalScore();

            SceneManager.LoadScene("gamewinrev");
        }
}
	/// <summary>
	/// Cell to world center: x = 0 gives -1.65 and x = 3 gives 3 - 1.65 + 0.3 = 1.65; y = 0 gives
	/// 1.65 and y = 3 gives -3 + 1.65 - 0.3 = -1.65, so row 0 is the top row and y grows downward.
	/// </summary>
	static Vector2 GridToWorldPoint(int x, int y)
	{
		return new Vector2(x + horizontalSpacingOffset + borderSpacing * x, -y + verticalSpacingOffset - borderSpacing * y);
	}

	/// <summary>
	/// Inverse of GridToWorldPoint: world x 1.65 gives (1.65 + 1.65) / 1.1 = 3; points off a cell
	/// center give fractional results.
	/// </summary>
	static Vector2 WorldToGridPoint(float x, float y)
	{
		return new Vector2((x - horizontalSpacingOffset) / (1 + borderSpacing), (y - verticalSpacingOffset) / -(1 + borderSpacing));
	}
	bool CheckForMovesLeft()
	{
		// Fewer tiles than cells means some cell is empty, so a move is possible without comparing
		// values.
		if (tiles.Count < rows * cols)
		{
			return true;
		}
		for (int x = 0; x < cols; x++)
		{
			for (int y = 0; y < rows; y++)
			{
				Tile currentTile = GetObjectAtGridPosition(x, y).GetComponent<Tile>();
				Tile rightTile = GetObjectAtGridPosition(x + 1, y).GetComponent<Tile>();
				Tile belowTile = GetObjectAtGridPosition(x, y + 1).GetComponent<Tile>();

				// Two equal neighbours can merge; the column and row guards skip comparisons past
				// the right and bottom edges.
				if (x != cols - 1 && currentTile.value == rightTile.value)
				{
					return true;
				}
				if (y != rows - 1 && currentTile.value == belowTile.value)
				{
					return true;
				}
			}
		}
		return false;
	}

    public void music()
    {
       
        // Starting from 0, the first click makes counter odd and shows blockAdisable.
        counter++;
        if (counter % 2 == 0)
        {
            mybutton.image.overrideSprite = blockA;
        }
        else
        {
            mybutton.image.overrideSprite = blockAdisable;
        }
    }

    public void music2()
    {
       
        // Odd counts mute gamesounds and even counts restore full volume, so the first click turns
        // the sound off.
        counter++;
        if (counter % 2 == 0)
        {
           mybutton.image.overrideSprite = blockAdisable;
            gamesounds.volume = 1f;
            Debug.Log("sound on");
        }
        else
        {
            mybutton.image.overrideSprite = blockA;
            gamesounds.volume = 0f;
            Debug.Log("sound off");
        }
    }


    public void GenerateRandomTile()
	{
		if (tiles.Count > rows * cols)
		{
			throw new UnityException("Unable to create new tile - grid is already full");
		}
		int value;
		// A draw in [0, 0.99) lands at or above 0.9 about 9 percent of the time, giving the high
		// value; otherwise the low value.
		if (Random.Range(0.0f, .99f) >= 0.9f)
		{
			value = highestNewTileValue;
		}
		else
		{
			value = lowestNewTileValue;
		}
		// Starts at a random cell and walks right along the row, wrapping to column 0 of the next
		// row and from the last row back to row 0, until it finds an empty cell.
		int x = Random.Range(0, cols);
		int y = Random.Range(0, rows);
		bool placed = false;
		while (!placed)
		{
			if (GetObjectAtGridPosition(x, y) == noTile)
			{
				placed = true;
				GameObject newTile;
				Vector2 worldPoint = GridToWorldPoint(x, y);
				if (value == lowestNewTileValue)
				{
					// Prefab 0 makes the low value and prefab 1 the high one; AnimateEntry then
					// plays the spawn animation.
					newTile = SimplePool.Spawn(tilePrefabs[0], new Vector3(worldPoint.x, worldPoint.y, 0), transform.rotation);
				}
				else
				{
					newTile = SimplePool.Spawn(tilePrefabs[1], new Vector3(worldPoint.x, worldPoint.y, 0), transform.rotation);
				}
				tiles.Add(newTile);
				newTile.GetComponent<TileAnimationHandler>().AnimateEntry();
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

	GameObject GetObjectAtGridPosition(int x, int y)
	{
		// Casts a ray of length borderSpacing from the cell's world center; only a hit collider
		// carrying a Tile counts, so borders and other colliders read as empty.
		RaycastHit2D hit = Physics2D.Raycast(GridToWorldPoint(x, y), Vector2.right, borderSpacing);
		if (hit && hit.collider.gameObject.GetComponent<Tile>() != null)
		{
			return hit.collider.gameObject;
		}
		return noTile;
	}

	/// <summary>
	/// Scans rows from the bottom up, so a tile only moves into rows already scanned and is handled
	/// once, and the tiles below it have already settled. Each tile looks straight down from its
	/// lower edge: a tile it can merge with is upgraded, any other tile stops it one spacing above,
	/// and a border stops it against the border. Returns true when any tile merged or changed
	/// position.
	/// </summary>
	bool MoveTilesDown()
	{
		bool anyTilesMoved = false;
		//Work our way up from the lowest row
		//Loop through all the vertical planes
		for (int y = rows - 1; y >= 0; y--)
		{
			//Loop through the horizontal planes
			for (int x = 0; x < cols; x++)
			{
				GameObject thisGameObject = GetObjectAtGridPosition(x, y);
				if (thisGameObject == noTile)
				{
					continue;
				}
				Vector2 rayPoint = thisGameObject.transform.position;
				// The ray starts at the tile's lower edge, 0.55 below its center, and has no
				// length limit, so it reaches the first collider below however far away.
				rayPoint.y -= halfTileWidth;
				//Fire a ray and find the values
				RaycastHit2D tileBelow = Physics2D.Raycast(rayPoint, -Vector2.up);
				//If we are not hitting the current GameObject
				if (tileBelow.collider != null)
				{
					GameObject belowGameObject = tileBelow.collider.gameObject;
					// A hit on the tile's own collider is ignored.
					if (belowGameObject != thisGameObject)
					{
						//Both are values, so upgrade
						if (belowGameObject.tag == "Tile")
						{
							Tile belowTile = belowGameObject.GetComponent<Tile>();
							Tile thisTile = thisGameObject.GetComponent<Tile>();
							if (CanUpgrade(thisTile, belowTile))
							{
								// The tile below stays in place and becomes the merged tile; the
								// moving tile is removed.
								UpgradeTile(thisGameObject, thisTile, belowGameObject, belowTile);
								anyTilesMoved = true;
							}
							else
							{
								Vector3 worldPoint = belowGameObject.transform.position;
								// Not mergeable: the moving tile goes to the cell directly above
								// the blocking tile, 1.1 units higher.
								worldPoint.y += spaceBetweenTiles;
								// Approximately tolerates float drift, so a tile already in place
								// does not count as a move and does not cause a new tile.
								if (!Mathf.Approximately(thisGameObject.transform.position.y, worldPoint.y))
								{
									thisGameObject.transform.position = worldPoint;
									anyTilesMoved = true;
								}
							}
						}
						//Border assumed, so snap to the ground below it
						else if (belowGameObject.tag == "Border")
						{
							Vector3 worldPoint = thisGameObject.transform.position;
							// The tile's center goes halfTileWidth + borderOffset = 0.6 above the
							// point where the ray met the border.
							worldPoint.y = tileBelow.point.y + halfTileWidth + borderOffset;
							if (!Mathf.Approximately(thisGameObject.transform.position.y, worldPoint.y))
							{
								thisGameObject.transform.position = worldPoint;
								anyTilesMoved = true;
							}
						}
					}
				}
			}
		}
		return anyTilesMoved;
	}

	/// <summary>
	/// Same steps as MoveTilesDown toward the left: columns are scanned left to right from column
	/// 1, a blocked tile stops 1.1 right of the blocker, and a border stop is 0.6 right of the hit
	/// point.
	/// </summary>
	bool MoveTilesLeft()
	{
		bool anyTilesMoved = false;
		//Second list, works from the left to the right instead of the opposite
		//Nearly identical to the previous algorithm
		for (int x = 1; x < cols; x++)
		{
			for (int y = 0; y < rows; y++)
			{
				GameObject thisGameObject = GetObjectAtGridPosition(x, y);
				if (thisGameObject == noTile)
				{
					continue;
				}
				Vector2 rayPoint = thisGameObject.transform.position;
				rayPoint.x -= halfTileWidth;
				RaycastHit2D tileToTheLeft = Physics2D.Raycast(rayPoint, -Vector2.right);
				if (tileToTheLeft.collider != null)
				{
					GameObject leftGameObject = tileToTheLeft.collider.gameObject;
					if (leftGameObject != thisGameObject)
					{
						if (leftGameObject.tag == "Tile")
						{
							Tile leftTile = leftGameObject.GetComponent<Tile>();
							Tile thisTile = thisGameObject.GetComponent<Tile>();
							if (CanUpgrade(thisTile, leftTile))
							{
								UpgradeTile(thisGameObject, thisTile, leftGameObject, leftTile);
								anyTilesMoved = true;
							}
							else
							{
								Vector3 worldPoint = leftGameObject.transform.position;
								worldPoint.x += spaceBetweenTiles;
								if (!Mathf.Approximately(thisGameObject.transform.position.x, worldPoint.x))
								{
									thisGameObject.transform.position = worldPoint;
									anyTilesMoved = true;
								}
							}
						}
						else if (leftGameObject.tag == "Border")
						{
							Vector3 worldPoint = thisGameObject.transform.position;
							worldPoint.x = tileToTheLeft.point.x + halfTileWidth + borderOffset;
							if (!Mathf.Approximately(thisGameObject.transform.position.x, worldPoint.x))
							{
								thisGameObject.transform.position = worldPoint;
								anyTilesMoved = true;
							}
						}
					}
				}
			}
		}
		return anyTilesMoved;
	}

	/// <summary>
	/// Same steps toward the right: columns are scanned right to left, a blocked tile stops 1.1
	/// left of the blocker, and a border stop is 0.6 left of the hit point.
	/// </summary>
	bool MoveTilesRight()
	{
		bool anyTilesMoved = false;
		//The reverse of when MoveTileLeft is
		//Works right to left
		for (int x = cols - 1; x >= 0; x--)
		{
			for (int y = 0; y < rows; y++)
			{
				GameObject thisGameObject = GetObjectAtGridPosition(x, y);
				if (thisGameObject == noTile)
				{
					continue;
				}
				Vector2 rayPoint = thisGameObject.transform.position;
				rayPoint.x += halfTileWidth;
				RaycastHit2D tileToTheRight = Physics2D.Raycast(rayPoint, Vector2.right);
				if (tileToTheRight.collider != null)
				{
					GameObject rightGameObject = tileToTheRight.collider.gameObject;
					if (rightGameObject != thisGameObject)
					{
						if (rightGameObject.tag == "Tile")
						{
							Tile rightTile = rightGameObject.GetComponent<Tile>();
							Tile thisTile = thisGameObject.GetComponent<Tile>();
							if (CanUpgrade(thisTile, rightTile))
							{
								UpgradeTile(thisGameObject, thisTile, rightGameObject, rightTile);
								anyTilesMoved = true;
							}
							else
							{
								Vector3 worldPoint = rightGameObject.transform.position;
								worldPoint.x -= spaceBetweenTiles;
								if (!Mathf.Approximately(thisGameObject.transform.position.x, worldPoint.x))
								{
									thisGameObject.transform.position = worldPoint;
									anyTilesMoved = true;
								}
							}
						}
						else if (rightGameObject.tag == "Border")
						{
							Vector3 worldPoint = thisGameObject.transform.position;
							worldPoint.x = tileToTheRight.point.x - halfTileWidth - borderOffset;
							if (!Mathf.Approximately(thisGameObject.transform.position.x, worldPoint.x))
							{
								thisGameObject.transform.position = worldPoint;
								anyTilesMoved = true;
							}
						}
					}
				}
			}
		}
		return anyTilesMoved;
	}

	/// <summary>
	/// Same steps upward: rows are scanned top to bottom from row 1, a blocked tile stops 1.1 below
	/// the blocker, and a border stop is 0.6 below the hit point.
	/// </summary>
	bool MoveTilesUp()
	{
		bool anyTilesMoved = false;
		//Very similar to MoveTileLeft & etc, only going upwards.
		for (int y = 1; y < rows; y++)
		{
			for (int x = 0; x < cols; x++)
			{
				GameObject thisGameObject = GetObjectAtGridPosition(x, y);
				if (thisGameObject == noTile)
				{
					continue;
				}
				Vector2 rayPoint = thisGameObject.transform.position;
				rayPoint.y += halfTileWidth;
				RaycastHit2D tileAbove = Physics2D.Raycast(rayPoint, Vector2.up);
				if (tileAbove.collider != null)
				{
					GameObject aboveGameObject = tileAbove.collider.gameObject;
					if (aboveGameObject != thisGameObject)
					{
						if (aboveGameObject.tag == "Tile")
						{
							Tile aboveTile = aboveGameObject.GetComponent<Tile>();
							Tile thisTile = thisGameObject.GetComponent<Tile>();
							if (CanUpgrade(thisTile, aboveTile))
							{
								UpgradeTile(thisGameObject, thisTile, aboveGameObject, aboveTile);
								anyTilesMoved = true;
							}
							else
							{
								Vector3 worldPoint = aboveGameObject.transform.position;
								worldPoint.y -= spaceBetweenTiles;
								if (!Mathf.Approximately(thisGameObject.transform.position.y, worldPoint.y))
								{
									thisGameObject.transform.position = worldPoint;
									anyTilesMoved = true;
								}
							}
						}
						else if (aboveGameObject.tag == "Border")
						{
							Vector3 worldPoint = thisGameObject.transform.position;
							worldPoint.y = tileAbove.point.y - halfTileWidth - borderOffset;
							if (!Mathf.Approximately(thisGameObject.transform.position.y, worldPoint.y))
							{
								thisGameObject.transform.position = worldPoint;
								anyTilesMoved = true;
							}
						}
					}
				}
			}
		}
		return anyTilesMoved;
	}

	bool CanUpgrade(Tile thisTile, Tile thatTile)
	{
		// A merge needs equal power, the moving tile below maxValue, and neither tile made by a
		// merge this move; moving left on a row of 4, 4, 8, the two 4s make an 8 that cannot join
		// the existing 8 until ReadyTilesForUpgrading runs.
		return thisTile.value != maxValue && thisTile.power == thatTile.power && !thisTile.upgradedThisTurn && !thatTile.upgradedThisTurn;
	}

	void ReadyTilesForUpgrading()
	{
		// Runs after each completed move so every tile can merge again on the next move.
		foreach (GameObject tile in tiles)
		{
			tile.GetComponent<Tile>().upgradedThisTurn = false;
		}
	}

	/// <summary>
	/// Returns every tile to the pool and sets Loaded, so the next Update spawns a fresh opening
	/// tile; the move count and saved high score are kept.
	/// </summary>
	public void Reset()
	{
		foreach (GameObject tile in tiles)
		{
			SimplePool.Despawn(tile);
		}
		tiles.Clear();
        points = 0;
        scoreText.text = "0";
		state = State.Loaded;
	}

    /// <summary>
    /// Saves the current move count under MoveScorerev on every move, so the loss and win scenes
    /// can read it, and shows the saved value on MoveText.
    /// </summary>
    public void revmovescountfunction()
    {
        revfinalmoves = revmovescount;
        Debug.Log("your final move count is"  + revfinalmoves);
        PlayerPrefs.SetInt("MoveScorerev", revfinalmoves);



        MoveText.text = PlayerPrefs.GetInt("MoveScorerev", 0).ToString();
    }
   

	void UpgradeTile(GameObject toDestroy, Tile destroyTile, GameObject toUpgrade, Tile upgradeTile)
	{
		// The merged tile takes the stationary tile's position.
		Vector3 worldPoint = toUpgrade.transform.position;
		// Both tiles leave the list as well as the pool, so the list holds only live tiles.
		tiles.Remove(toDestroy);
		tiles.Remove(toUpgrade);
		SimplePool.Despawn(toDestroy);
		SimplePool.Despawn(toUpgrade);
		// The prefab index is the stationary tile's power, so tilePrefabs has to hold the next
		// value's prefab at that index.
		GameObject newTile = SimplePool.Spawn(tilePrefabs[upgradeTile.power], worldPoint, transform.rotation);
		tiles.Add(newTile);
		// Flagged so CanUpgrade skips it for the rest of this move.
		newTile.GetComponent<Tile>().upgradedThisTurn = true;
		// Score grows by the merged value: two 8s add 16.
		points += (upgradeTile.value * 2);
		scoreText.text = points.ToString();


        // The high score is saved as soon as the running score passes it, not only at game end.
        if (points > PlayerPrefs.GetInt("Highscorerev",0))
        {
            PlayerPrefs.SetInt("Highscorerev", points);
            HighscoreRevText.text = points.ToString();
        }


		newTile.GetComponent<TileAnimationHandler>().AnimateUpgrade();
	}

    /// <summary>
    /// Saves the current points under CurrentScorerev for the following scene and shows the saved
    /// value in scoreText.
    /// </summary>
    public void finalScore()
    {
        finalScoreCount = points;
        Debug.Log("your final score count is =" + finalScoreCount);
        PlayerPrefs.SetInt("CurrentScorerev", finalScoreCount);
        scoreText.text = PlayerPrefs.GetInt("CurrentScorerev", 0).ToString();
    }
}
