/*
 * Reacts to trigger colliders: a fail-tagged one turns getobject red after 0.5 s and calls
 * gui_manager.fail_ after 3 s. A clear-tagged one plays the clear_sound audio and calls clear_
 * after 1 s.
 */
using UnityEngine;

public class lvl_fail : MonoBehaviour
{

    public gui_manager guimanager_call;
    public Material chngeto_red, old_material;
    public GameObject getobject;

    void Start()
    {

        // Looks up the scene's gui_manager, overwriting any Inspector value; the delayed calls
        // depend on it.
        guimanager_call = FindObjectOfType<gui_manager>();
    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "fail")
        {
            Invoke("Change_color", 0.5f);
            Invoke("levelfail_call", 3f);
        }
        else if (col.gameObject.tag == "clear")
        {
        
            
            GameObject.FindGameObjectWithTag("clear_sound").GetComponent<AudioSource>().Play();
            Invoke("levelclear_call", 1f);
        }
    }
    void levelfail_call()
    {
        guimanager_call.fail_();

    }

    void levelclear_call()
    {
        guimanager_call.clear_();
    }

    void Change_color()
    {
        getobject.GetComponent<Renderer>().material = chngeto_red;
    }
}
