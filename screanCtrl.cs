/*
 * Enlarges the camera's orthographic size at start on screens taller than 16:9.
 */
using UnityEngine;

public class screanCtrl : MonoBehaviour {

    public float baseWidth =16.0f;
    public float baseHeight = 9.0f;
    public float baseOrthographicSize = 5.0f;

    // Use this for initialization
    void Awake () {
        
    }

    void Start () {
        ChangeOrthographicSize();
    }

    // Update is called once per frame
    void Update () {
	
	}

    void ChangeOrthographicSize () {
        // At 1920x1080 this gives 5; at 1024x768, 0.75 × 16/9 × 5 ≈ 6.67, and the Max keeps wider
        // screens at 5.
        float length = (float)Screen.height / (float)Screen.width * (float)baseWidth / (float)baseHeight * (float)baseOrthographicSize;
		gameObject.GetComponent<Camera>().orthographicSize = Mathf.Max(length, (float)baseOrthographicSize);
    }
}
