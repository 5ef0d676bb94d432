/*
 * Handles the start screen: two back presses within 0.3 seconds load the exit scene, and public
 * methods for buttons load the game, reversed game and tips scenes or open external pages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class scene2 : MonoBehaviour {

    //for splash screen

    public int count;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        //detects back press and close the game

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            count++;
            // The second press counts only if the coroutine started by the first has not yet reset
            // count to 0.
            if (count == 2)
            {
                SceneManager.LoadScene("exit");
                Debug.Log("gello is");

            }
            else
            {
                
                StartCoroutine("disablexit");
            }
        }

    }


    IEnumerator disablexit()
    {
        // A real-time wait, so the window stays 0.3 seconds even when timeScale is 0.
        yield return new WaitForSecondsRealtime(0.3f);
        count = 0;
    }

    public void rate()
    {

        Application.OpenURL("market://details?id=com.game.game4096");

    }

    public void opentips()
    {
        SceneManager.LoadScene("tips");
    }

    public void normal()
    {

        SceneManager.LoadScene("GameScene");

    }

    public void rev()
    {

        SceneManager.LoadScene("GameScene1");

    }

    public void termsofuse()
    {
        Application.OpenURL("http://studio.example/terms_of_service.php");

    }

    public void Privacypolicy()
    {

        Application.OpenURL("http://studio.example/privacy_policy.php");

    }

}
