/*
 * Connects over TCP to a two-camera module on port 8192 and passes the frames it receives to a
 * registered listener. While the state is 0 and no scan runs, Update calls StartScan every 500
 * frames. AutoConnect then tries the stored IP or the hosts found by UDP scan, and sets state 2
 * once the handshake reply matches. In state 2, Update sends frame requests at an interval,
 * appends incoming bytes to readdata, and ShowCamImage cuts complete frames out of it. Errors, or
 * five seconds without a frame, return the state to 0.
 */
using UnityEngine;
using System.Collections;
using System.Net.Sockets;
using MileRia.Assets.Script.Init.Network;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;

/// <summary>
/// 双摄像头摄像头.
/// 增加存储摄像头IP
/// </summary>
public class DoubleCameraAdapter:MonoBehaviour
{
    public interface DoubleCameraModuleListener
    {
        void onCameraData(byte[] p_textureByte);
        //0 scanning 1connected 2handshake ok
        void onConnectionChange(int stu);
    }


    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run.
    /// </summary>
    public static DoubleCameraAdapter instance;

    public static int CAMERA_WIDTH = 320;
    public static int CAMERA_HEIGHT = 240;
    private string m_targetip;
    private int m_targetport;
    /// <summary>
    /// Link state: 0 none, 1 TCP connected before a valid handshake reply, 2 handshake accepted;
    /// frames are read and requested only in state 2.
    /// </summary>
    private int m_connectstu;
    private int m_counter;
    /// <summary>
    /// Guards against a second AutoConnect coroutine.
    /// </summary>
    private bool m_isscanning;
    private TcpClient m_targetClient;
    /// <summary>
    /// Offset in readdata where the next received bytes go; ShowCamImage lowers it for each removed
    /// frame and ClearOtherMessage resets it to 0.
    /// </summary>
    private int m_buffloc;
    private string m_lastsip;
    private byte[] readdata;
    /// <summary>
    /// Never written, so it is an all-zero source for clearing parts of readdata.
    /// </summary>
    private byte[] nulldata;

    /// <summary>
    /// Time of the last extracted frame; -1 keeps the five-second watchdog in Update off until a
    /// frame arrives.
    /// </summary>
    private float m_lastcamtime = 0;

    private Texture2D m_camtexture1;
    private Texture2D m_camtexture2;

    private float m_camwaitdiv = 1.5f;
    private float m_camwaittime = 1.5f;

    private byte[] getcamdata1 = Encoding.UTF8.GetBytes("cam1\n");
    private byte[] getcamdata2 = Encoding.UTF8.GetBytes("cam2\n");

    private DoubleCameraModuleListener m_listener;

    private void Start()
    {
        instance = this;
        m_connectstu = 0;
        m_targetport = 8192;
        m_counter = 0;

        m_camwaittime = 1.5f;

        m_lastcamtime = -1;

        // Reading stops once m_buffloc passes 70000 and one read adds at most 16384 bytes, so the
        // write offset stays at or below 86384, inside these 95270 bytes.
        readdata = new byte[95270];
        nulldata = new byte[95270];
    }

    public void SetCamWaitTime(float waitdivtime)
    {
        if (waitdivtime > 0)
        {
            m_camwaitdiv = waitdivtime;
        }
    }

    void Update()
    {
        m_counter++;
        if (m_counter > 65535)
        {
            m_counter = 0;
        }
        // At 60 frames per second the 500-frame spacing gives one scan attempt about every 8.3
        // seconds while disconnected.
        if (m_counter % 500 == 0 && m_connectstu == 0 && !m_isscanning)
        {
            StartScan();
            if (m_listener != null)
            {
                m_listener.onConnectionChange(0);
            }
        }

        if (m_targetClient != null && m_targetClient.Connected && m_connectstu == 2)
        {



            // Once a frame has been seen, more than five seconds without another closes the client
            // and returns to state 0.
            if (m_lastcamtime > 0)
            {
                if (Time.time - m_lastcamtime > 5)
                {
                    if (m_targetClient != null && m_targetClient.Connected)
                    {
                        m_targetClient.Close();
                        m_targetClient = null;

                    }
                    m_connectstu = 0;
                    if (m_listener != null)
                    {
                        m_listener.onConnectionChange(0);
                    }

                }
            }


            NetworkStream tstrame;

            try
            {
                tstrame = m_targetClient.GetStream();
            }
            catch (System.Exception error)
            {
                Debug.Log(error.Message);
                m_connectstu = 0;
                if (m_listener != null)
                {
                    m_listener.onConnectionChange(0);
                }
                return;
            }
            
            if (tstrame !=null && tstrame.DataAvailable)
            {

                int reclen = 0;
                try
                {
                    do
                    {

                        // Above 70000 pending bytes, the rest stays in the socket until frames
                        // have been removed.
                        if (m_buffloc > 70000)
                        {
                            break;
                        }
                        Debug.Log("[buffloc]" + m_buffloc);
                        reclen = tstrame.Read(readdata, m_buffloc, 16384);

                        m_buffloc += reclen;

                    }
                    while (reclen > 0 && tstrame.DataAvailable);
                }
                catch (System.Exception error)
                {
                    Debug.Log(error.Message);
                    m_connectstu = 0;
                    if (m_listener != null)
                    {
                        m_listener.onConnectionChange(0);
                    }
                }

                // Each extracted frame refreshes the watchdog time.
                while (ShowCamImage())
                {
                    m_lastcamtime = Time.time;
                }
                // ClearOtherMessage always returns false, so it runs once; it empties the buffer
                // when no frame header remains.
                while (ClearOtherMessage())
                {
                }
            }

            // Sends a new request pair whenever the countdown drops below zero, e.g. every 0.1 s
            // after SimpleCameraShow sets that interval.
            m_camwaittime -= Time.deltaTime;
            if (m_camwaittime < 0)
            {
                SendGetCameraData();
                m_camwaittime = m_camwaitdiv;
            }
        }

    }

    public void SetLastIP(string lastip)
    {
        m_lastsip = lastip;
    }

    public string GetLastIP()
    {
        if (m_lastsip != null && m_lastsip.Length > 5)
        {
            return m_lastsip;
        }
        return string.Empty;
    }

    public void StartScan()
    {
        // AutoConnect uses the count from LAN.ScanNic as the number of indices it passes to
        // LAN.ScanUDP.
        int num = LAN.ScanNic();

        if (num > 0)
        {
            StartCoroutine(AutoConnect(num));
        }
    }

    /// <summary>
    /// Sends the string as given, with no terminator added; a write error drops to state 0, closes
    /// the client, notifies the listener and returns false.
    /// </summary>
    public bool SendCMD(string cmdstr)
    {
        bool resu = false;
        if (m_targetClient != null && m_targetClient.Connected && m_connectstu == 2)
        {
            Debug.Log("[cmd] " + cmdstr);
            byte[] tdata = Encoding.UTF8.GetBytes(cmdstr);
            try
            {
                m_targetClient.GetStream().Write(tdata, 0, tdata.Length);
                resu = true;
            }
            catch (System.Exception error)
            {
                Debug.Log("[SendCMD error] " + error.Message);
                m_connectstu = 0;
                if (m_targetClient.Connected)
                {
                    m_targetClient.Close();
                }
                if (m_listener != null)
                {
                    m_listener.onConnectionChange(0);
                }
            }
        }
        return resu;
    }

    /// <summary>
    /// A write error sets state 0 without closing the client or notifying the listener.
    /// </summary>
    private void SendGetCameraData()
    {
        try
        {
            NetworkStream tstrame = m_targetClient.GetStream();

            tstrame.Write(getcamdata1, 0, getcamdata1.Length);
            tstrame.Write(getcamdata2, 0, getcamdata2.Length);
        }
        catch (System.Exception error)
        {
            Debug.Log(error.Message);
            m_connectstu = 0;
        }
    }

    /// <summary>
    /// Yields between steps so frames keep running while it waits on the network.
    /// </summary>
    private IEnumerator AutoConnect(int num)
    {
        if (m_isscanning)
        {
            Debug.Log("Already Scanning...");
            yield break;
        }
        m_isscanning = true;
        yield return null;
        int trynum = 5;

        List<string> availablehosts = new List<string>();
        // A stored IP replaces discovery: only that host is tried, and on failure it is cleared
        // below so the next scan uses UDP discovery.
        if (m_lastsip != null && m_lastsip.Length > 5)
        {
            //直接上次的ip
            Debug.Log("[last ip]" + m_lastsip);
            availablehosts.Add(m_lastsip);


        }
        else
        {
            for (int x = 0; x < num; x++)
            {
                // Five probes per index, one second apart, so discovery takes about five seconds
                // per index.
                for (int i = 0; i < trynum; i++)
                {
                    LAN.ScanUDP(x, 8192);
                    yield return new WaitForSeconds(1);
                }
                List<string> thosts = LAN.ScanResult();
                for (int i = 0; i < thosts.Count; i++)
                {
                    Debug.Log("[Scan result] " + thosts[i]);

                    availablehosts.Add(thosts[i]);

                }
            }
        }
        if (availablehosts.Count > 0)
        {
            for (int i = 0; i < availablehosts.Count; i++)
            {
                if (m_targetClient != null && m_targetClient.Connected)
                {
                    m_targetClient.Close();
                }
                m_targetClient = null;
                m_targetip = availablehosts[i];
                m_targetClient = new TcpClient();
                m_targetClient.BeginConnect(m_targetip, m_targetport, null, null);

                int connectcounter = 0;
                Debug.Log("[connecting]" + m_targetip);
                if (m_listener != null)
                {
                    m_listener.onConnectionChange(1);
                }
                // Polls every half second up to 20 times, giving a host about ten seconds to
                // accept.
                while (connectcounter < 20 && m_targetClient != null && !m_targetClient.Connected)
                {

                    yield return new WaitForSeconds(0.5f);
                    connectcounter++;
                }
                if (m_targetClient.Connected)
                {
                    m_connectstu = 1;

                    byte[] tdata = Encoding.UTF8.GetBytes("mac \n");

                    NetworkStream tstrame = m_targetClient.GetStream();
                    try
                    {
                        tstrame.Write(tdata, 0, tdata.Length);
                    }
                    catch (System.Exception error)
                    {
                        // The module closed the connection: the next host is tried.
                        Debug.Log(error.Message);
                        m_targetClient.Close();
                        m_targetClient = null;
                        m_connectstu = 0;
                        continue;
                    }

                    byte[] recvdata = new byte[1024];
                    // If no reply has arrived after one second, the state stays 1 and the next
                    // candidate, if any, replaces this client.
                    yield return new WaitForSeconds(1);
                    if (tstrame.DataAvailable)
                    {
                        int templen = tstrame.Read(recvdata, 0, recvdata.Length);
                        string resu = Encoding.UTF8.GetString(recvdata, 0, templen);
                        Debug.Log("[recv]" + resu);
                        // A valid reply holds the word mac, a space and six hyphen-separated hex
                        // pairs, e.g. mac 0A-1B-2C-3D-4E-5F.
                        Regex reg = new Regex("mac ([0-9A-Fa-f]{2}-){5}[0-9A-Fa-f]{2}");
                        if (reg.IsMatch(resu))
                        {
                            //connected
                            m_connectstu = 2;
                            // Resets the watchdog so an earlier session's frame time cannot close
                            // this new link.
                            m_lastcamtime = -1;
                            byte[] ttdata = Encoding.UTF8.GetBytes("acm-reset\n");
                            tstrame.Write(ttdata, 0, ttdata.Length);

                            m_lastsip = m_targetip;


                            if (m_listener != null)
                            {
                                m_listener.onConnectionChange(2);
                            }
                            Debug.Log("[saved last ip]" + m_lastsip);


                        }
                        else
                        {
                            m_targetClient.Close();
                            m_targetClient = null;
                            m_connectstu = 0;
                        }
                    }
                }
                else
                {
                    //error
                    m_targetClient.Close();
                    m_targetClient = null;
                    m_connectstu = 0;
                }

                if (m_connectstu == 2)
                {
                    break;
                }
            }
            // No candidate reached state 1 or above, so the stored IP is dropped.
            if (m_connectstu < 1)
            {
                m_lastsip = string.Empty;
            }

        }
        else
        {

            Debug.Log("No Module founded");
        }

        m_isscanning = false;
    }

    /// <summary>
    /// Runs the same handshake for one given address, but with five polls (about 2.5 seconds), no
    /// state 1, no listener calls, and neither the IP stored nor the watchdog reset.
    /// </summary>
    private IEnumerator ConnectClient(string targetip)
    {
        Debug.Log("Connecting");
        if (m_targetClient != null && m_targetClient.Connected)
        {
            m_targetClient.Close();
        }
        m_targetClient = null;
        m_targetip = targetip;
        m_targetClient = new TcpClient();
        m_targetClient.BeginConnect(m_targetip, m_targetport, null, null);
        int connectcounter = 0;
        while (connectcounter < 5 && m_targetClient != null && !m_targetClient.Connected)
        {

            yield return new WaitForSeconds(0.5f);
            connectcounter++;
        }
        if (m_targetClient.Connected)
        {



            byte[] tdata = Encoding.UTF8.GetBytes("mac \n");

            NetworkStream tstrame = m_targetClient.GetStream();
            tstrame.Write(tdata, 0, tdata.Length);

            byte[] recvdata = new byte[1024];
            yield return new WaitForSeconds(1);
            if (tstrame.DataAvailable)
            {
                int templen = tstrame.Read(recvdata, 0, recvdata.Length);
                string resu = Encoding.UTF8.GetString(recvdata, 0, templen);
                Debug.Log("[recv]" + resu);
                Regex reg = new Regex("mac ([0-9A-Fa-f]{2}-){5}[0-9A-Fa-f]{2}");
                if (reg.IsMatch(resu))
                {
                    //connected
                    m_connectstu = 2;
                    byte[] ttdata = Encoding.UTF8.GetBytes("acm-reset\n");
                    tstrame.Write(ttdata, 0, ttdata.Length);
                }
                else
                {
                    m_targetClient.Close();
                    m_targetClient = null;
                }
            }

        }
        else
        {
            m_targetClient.Close();
            m_targetClient = null;
        }


    }

    /// <summary>
    /// Returns true when a frame was found and removed, so Update calls it until none remain.
    /// </summary>
    public bool ShowCamImage()
    {
        if (m_camtexture1 == null)
        {
            m_camtexture1 = new Texture2D(DoubleCameraAdapter.CAMERA_WIDTH, DoubleCameraAdapter.CAMERA_HEIGHT);
        }
        if (m_camtexture2 == null)
        {
            m_camtexture2 = new Texture2D(DoubleCameraAdapter.CAMERA_WIDTH, DoubleCameraAdapter.CAMERA_HEIGHT);
        }
        bool resu = false;
        byte[] picdata;
        // The whole buffer is searched, not only up to m_buffloc; freed regions are zero-filled,
        // so stale bytes there do not match.
        int loc1 = StringCtrl.ByteSearch(readdata, new byte[] { 99, 97, 109 });
        int loc2 = 0;
        bool haspic = false;
        if (loc1 > -1)
        {
            loc2 = StringCtrl.ByteSearch(readdata, new byte[] { 0xff, 0xd9, 0x0a, 0x0a }, loc1 + 4);
            if (loc2 > -1)
            {
                haspic = true;
            }
        }

        if (haspic)
        {
            {
                // Example: header at 10 and end marker at 5010 give a 5010-byte array holding the
                // 5000 bytes from index 15.
                picdata = new byte[loc2 - loc1 + 10];
                System.Buffer.BlockCopy(readdata, 5 + loc1, picdata, 0, loc2 - loc1);


                // Both accepted values of the byte after the header make the same call, so the
                // listener cannot tell the cameras apart; any other value drops the frame, which
                // is still removed below.
                if (readdata[loc1 + 3] == 49)
                {
                    if (m_listener != null)
                    {
                        m_listener.onCameraData(picdata);
                    }
                }
                else if (readdata[loc1 + 3] == 50)
                {
                    if (m_listener != null)
                    {
                        m_listener.onCameraData(picdata);
                    }
                }
            }

            // Removes everything from the header through the end marker by shifting later bytes
            // left and zero-filling the freed tail. In the example, 5004 bytes go, taking
            // m_buffloc from, say, 12000 to 6996, while bytes before the header stay.
            System.Buffer.BlockCopy(nulldata, 0, readdata, loc1, loc2 + 4 - loc1);
            System.Buffer.BlockCopy(readdata, loc2 + 4, readdata, loc1, readdata.Length - (loc2 + 4));
            System.Buffer.BlockCopy(nulldata, 0, readdata, readdata.Length - (loc2 + 4 - loc1), loc2 + 4 - loc1);
            m_buffloc -= loc2 + 4 - loc1;
            Debug.Log("[buffloc]" + m_buffloc.ToString());
        }
        resu = haspic;

        return resu;

    }

    /// <summary>
    /// 缓冲区中没有图片头时清空缓冲区
    /// </summary>
    private bool ClearOtherMessage()
    {
        bool resu = false;
        // Without a header anywhere, all 95270 bytes are zeroed and the write offset returns to 0;
        // otherwise nothing changes.
        int loc1 = StringCtrl.ByteSearch(readdata, new byte[] { 99, 97, 109 });
        int loc2 = 0;
        bool haspic = false;
        if (loc1 == -1)
        {
            System.Buffer.BlockCopy(nulldata, 0, readdata, 0, 95270);

            m_buffloc = 0;


        }
        return resu;
    }


    /// <summary>
    /// Removes the listener so frames and state changes are no longer delivered, as
    /// SimpleCameraShow does when disabled.
    /// </summary>
    public void CleadModuleListener()
    {
        m_listener = null;
    }

    public void SetModuleListener(DoubleCameraModuleListener listener)
    {
        m_listener = listener;
    }
}
