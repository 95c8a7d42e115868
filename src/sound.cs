/*
 * Drives a volume menu where each Button handler sets the menu AudioSource volume and a counter,
 * and Update redraws the SoundsBar row every frame from that counter.
 */
using UnityEngine;

public class sound : MonoBehaviour
{
    public GameObject[] SoundsBar; 
    /// <summary>
    /// Number of bars at the end of SoundsBar to hide; the buttons set it from 7 down to 0.
    /// </summary>
    public int counter;

    public AudioSource sound_menu;
    // Start is called before the first frame update
    void Start()
    {
        // Start hides every bar, but with counter 0 the first Update shows them all again.
        counter = 0;

        for (int i = 0; i < SoundsBar.Length; i++)
        {
            SoundsBar[i].SetActive(false);
        }

    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < SoundsBar.Length; i++)
        {
            // With 8 bars, Button3 sets counter 5, so bars 0 to 2 show; if counter exceeds the
            // length, none show.
            if(i< SoundsBar.Length-counter)
            {
                SoundsBar[i].SetActive(true);
            }
            else
            {
                SoundsBar[i].SetActive(false);
            }
        }
    }

    public void Button1()
    {
        sound_menu.volume = 0.1f;

        counter = 7;
    }

    public void Button2()
    {
        sound_menu.volume = 0.2f;

        counter = 6;
    }
    public void Button3()
    {
        sound_menu.volume = 0.3f;
        counter = 5;
    }
    public void Button4()
    {
        sound_menu.volume = 0.4f;
        counter = 4;
    }
    public void Button5()
    {
        sound_menu.volume = 0.5f;
        counter = 3;
    }
    public void Button6()
    {
        sound_menu.volume = 0.6f;
        counter = 2;
    }
    public void Button7()
    {
        sound_menu.volume = 0.7f;
        counter = 1;
    }
    public void Button8()
    {
        sound_menu.volume = 0.8f;
        counter = 0;
    }
}
