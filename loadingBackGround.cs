/*
 * Chooses a sprite index for the loading background and turns on the matching overlay objects.
 */
using UnityEngine;

public class loadingBackGround : MonoBehaviour {

    public GameObject[] imageOn;
    public Sprite[] explanation;
    // Use this for initialization
    void Start () {
        // The integer Random.Range with equal bounds returns 0, so explanation[0] and imageOn[0]
        // are used.
        int index = Random.Range(0, 0);
        gameObject.GetComponent<SpriteRenderer>().sprite = explanation[index];
        if (index == 4)
        {
            imageOn[4].SetActive(true);
            imageOn[6].SetActive(true);
            imageOn[7].SetActive(true);
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }else
            imageOn[index].SetActive(true);

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
