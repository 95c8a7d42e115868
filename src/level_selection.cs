/*
 * Mode-selection screen: Update shows the saved GameScore every frame and hides the mode 2 and
 * mode 3 lock overlays once gui_manager.clear_ has stored level5 or level13 as 1. The MODEx_on
 * handlers swap MODES for LEVELS with one mode group shown, and lock presses show a hint for two
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class level_selection : MonoBehaviour
{

    public GameObject MODES, LEVELS, MODE_1, MODE_2, MODE_3, mode2_lock, mode3_lock;
    public Text Score_mode;
    public GameObject mode2_text, mode3_text;

    void Start()
    {

    }


    void Update()
    {

        Score_mode.text = PlayerPrefs.GetInt("GameScore").ToString();

        // Locks are only ever hidden here, never shown again, so an unlock lasts until the scene
        // reloads.
        if (PlayerPrefs.GetInt("level5") == 1)
        {
            mode2_lock.SetActive(false);
        }

        if (PlayerPrefs.GetInt("level13") == 1)
        {
            mode3_lock.SetActive(false);
        }

    }

    public void MODE1_on()
    {
        // Only mode 1 records a mode key.
        PlayerPrefs.SetInt("mode1", 1);

        MODES.SetActive(false);
        LEVELS.SetActive(true);

        MODE_1.SetActive(true);
        MODE_2.SetActive(false);
        MODE_3.SetActive(false);

    }

    public void MODE2_on()
    {
        MODES.SetActive(false);
        LEVELS.SetActive(true);

        MODE_2.SetActive(true);
        MODE_1.SetActive(false);
        MODE_3.SetActive(false);
    }

    public void MODE3_on()
    {
        MODES.SetActive(false);
        LEVELS.SetActive(true);

        MODE_3.SetActive(true);
        MODE_2.SetActive(false);
        MODE_1.SetActive(false);
    }

    public void back_to_mode()
    {
        MODES.SetActive(true);
        LEVELS.SetActive(false);

        MODE_3.SetActive(false);
        MODE_2.SetActive(false);
        MODE_1.SetActive(false);
    }

    public void back_to_mode_scene()
    {
        SceneManager.LoadScene("Menu");

    }

    public void mode2_lock_press()
    {
        mode2_text.SetActive(true);
        // Invoke uses the method name as a string, so the two hide methods below must keep these
        // names.
        Invoke("mode2_lock_text_false", 2);
    }

    public void mode3_lock_press()
    {
        mode3_text.SetActive(true);
        Invoke("mode3_lock_text_false", 2);
    }
    public void mode2_lock_text_false()
    {
        mode2_text.SetActive(false);
    }
    public void mode3_lock_text_false()
    {
        mode3_text.SetActive(false);
    }
}
