/*
 * In online games Start shows the online camera frame and hides the local one, and does the
 * reverse otherwise; both objects come from the inspector.
 */
using UnityEngine;

public class WebCameraSystem : MonoBehaviour {
    [SerializeField]
    GameObject localCameraFrame;
    [SerializeField]
    GameObject OnlineCameraFrame;

    void Start()
    {
        if (Online.IsOnlineGame)
        {
            OnlineCameraFrame.SetActive(true);
            localCameraFrame.SetActive(false);
        }
        else
        {
            OnlineCameraFrame.SetActive(false);
            localCameraFrame.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
