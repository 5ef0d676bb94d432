using UnityEngine;

/// <summary>
/// One tile of the board. Its value is 2 to the power; the grid managers merge tiles of equal power
/// into tilePrefabs[power], the next value up.
/// </summary>
public class Tile : MonoBehaviour
{
    public int power;
    public bool upgradedThisTurn;

    public int value
    {
        get { return 1 << power; }
    }
}
