/*
 * On Start, activates the phone movie objects and asks the MoviePlay on the child named
 * DynamicMenuBackground_Phone to play BynamicMenu/<name>.mp4, which by default is
 * BynamicMenu/BynamicMenu_Base.mp4.
 */
using UnityEngine;

public class DynamicMenuBackground : MonoBehaviour {

    [SerializeField]
    private GameObject movieObj_Linux;

    [SerializeField]
    private GameObject movieObj_Phone;

    [SerializeField]
    private GameObject movieObj_Phone_Quad;


    [SerializeField]
    private string dynamicMenuBackgroundName = "BynamicMenu_Base";

    // Use this for initialization
    void Start () {
        Play();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Play()
    { 
        movieObj_Phone.SetActive(true);
        movieObj_Phone_Quad.SetActive(true);
        MoviePlay movieComp = this.transform.Find("DynamicMenuBackground_Phone").GetComponent<MoviePlay>();
        movieComp.effPlay("BynamicMenu/" + dynamicMenuBackgroundName + ".mp4");
    }

    public void Stop()
    {

    }
}
