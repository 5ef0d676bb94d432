using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class scene : MonoBehaviour {

	public Agilelog agl;
	
    public Animator gameover;

    public Sprite image;

    public string scenetoload;

    public GameObject Panel;



	private bool isPaused= false; // check if the game is paused or not
	public static bool isgamepaused= false;
	public GameObject pausepanel;
    public GridManager gridManager;
    public int count;

    float desiredspeed = 3f;

    public Swipe swipepause;
    public timer timerpause;

    // Use this for initialization
    public void Start () {

        isPaused = false;

        gameover.enabled = false;

        Debug.Log("getiin start");

    }


	public void normal()
	{

		SceneManager.LoadScene("GameScene");

	}

	public void rev()
	{
		SceneManager.LoadScene("GameScene1");
	}


	public void Backtostart()
	{
		SceneManager.LoadScene("start");
	}

	//game over popup

    
    public void gameoverpopup()
    {
        Debug.Log("gettin over");
        SceneManager.LoadScene("exit"); //loads the exit game scene
    }
	public void closegame()
	{
		agl.Session();
	}



	public void opengmail()
	{
		Application.OpenURL ("https://accounts.google.com/ServiceLogin/identifier?service=mail&passive=true&rm=false&continue=https%3A%2F%2Fmail.google.com%2Fmail%2F&ss=1&scc=1&ltmpl=default&ltmplcache=2&emr=1&osid=1&flowName=GlifWebSignIn&flowEntry=AddSession");
	}

	public void opentips()
	{
		SceneManager.LoadScene("tips");
	}

	
	public void backtohome()
	{
        // Fades to scenetoload over 2 seconds.
        Initiate.Fade(scenetoload, image, 2f); //calls the fadein method from the animator controller
    }

    /// <summary>
    /// One Escape press both opens the pause panel and counts toward leaving.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) // detects if back key is pressed 
        {
            swipepause.enabled = false;
            timerpause.enabled = false;
            pausepanel.SetActive(true); // pause panel get active
           
        }


        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Two presses within 0.3 s load exit. The first press sets count to 1 and starts
            // disablexit to reset it.
            count++;
            if (count == 2)
            {
                SceneManager.LoadScene("exit");
                Debug.Log("gello is");

            }
            else
            {
                
                // StartCoroutine by string must match the method name disablexit exactly.
                StartCoroutine("disablexit");
            }
        }
    }

    IEnumerator disablexit()
    {
        // Real time, so the reset also comes while Pause holds timeScale at 0.
        yield return new WaitForSecondsRealtime(0.3f);
        count = 0;
    }

	/// <summary>
	/// Brings input and the timer back but leaves Time.timeScale as it is; Resume restores it.
	/// </summary>
	public void Onresume()
	{
        swipepause.enabled = true;
        timerpause.enabled = true;
        pausepanel.SetActive(false);

    }

	IEnumerator gettingescape()
	{
        yield return new WaitForSeconds(1);
        pausepanel.SetActive(true);
    }

	/// pause and resume game 
	
	//this section is for pausing and resuming the game functions. 

	public void Resume()
	{
		pausepanel.SetActive(false);
		Time.timeScale = 1f;
		isgamepaused = false;
	}



	public void Pause()
	{
		pausepanel.SetActive(true);
		Time.timeScale = 0f;
		isgamepaused = true;
		GamePause();

	}

	public void GamePause()
	{
		if (isPaused == true)
		{
			Time.timeScale = 0;
		}
	}


	public void rate()
	{

		Application.OpenURL("market://details?id=com.obleza.neon");

	}




// end of pausing and resuming the game

}
