using UnityEngine;

/// <summary>
/// Start and Update are empty; this component does nothing yet.
/// </summary>
public class play_Game_google : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
