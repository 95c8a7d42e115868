/*
 * Main-menu controller whose public handlers are wired to buttons. The handlers swap which of the
 * MENU, EXIT, Setting, LOADING and BUS_SELECTION panels is active, open store and social pages,
 * quit, and fire ad calls through AdCallerScriptCombo.Instance. Play shows LOADING, and after two
 * seconds loading_off opens BUS_SELECTION. A bus button stores its number in the static
 * bus_counter and loads the mode_selection scene, where gui_manager.Start reads that number to
 * pick the bus.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{

    public GameObject MENU, BUS_SELECTION, EXIT;
    public GameObject Setting,LOADING;
    /// <summary>
    /// Static so it outlives the scene change; gui_manager.Start acts only on 1 to 4, so the
    /// default 0 activates no bus.
    /// </summary>
    public static int bus_counter = 0;

    void Start()
    {
        // Needs AdCallerScriptCombo.Instance to exist already when the menu starts.
        AdCallerScriptCombo.Instance.ShowBannerAd();
    }

    void Update()
    {

    }

    public void rate_us()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game1");
    }

    public void car_park()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game2");
    }

    public void schl_trip()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game3");
    }

    public void winter_cargo()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game4");
    }

    public void facebook()
    {
        Application.OpenURL("https://m.facebook.com/examplestudio/?fref=ts ");
    }
    public void twitter()
    {
        Application.OpenURL("https://mobile.twitter.com/examplestudio   ");
    }
    public void instagram()
    {
        Application.OpenURL("https://www.instagram.com/examplestudio/?hl=en ");
    }

    public void OnCLiclYes()
    {
        Application.Quit();
    }

    public void OnCLiclNo()
    {
        MENU.SetActive(true);
        EXIT.SetActive(false);
    }

    public void OnCLicl_exit()
    {
        // The flag is set just before the test, so the ad call runs on every exit press.
        ads = true;
        if (ads)
        {
            AdCallerScriptCombo.Instance.LevelCompleteAdCall();
            ads = false;
        }
        MENU.SetActive(false);
        EXIT.SetActive(true);
    }
    private bool adds,ads;
    public void onclick_play()
    {
        adds = true;
        if (adds)
        {
            AdCallerScriptCombo.Instance.LoadAdCall();
            adds = false;
        }
        MENU.SetActive(false);
        LOADING.SetActive(true);
        // Invoke finds loading_off by its string name, so renaming that method silently stops the
        // panel switch.
        Invoke("loading_off", 2);
    }

    public void loading_off()
    {
        LOADING.SetActive(false);
        BUS_SELECTION.SetActive(true);
    }

    public void onclick_Setting()
    {
        MENU.SetActive(false);
        Setting.SetActive(true);
    }

    public void onclick_back_menu()
    {
        MENU.SetActive(true);
        BUS_SELECTION.SetActive(false);
    }

    public void back2_menufrm_sound()
    {
        // BUS_SELECTION is closed here too, so MENU ends up the only one of these panels shown.
        Setting.SetActive(false);
        MENU.SetActive(true);
        BUS_SELECTION.SetActive(false);
    }

    public void onclick_bus_1()
    {

      
        MENU.SetActive(true);
        BUS_SELECTION.SetActive(false);

        // For example, 1 here makes gui_manager activate Bus1 and keep the objects tagged child
        // and child4.
        bus_counter = 1;

        SceneManager.LoadScene("mode_selection");
    }

    public void onclick_bus_2()
    {


        MENU.SetActive(true);
        BUS_SELECTION.SetActive(false);

        bus_counter = 2;

        SceneManager.LoadScene("mode_selection");

    }


    public void onclick_bus_3()
    {

    
        MENU.SetActive(true);
        BUS_SELECTION.SetActive(false);

        bus_counter = 3;

        SceneManager.LoadScene("mode_selection");

    }



    public void onclick_bus_4()
    {


        MENU.SetActive(true);
        BUS_SELECTION.SetActive(false);

        bus_counter = 4;

        SceneManager.LoadScene("mode_selection");

    }
}
