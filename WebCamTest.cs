/*
 * Copies the front-facing webcam into a texture about every 50 ms and shows it on mesh renderers.
 * In online games, every 150 ms Update also encodes downscaled JPEG frames and starts a one-shot
 * send thread per server. Two endless reader threads store incoming bytes and raise byteJpgFlag or
 * byteJpgFlag2, which Update clears after loading the image. Start runs Init, InitWebCam and
 * InitTexture before SetTextureForCamera binds those textures. Stop, also run from OnDestroy,
 * stops the camera and, when online, aborts the threads and disconnects.
 */
using UnityEngine;
using System;
using System.Threading;

public class WebCamTest : MonoBehaviour
{

    #region 二野服務器手機相機
    /// <summary>
    /// Scratch texture reused by SetSendTexture for every encode; it is resized to the source each
    /// time.
    /// </summary>
    Texture2D _tempTexture;//用來做壓縮用

    /// <summary>
    /// Static, so every instance shares these; readers loop until Stop aborts them, while send
    /// threads run once and Update recreates them.
    /// </summary>
    private static Thread ReadThread;
	private static Thread ReadThread2;
    private static Thread SendThread;
    private static Thread SendThread2;
	public MeshRenderer CameraObj_1;
	public MeshRenderer CameraObj_2;
	
    byte[] localTexture_1_Byte;
    /// <summary>
    /// Bytes of the second local image, set through SetLocalTexture_2_For_Phone or read from
    /// localTexturePath_2.
    /// </summary>
    byte[] localTexture_2_Byte;
    byte[] onlineTexture_1_Byte;
    byte[] onlineTexture_2_Byte;
    byte[] sendTexture_1_Byte;
    byte[] sendTexture_2_Byte;
    WebCamDevice Device;
    WebCamTexture WebCamera;
    public static WebCamTest instance;

    /// <summary>
    /// Outgoing frame size, JPEG quality and byte budget; Init sets 160x120, 40 and 2200, and
    /// Update may lower them.
    /// </summary>
    private int remoteWidth = 0;
    private int remoteHeight = 0;
    private int remoteSize = 0;
    private int remoteQuality = 0;
    /// <summary>
    /// Becomes true at the first send; after that quality is no longer lowered.
    /// </summary>
    private bool camBeginSend = false;
    /// <summary>
    /// Handoff flags: a reader stores bytes, sets its flag and idles; Update loads the image and
    /// clears the flag so the reader fetches the next frame.
    /// </summary>
    private bool byteJpgFlag = false;
    private bool byteJpgFlag2 = false;

    /// <summary>
    /// local_Texure[0] holds the webcam frame and [1] a second local image; online_Texure holds the
    /// frames received from each server.
    /// </summary>
    Texture2D[] local_Texure = new Texture2D[2];
    Texture2D[] online_Texure = new Texture2D[2];

    //try to fit Webcam to the App
    Color32[] webCamColor;
    Color32[] flipWebCamColor;
    Texture2D m_locaaltexture;
    /// <summary>
    /// Offline, a file at the second path turns on the second display in SetTextureForCamera and
    /// IsTwoCamera.
    /// </summary>
    private string localTexturePath_1 = "/dev/shm/cam.jpg";
    private string localTexturePath_2 = "/dev/shm/cam2.jpg";

    DateTime lastSendTime = DateTime.Now;
    DateTime lastSetTime = DateTime.Now;
    /// <summary>
    /// Cleared by Pause and set by Resume; it stops only the online exchange, not local capture.
    /// </summary>
    bool canPlay = true;
    string onlineMemberId = string.Empty;
    #endregion
    void Start()
    {
        Init();
        InitWebCam();
        InitTexture();
        SetTextureForCamera();
        if (Online.IsOnlineGame)
        {
            SetOnlineMemberID();
            SetThread();
        }
    }

    private void Init()
    {
        instance = this;
        remoteWidth = 160;
        remoteHeight = 120;
        remoteQuality = 40;
        remoteSize = 2200;
        camBeginSend = false;
        
        // Replaces any inspector value with this object's own MeshRenderer.
        CameraObj_1 = GetComponent<MeshRenderer>();
    }

    private void InitWebCam()
    {
        // Keeps the first front-facing device; WebCamDevice is a struct, so with none found
        // Device.name stays null and the default camera is used if any exists. With no devices
        // WebCamera stays null and capture is skipped.
        WebCamDevice[] devices = WebCamTexture.devices;
        for (int i = 0; i < devices.Length; i++)
        {
            if (devices[i].isFrontFacing)
            {
                Device = devices[i];
                break;
            }
        }
        if (!string.IsNullOrEmpty(Device.name))
        {
            WebCamera = new WebCamTexture(Device.name);
            WebCamera.Play();
        }
        else if (devices.Length > 0)
        {
            WebCamera = new WebCamTexture();
            WebCamera.Play();
        }
    }

    private void InitTexture()
    {
        // 1x1 placeholders; LoadImage and SetLocalCameraTexture_Phone give them real sizes later.
        local_Texure[0] = new Texture2D(1, 1);
        local_Texure[1] = new Texture2D(1, 1);
        online_Texure[0] = new Texture2D(1, 1);
        online_Texure[1] = new Texture2D(1, 1);
        _tempTexture = new Texture2D(1,1);
    }

    private void SetTextureForCamera()
    {
        // Online, CameraObj_1 shows the remote frame and CameraObj_2 the own camera; offline,
        // CameraObj_1 shows the own camera and CameraObj_2 appears only when the second file
        // exists.
        if (Online.IsOnlineGame)
        {
            CameraObj_1.material.mainTexture = online_Texure[0];
            if (CameraObj_2 != null)
            {
                CameraObj_2.material.mainTexture = local_Texure[0];
                CameraObj_2.gameObject.SetActive(true);
            }

        }
        else
        {
            CameraObj_1.material.mainTexture = local_Texure[0];
            if (System.IO.File.Exists(localTexturePath_2) && CameraObj_2 != null)
            {
                CameraObj_2.material.mainTexture = local_Texure[1];
                CameraObj_2.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// local camera to use ablend of two texture
    /// </summary>
    /// <returns>IsTwoCamera</returns>
    public bool IsTwoCamera()
    {
        return System.IO.File.Exists(localTexturePath_2) && CameraObj_2 != null;
    }
    private void SetOnlineMemberID()
    {
        // With an AI in the first player slot the opponent's member id is used, otherwise the
        // selected player's.
        if (Game.Player[0].type == PlayerType.AI)
        {
            onlineMemberId = OnlinePlayer.OpponentPlayer.memberId;//委託對手網路就先用選擇的來遮蔽
        }
        else
        {
            onlineMemberId = OnlinePlayer.SelectedPlayer.memberId;
        }
    }

    /// <summary>
    /// Connects both servers and starts both readers; the send threads are only created here, and
    /// Update starts them once a frame is ready.
    /// </summary>
    private void SetThread() 
    {
        WebCameraServer.Connect();
        ReadThread = new Thread(ReadOnlineTexture1);
        ReadThread.Start();
        SendThread = new Thread(sendLocalTexture1);
        WebCameraServer2.Connect();
        ReadThread2 = new Thread(ReadOnlineTexture2);
        ReadThread2.Start();
        SendThread2 = new Thread(sendLocalTexture2);
    }

    private void ReadOnlineTexture1()
    {
        while (true)
        {
            // Blocks in ReadLine for the next frame, then waits in 10 ms steps until Update has
            // consumed it.
            if (!byteJpgFlag)
            {
                onlineTexture_1_Byte = WebCameraServer.ReadLine();
                byteJpgFlag = true;
            }
            else
                Thread.Sleep(10);
        }
    }

    private void ReadOnlineTexture2()
    {
        while (true)
        {
            if (!byteJpgFlag2)
            {
                onlineTexture_2_Byte = WebCameraServer2.ReadLine();
                byteJpgFlag2 = true;
            }
            else
                Thread.Sleep(10);
        }
    }

    private void sendLocalTexture1()
    {
        // Each send is a header line "port,<own member_id>,<onlineMemberId>" followed by the JPEG
        // bytes, after which the thread ends.
        WebCameraServer.SendLine(System.Text.Encoding.Default.GetBytes("port," + PlayerInfoPool.GetInfo(0, "member_id") + "," + onlineMemberId));
        WebCameraServer.SendLine(sendTexture_1_Byte);
    }

    private void sendLocalTexture2()
    {
        WebCameraServer2.SendLine(System.Text.Encoding.Default.GetBytes("port," + PlayerInfoPool.GetInfo(0, "member_id") + "," + onlineMemberId));
        WebCameraServer2.SendLine(sendTexture_2_Byte);
    }

    // Update is called once per frame
    void Update()
    {
        // Local capture runs about every 50 ms whether or not the game is paused or online.
        if ((DateTime.Now - lastSetTime).TotalMilliseconds > 50)
        {
            lastSetTime = DateTime.Now;
            SetLocalCameraTexture_Phone();
        }

        if (!canPlay)
            return;
        if (!Online.IsOnlineGame)
            return;
        if ((DateTime.Now - lastSendTime).TotalMilliseconds > 150)
        {
            lastSendTime = DateTime.Now;
            // Remote type 0 gets 80x60 frames, quality capped at 30 and a 1280-byte budget.
            if (WebCameraServer.getRemoteType() == 0)
            {
                remoteWidth = 80;
                remoteHeight = 60;
                if (remoteQuality > 30)
                    remoteQuality = 30;
                remoteSize = 1280;
            }

            sendTexture_1_Byte = SetSendTexture(local_Texure[0], false);
            // Before the first send, an oversized frame lowers quality by 2 and skips this tick:
            // from 40 it tries 38, 36 and so on, and at 4 the quality no longer exceeds 5, so the
            // frame is sent anyway.
            if (sendTexture_1_Byte.Length > remoteSize && remoteQuality > 5 && !camBeginSend)
            {
                remoteQuality -= 2;
                return;
            }
            camBeginSend = true;//remote has setted
            // A new send starts only after the previous thread has finished, so each connection
            // has at most one send in flight and frames in between are skipped.
            if (SendThread == null || !SendThread.IsAlive)
            {
                SendThread = new Thread(sendLocalTexture1);
                SendThread.Start();
            }

            // Clearing the flag before loading lets the reader thread fetch the next frame.
            if (byteJpgFlag)
            {
                byteJpgFlag = false;
                if (onlineTexture_1_Byte != null)
                {
                    online_Texure[0].LoadImage(onlineTexture_1_Byte);
                }
            }

            // The second stream reuses the quality chosen above without its own budget check.
            sendTexture_2_Byte = SetSendTexture(local_Texure[1],false);
            if (SendThread2 == null || !SendThread2.IsAlive)
            {
                SendThread2 = new Thread(sendLocalTexture2);
                SendThread2.Start();
            }

            if (byteJpgFlag2)
            {
                byteJpgFlag2 = false;
                // A missing reply or one of 1400 bytes or fewer switches CameraObj_2 back to the
                // local webcam texture.
                if (onlineTexture_2_Byte != null && onlineTexture_2_Byte.Length > 1400)
                {
                    if (CameraObj_2 != null)
                    {
                        CameraObj_2.material.mainTexture = online_Texure[1];
                        online_Texure[1].LoadImage(onlineTexture_2_Byte);
                    }
                }
                else
                {
                    if (CameraObj_2 != null)
                        CameraObj_2.material.mainTexture = local_Texure[0];
                }
            }
        }
        
    }

    /// <summary>
    /// use for local setting gameplay eyetrack
    /// </summary>
    /// <param name="p_textureByte"></param>
    public void SetLocalTexture_2_For_Phone(byte[] p_textureByte)
    {
        localTexture_2_Byte = p_textureByte;
    }

    /// <summary>
    /// 壓縮完的材質才能拿去送
    /// </summary>
    /// <param name="p_texture"></param>
    private byte[] SetSendTexture(Texture2D p_texture,bool p_flip=false)
    {
        // Copies the pixels into the scratch texture and reverses the array when p_flip is set,
        // which turns the image 180 degrees.
        _tempTexture.Resize(p_texture.width, p_texture.height);
        if (p_flip)
        {
            Color32[] pixelOrigin = p_texture.GetPixels32();
            Color32[] pixelNew = new Color32[p_texture.width * p_texture.height];

            for (int i = 0; i < pixelOrigin.Length; i++)
            {
                pixelNew[i] = pixelOrigin[pixelOrigin.Length - i - 1];
            }
            _tempTexture.SetPixels32(pixelNew);
        }
        else
        {
            _tempTexture.SetPixels32(p_texture.GetPixels32());
        }

        // Either way the image is point-scaled to remoteWidth x remoteHeight, then encoded as JPEG
        // at remoteQuality.
        if (p_texture== local_Texure[1]&& localTexture_2_Byte != null)
        {
            TextureScale.Point(_tempTexture, remoteWidth, remoteHeight);
        }
        else
        {
            TextureScale.Point(_tempTexture, remoteWidth, remoteHeight);
        }

        return _tempTexture.EncodeToJPG(remoteQuality);
    }

    private void LoadLocalTexture_ToBytes()
    {
        if (System.IO.File.Exists(localTexturePath_1))
        {
            localTexture_1_Byte = System.IO.File.ReadAllBytes(localTexturePath_1);
        }
        if (System.IO.File.Exists(localTexturePath_2))
        {
            localTexture_2_Byte = System.IO.File.ReadAllBytes(localTexturePath_2);
        }
    }

    private void SetLocalCameraTexture()
    {
        // Buffers of 100 bytes or fewer are not loaded, so the previous image stays.
        if (localTexture_1_Byte.Length > 100)
        {
            local_Texure[0].LoadImage(localTexture_1_Byte);
        }
        if (localTexture_2_Byte != null)
        {
            local_Texure[1].LoadImage(localTexture_2_Byte);
        }
    }

    private void SetLocalCameraTexture_Phone()//this time dont need to switch
    {
        if (WebCamera == null)
            return;
        // A size mismatch replaces the texture and its pixel buffers, then rebinds the renderers,
        // because they still point at the old texture object.
        if (local_Texure[0].width != WebCamera.width || local_Texure[0].height != WebCamera.height)//debug見
        {
            local_Texure[0] = new Texture2D(WebCamera.width, WebCamera.height);
            webCamColor = new Color32[WebCamera.width * WebCamera.height];
            flipWebCamColor = new Color32[WebCamera.width * WebCamera.height];
            SetTextureForCamera();
        }
        if (WebCamera != null)
        {

            WebCamera.GetPixels32(webCamColor);
            // Reversing the row-major pixel array rotates the frame 180 degrees to undo the
            // reported rotation.
            if (WebCamera.videoRotationAngle == 180)
            {
                int Length = webCamColor.Length;
                for (int i = 0; i != Length; ++i)
                {
                    flipWebCamColor[i] = webCamColor[Length - i - 1];
                }
                local_Texure[0].SetPixels32(flipWebCamColor);
            }
            else {
                local_Texure[0].SetPixels32(webCamColor);
            }
            local_Texure[0].Apply();
        }
    }

    private void SetOnlineCameraTexure()
    {
        if (onlineTexture_1_Byte.Length > 100)
        {
            online_Texure[0].LoadImage(onlineTexture_1_Byte);
        }
        online_Texure[1].LoadImage(onlineTexture_2_Byte);//給九宮格用
    }

    public void Pause()
    {
        canPlay = false;
    }

    public void Resume()
    {
        canPlay = true;
    }

    public void Stop()//done when jigsaw stop
    {
        if (WebCamera == null)
        {
            return;
        }
        WebCamera.Stop();
        // Any exception during shutdown is logged instead of propagating out of Stop or OnDestroy.
        try
        {
            if (Online.IsOnlineGame)
            {
                ReadThread.Abort();
                SendThread.Abort();
                ReadThread2.Abort();
                SendThread2.Abort();

                WebCameraServer.Disconnect();
                WebCameraServer2.Disconnect();
            }
        }
        catch (Exception ex)
        {
            Log.Show("WebCamTest OnDestroy Error : " + ex);
        }
    }
    #region Destroy
    void OnDestroy()//done when jigsaw game end
    {
        Stop();
    }
    #endregion

    public Texture2D GetLocalTexture()
    {
        return m_locaaltexture;
    }
}
