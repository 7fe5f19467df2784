/*
 * Holds a webcam view for online games and deactivates itself when the game is not online. Pause
 * and Resume toggle the canPlay flag that Update checks, and the webcam texture, if one exists, is
 * stopped when the object is destroyed.
 */
using System;
using System.Threading;
using UnityEngine;
using I2.Loc;

public class LocalCamera : MonoBehaviour {

    WebCamDevice Device;
    WebCamTexture WebCamera;
    
    int localWidth;
    int localHeight;
    Color[] webCameraColor;
    byte[] sendBytes;
    Texture2D tempTexture;

    static Thread ReadThread;
    static Thread SendThread;

    bool canPlay;

    System.DateTime lastSendTime = System.DateTime.Now;
    System.DateTime lastSetTime = System.DateTime.Now;

    public MeshRenderer localObj;
    public GameObject m_webcamobj;
    // Use this for initialization
    void Start () {
        if (!Online.IsOnlineGame)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void initCamera()
    {
    }

    // Update is called once per frame
    void Update () {
        if (canPlay)
        {
        }
    }

	public void Pause()
	{
        canPlay = false;
	}

	public void Resume()
	{
        canPlay = true;
	}

    public void Stop()
    {
        // When no webcam texture was created there is nothing to stop.
        if (WebCamera == null)
            return;

        WebCamera.Stop();
    }

    void OnDestroy()
    {
        Stop();
    }
}
