/*
 * Runs a level: Start activates the bus chosen in Menu.bus_counter and deactivates the tagged
 * child objects of the other buses, and Update counts time down and shows it as mm:ss. The panel
 * methods switch between the play, pause, cleared and failed screens. lvl_fail triggers fail_ and
 * clear_ after collisions, and the timer calls fail_ when it runs out. clear_ adds to the saved
 * GameScore and sets a levelN flag from the scene's build index, which level_selection reads to
 * unlock modes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gui_manager : MonoBehaviour {


	public GameObject paused, playscreen, cleared, failed,canvas;
	public GameObject Bus1, Bus2, Bus3, Bus4;
	/// <summary>
	/// Each bus has two tagged groups; Start keeps the pair for the chosen bus and turns the rest
	/// off.
	/// </summary>
	public GameObject[] child_blue, child_double, child_green, child_lowpoly,child_blue1, child_double1, child_green1, child_lowpoly1;

	/// <summary>
	/// Remaining seconds, set in the Inspector; Update subtracts Time.deltaTime while timerStart is
	/// true.
	/// </summary>
	public float time;
	private int minutes;
	private int seconds;

	public bool timerStart;
	public Text clock;

	public GameObject timer;
	/// <summary>
	/// adfail starts true and is only ever cleared, so LevelFailedAdCall runs at most once per
	/// scene instance even if fail_ is called again.
	/// </summary>
	private bool adds,adfail=true;

    /// <summary>
    /// Tags kept active for each bus_counter value: 1 keeps child and child4, 2 keeps child1 and
    /// child5, 3 keeps child2 and child6, and 4 keeps child3 and child7; every other tag group is
    /// deactivated. FindGameObjectsWithTag returns only active objects, so a group that is already
    /// inactive is not found. Any other bus_counter, such as 0 when this scene is opened without
    /// the menu, activates no bus and leaves the arrays as assigned in the Inspector.
    /// </summary>
    void Start()
    {
		timerStart = true;

		if (Menu.bus_counter == 1) {			
				Bus1.SetActive (true);
				child_blue = GameObject.FindGameObjectsWithTag ("child");	
				child_double = GameObject.FindGameObjectsWithTag ("child1");
				foreach (GameObject item in child_double) {
					item.SetActive (false);
				}
				child_green = GameObject.FindGameObjectsWithTag ("child2");
				foreach (GameObject item in child_green) {
					item.SetActive (false);
				}
				child_lowpoly = GameObject.FindGameObjectsWithTag ("child3");
				foreach (GameObject item in child_lowpoly) {
					item.SetActive (false);
				}
				child_blue1 = GameObject.FindGameObjectsWithTag ("child4");
				child_double1 = GameObject.FindGameObjectsWithTag ("child5");
				foreach (GameObject item in child_double1) {
					item.SetActive (false);
				}
				child_green1 = GameObject.FindGameObjectsWithTag ("child6");
				foreach (GameObject item in child_green1) {
					item.SetActive (false);
				}
				child_lowpoly1 = GameObject.FindGameObjectsWithTag ("child7");
				foreach (GameObject item in child_lowpoly1) {
					item.SetActive (false);
				}
			}
			if (Menu.bus_counter == 2) {
				Bus2.SetActive (true);
				child_blue = GameObject.FindGameObjectsWithTag ("child");
				foreach (GameObject item in child_blue) {
					item.SetActive (false);
				}
				child_double = GameObject.FindGameObjectsWithTag ("child1");
				child_green = GameObject.FindGameObjectsWithTag ("child2");
				foreach (GameObject item in child_green) {
					item.SetActive (false);
				}
				child_lowpoly = GameObject.FindGameObjectsWithTag ("child3");
				foreach (GameObject item in child_lowpoly) {
					item.SetActive (false);
				}
				child_blue1 = GameObject.FindGameObjectsWithTag ("child4");
				foreach (GameObject item in child_blue1) {
					item.SetActive (false);
				}
				child_double1 = GameObject.FindGameObjectsWithTag ("child5");
				child_green1 = GameObject.FindGameObjectsWithTag ("child6");
				foreach (GameObject item in child_green1) {
					item.SetActive (false);
				}
				child_lowpoly1 = GameObject.FindGameObjectsWithTag ("child7");
				foreach (GameObject item in child_lowpoly1) {
					item.SetActive (false);
				}
			}
			if (Menu.bus_counter == 3) {
				Bus3.SetActive (true);
				child_blue = GameObject.FindGameObjectsWithTag ("child");
				foreach (GameObject item in child_blue) {
					item.SetActive (false);
				}
				child_double = GameObject.FindGameObjectsWithTag ("child1");
				foreach (GameObject item in child_double) {
					item.SetActive (false);
				}
				child_green = GameObject.FindGameObjectsWithTag ("child2");
				child_lowpoly = GameObject.FindGameObjectsWithTag ("child3");
				foreach (GameObject item in child_lowpoly) {
					item.SetActive (false);
				}
				child_blue1 = GameObject.FindGameObjectsWithTag ("child4");
				foreach (GameObject item in child_blue1) {
					item.SetActive (false);
				}
				child_double1 = GameObject.FindGameObjectsWithTag ("child5");
				foreach (GameObject item in child_double1) {
					item.SetActive (false);
				}
				child_green1 = GameObject.FindGameObjectsWithTag ("child6");
				child_lowpoly1 = GameObject.FindGameObjectsWithTag ("child7");
				foreach (GameObject item in child_lowpoly1) {
					item.SetActive (false);
				}
			}
			if (Menu.bus_counter == 4) {
				Bus4.SetActive (true);
				child_blue = GameObject.FindGameObjectsWithTag ("child");
				foreach (GameObject item in child_blue) {
					item.SetActive (false);
				}
				child_double = GameObject.FindGameObjectsWithTag ("child1");
				foreach (GameObject item in child_double) {
					item.SetActive (false);
				}
				child_green = GameObject.FindGameObjectsWithTag ("child2");
				foreach (GameObject item in child_green) {
					item.SetActive (false);
				}
				child_lowpoly = GameObject.FindGameObjectsWithTag ("child3");
				child_blue1 = GameObject.FindGameObjectsWithTag ("child4");
				foreach (GameObject item in child_blue1) {
					item.SetActive (false);
				}
				child_double1 = GameObject.FindGameObjectsWithTag ("child5");
				foreach (GameObject item in child_double1) {
					item.SetActive (false);
				}
				child_green1 = GameObject.FindGameObjectsWithTag ("child6");
				foreach (GameObject item in child_green1) {
					item.SetActive (false);
				}
				child_lowpoly1 = GameObject.FindGameObjectsWithTag ("child7");
			}		
    }

    void Update()
    {

		// The cast applies to time before dividing: time 125.7 gives 125, so 2 minutes and 5
		// seconds, shown as 02:05. The label is written before this frame's decrement.
		minutes = (int)time / 60;
		seconds = (int)time % 60;
		clock.text = string.Format("{0:00}:{1:00}", minutes, seconds);

        // TIMER
		if(timerStart){
			time -= Time.deltaTime;
			// fail_ clears timerStart, so the countdown stops and fail_ is reached from here only
			// once.
			if(time<0){
				fail_ ();
			}
		}
	}

	public void pausescrn(){
		timerStart = false;
		canvas.SetActive (true);
		paused.SetActive (true);
		playscreen.SetActive (false);
		cleared.SetActive (false);
		failed.SetActive(false);

		// The flag is set just before the test, so the pause ad runs on every pause.
		adds = true;
		if (adds) {
			AdCallerScriptCombo.Instance.PauseAdCall ();
			adds = false;
		}
	}

	/// <summary>
	/// Undoes pausescrn: restarts the countdown and hides the overlay canvas.
	/// </summary>
	public void resume(){
		timerStart = true;
		canvas.SetActive (false);
		paused.SetActive (false);
		playscreen.SetActive (true);
		cleared.SetActive (false);
		failed.SetActive(false);
	}

	public void restart(){
		
		// Reloads the current scene by its build index with the legacy Application.LoadLevel.
		Application.LoadLevel(Application.loadedLevel);
		Invoke("playscreencall", 1f);
	}

	public void next(){
		
		// Loads the next build index, so the scene order in the build settings is the level order.
		Application.LoadLevel(Application.loadedLevel+1);
		Invoke("playscreencall", 1f);
	}

	public void playscreencall(){
		paused.SetActive (false);
		playscreen.SetActive (true);
	}
	public void menucall(){
		SceneManager.LoadSceneAsync ("menu");
	}
	/// <summary>
	/// Stops the timer and shows only the failed panel; both the countdown and lvl_fail call it.
	/// </summary>
	public void fail_(){
		timerStart = false;
		canvas.SetActive (true);
		paused.SetActive (false);
		playscreen.SetActive (false);
		cleared.SetActive (false);
		failed.SetActive(true);
		if (adfail) {
			AdCallerScriptCombo.Instance.LevelFailedAdCall ();
			adfail = false;
		}
	}

	/// <summary>
	/// Stops the timer and shows only the cleared panel before saving progress.
	/// </summary>
	public void clear_(){	
		timerStart = false;
		canvas.SetActive (true);
		paused.SetActive (false);
		playscreen.SetActive (false);
		cleared.SetActive (true);
		failed.SetActive(false);

        // GetInt returns 0 for a missing key, so the first clear stores 100 and each later clear
        // adds 100 more.
        PlayerPrefs.SetInt("GameScore", PlayerPrefs.GetInt("GameScore") + 100);
        PlayerPrefs.Save();
		adds = true;
		if (adds) {
			AdCallerScriptCombo.Instance.LevelCompleteAdCall ();
			adds = false;
		}

        // Build index n sets the key level(n-2): index 3 sets level1, index 7 sets level5 and
        // index 25 sets level23. Indexes 10 and 18 have no branch and set nothing. level_selection
        // unlocks mode 2 on level5 and mode 3 on level13.
        if (Application.loadedLevel == 3)
        {
            PlayerPrefs.SetInt("level1", 1);
        }

        if (Application.loadedLevel == 4)
        {
            PlayerPrefs.SetInt("level2", 1);
        }

        if (Application.loadedLevel == 5)
        {
            PlayerPrefs.SetInt("level3", 1);
        }

        if (Application.loadedLevel == 6)
        {
            PlayerPrefs.SetInt("level4", 1);
        }

        if (Application.loadedLevel == 7)
        {
            PlayerPrefs.SetInt("level5", 1);
        }

        if (Application.loadedLevel == 8)
        {
            PlayerPrefs.SetInt("level6", 1);
        }

        if (Application.loadedLevel == 9)
        {
            PlayerPrefs.SetInt("level7", 1);
        }

        if (Application.loadedLevel == 11)
        {
            PlayerPrefs.SetInt("level9", 1);
        }

        if (Application.loadedLevel == 12)
        {
            PlayerPrefs.SetInt("level10", 1);
        }

        if (Application.loadedLevel == 13)
        {
            PlayerPrefs.SetInt("level11", 1);
        }

        if (Application.loadedLevel == 14)
        {
            PlayerPrefs.SetInt("level12", 1);
        }

        if (Application.loadedLevel == 15)
        {
            PlayerPrefs.SetInt("level13", 1);
        }

        if (Application.loadedLevel == 16)
        {
            PlayerPrefs.SetInt("level14", 1);
        }

        if (Application.loadedLevel == 17)
        {
            PlayerPrefs.SetInt("level15", 1);
        }

        if (Application.loadedLevel == 19)
        {
            PlayerPrefs.SetInt("level17", 1);
        }

        if (Application.loadedLevel == 20)
        {
            PlayerPrefs.SetInt("level18", 1);
        }

        if (Application.loadedLevel == 21)
        {
            PlayerPrefs.SetInt("level19", 1);
        }

        if (Application.loadedLevel == 22)
        {
            PlayerPrefs.SetInt("level20", 1);
        }

        if (Application.loadedLevel == 23)
        {
            PlayerPrefs.SetInt("level21", 1);
        }

        if (Application.loadedLevel == 24)
        {
            PlayerPrefs.SetInt("level22", 1);
        }
        if (Application.loadedLevel == 25)
        {
            PlayerPrefs.SetInt("level23", 1);
        }


    }
}
