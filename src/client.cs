using UnityEngine;
/// <summary>
/// client class is used to show how to pass values to sdk
/// </summary>
public class client : MonoBehaviour {
    /// <summary>
    /// Must be set in the inspector; a null reference throws on click.
    /// </summary>
    public  Agilelog agl;

    /// <summary>
    /// Clicknormal is the button click when the game set to normal
    /// </summary>
    public void Clicknormal()
    {
        // Free-form key; Setdata accepts any name, and it is sent with the next event only.
        agl.Setdata("param_game_start", "2-4096");
        agl.Tracklog(AgEventType.AGILE_EVENT_CLICK);
    }

    /// <summary>
    /// Clickreverse is the button click when the game set to reverse
    /// </summary>
    public void Clickreverse()
    {
        agl.Setdata("param_game_start", "4096-2");
        agl.Tracklog(AgEventType.AGILE_EVENT_CLICK);
    }

	// Update is called once per frame
	void Update () {
		
	}
}
