using UnityEngine;

public class pause : MonoBehaviour {

    public GameObject gameimage;
	
	// Update is called once per frame
	void Update () {

        // GetKey holds true while Escape is down. Nothing here hides gameimage again.
        if (Input.GetKey(KeyCode.Escape))
        {
            gameimage.SetActive(true);
        }

    }
}
