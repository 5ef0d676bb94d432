using UnityEngine;

public class scriptcontroller : MonoBehaviour {

    public int loosescorevalue;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Reads points every frame and needs a Gridmanagerrev in the scene.
        loosescorevalue = FindObjectOfType<Gridmanagerrev>().points;

        Debug.Log("the score is" + loosescorevalue);
    }

}
