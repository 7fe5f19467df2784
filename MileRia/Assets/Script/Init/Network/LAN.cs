/*
 * Finds hosts on local IPv4 networks by probing every address of a /24 prefix. ScanNic must run
 * first: it clears the shared results and fills nets with prefixes such as "192.168.1.". ScanUDP
 * or __ScanTCP then probe the prefix at index iNet, and moving to a new index resets hosts,
 * hosts_block and the per-address socket arrays. The TCP path spans several calls: __ScanTCP opens
 * connections and later records which ones connected, ___sendTCPMsg writes to live connections,
 * and checkTCPMsg sorts replies into hosts or hosts_block. All state is static, so every caller
 * shares one scan.
 */
using System;
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using I2.Loc;
using LitJson;
using System.Text;

namespace MileRia.Assets.Script.Init.Network
{
    public class LAN
    {
        /// <summary>
        /// Indexed by the last octet, so slot 12 belongs to net + "12". Slot 0 is never used.
        /// </summary>
        private static TcpClient[] clients;
        private static UdpClient[] udps;
        /// <summary>
        /// Holds the BeginConnect handles, indexed the same way as clients.
        /// </summary>
        private static IAsyncResult[] result;
        /// <summary>
        /// Returns the shared list itself, which is replaced whenever the scan moves to another
        /// prefix.
        /// </summary>
        public static List<string> ScanResult() { return hosts; }

        /// <summary>
        /// 搜尋 ipaddress. 這方法应有面臨 IP< 255 的缺陷, 所以改這樣的方法:寻找NIC, 根据 NIC繼續查找網域串列
        /// </summary>
        public static int ScanNic()
        {
            string _net = string.Empty;
            string[] sIP;
            int[] iIP = new int[4];
            // Resets all shared scan state. Because timeMark becomes now, a __ScanTCP call within
            // timeSec of this returns -1 before probing.
            nets = new List<string>();
            hosts = new List<string>();
            hosts_block = new List<string>();
            timeMark = System.DateTime.Now;
            lastNet = -1;

            NetworkInterface[] nis = null;
            int count = 0, c0 = 0;

            string myip = UnityEngine.Network.player.ipAddress;
            int iLen = myip.LastIndexOf('.') + 1;
            string net = myip.Substring(0, iLen);
            if (!nets.Contains(net))
            {
                nets.Add(net);
                UnityEngine.Debug.Log("## ScanNic IP " + myip + " / " + net);
            }
            try
            {
                // GetAllNetworkInterfaces is defined to generate exceptions if the functionsfails. We should enclose it within a try/catch block.
                nis = NetworkInterface.GetAllNetworkInterfaces();
            }
            catch (System.Exception) { }

            if (nis != null)
            {
                count = nis.Length;
                foreach (NetworkInterface ni in nis)
                {
                    c0++;
                    try
                    {
                        IPInterfaceProperties properties = ni.GetIPProperties();
                        foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
                        {
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                sIP = ip.Address.ToString().Split('.');
                                iIP[0] = int.Parse(sIP[0]);
                                iIP[1] = int.Parse(sIP[1]);
                                iIP[2] = int.Parse(sIP[2]);
                                iIP[3] = int.Parse(sIP[3]);
                                if ((iIP[0] == 192 && iIP[1] == 168) || (iIP[0] == 10 && iIP[1] == 0) || (iIP[0] == 172 && iIP[1] >= 16 && iIP[1] <= 31))
                                {
                                    _net = string.Empty + iIP[0] + "." + iIP[1] + "." + iIP[2] + ".";
                                    if (!nets.Contains(_net))
                                    {
                                        nets.Add(_net);
                                        UnityEngine.Debug.Log("## ScanNic NIC IP " + _net);
                                    }
                                }
                            }
                        }
                    }
                    catch (System.Exception e) { UnityEngine.Debug.Log("## Excpt ScanNic " + c0 + " / " + count + " ### \n\n  " + e.ToString()); }
                }
            }

            UnityEngine.Debug.Log("## ScanNic IP " + myip + " / " + myip.Substring(0, iLen));
            // Every IPv4 address the host name resolves to is added, without the private-range
            // check.
            IPAddress[] ips = Dns.GetHostAddresses(Dns.GetHostName());
            foreach (IPAddress ip in ips)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork) //IP4
                {
                    myip = ip.ToString();
                    iLen = myip.LastIndexOf('.') + 1;
                    net = myip.Substring(0, iLen);
                    if (!nets.Contains(net))
                    {
                        nets.Add(net);
                        UnityEngine.Debug.Log("## ScanNic IP " + myip + " / " + net);
                    }
                }
            }

            // Returns the number of distinct prefixes, which sets the valid range for iNet.
            return nets.Count;
        }

        static List<string> nets = new List<string>();
        static List<string> hosts = new List<string>();
        static List<string> hosts_block = new List<string>();
        static string net = "192.168.0.";
        static System.DateTime timeMark = System.DateTime.Now;
        /// <summary>
        /// -1 means no prefix has been chosen, so the first scan call always rebuilds its arrays.
        /// </summary>
        static int lastNet = -1;

        /// <summary>
        /// Each call walks .1 to .254. An address whose client has received nothing gets a
        /// datagram, and one whose client has pending data is added to hosts, so replies show up on
        /// a later call. The loop ends with c1 at 255, so a valid iNet returns 255 and an
        /// out-of-range one returns 0.
        /// </summary>
        public static int ScanUDP(int iNet, int port = 8192)
        {
            if (iNet >= nets.Count)
                return 0;
            int c1 = 0;
            string _ip = string.Empty;

            if (lastNet != iNet)
            {
                lastNet = iNet;
                net = nets[iNet];
                Console.WriteLine(net + "*");
                hosts = new List<string>();
                hosts_block = new List<string>();
                // Old clients are closed before the array is replaced, which releases the sockets
                // from the previous prefix.
                if (udps != null)
                {
                    // udp 可能會 Exception 133, 126
                    for (c1 = 1; c1 < udps.Length; c1++)
                    {
                        if (udps[c1] != null) udps[c1].Close();
                        udps[c1] = null;
                    }
                }
                udps = null; udps = new UdpClient[256];
                Log.Show1("## ScanUDP net " + iNet + " " + net);
            }

            for (c1 = 1; c1 < 255; c1++)
            {
                _ip = net + c1;
                try
                {
                    if (udps[c1] == null)
                        udps[c1] = new UdpClient(); // 十秒後會出現 208 notbind
                    if (udps[c1].Available <= 0)  // 有bug, 有些 c1 打得出去, 但 udp.Available == 0; 甚至 10秒後 恢復正常
                    {
                        udps[c1].Send(System.Text.Encoding.UTF8.GetBytes("calsatro"), 6, _ip, port);
                    }
                    else
                    {
                        if (!hosts.Contains(net + c1))
                            hosts.Add(net + c1);
                    }
                }
                catch (SocketException e)
                {
                    //10115: fail to lookup ip. 请检查网络设定 或 是否需要特定使用者名称密码认证
                    System.Runtime.InteropServices.ExternalException ei = e;
                    // These three codes are not logged; all other socket error codes are.
                    if (ei.ErrorCode != 10064 && ei.ErrorCode != 10065 && ei.ErrorCode != 10107)
                        Log.Show1("## Excpt ScanUDP " + ei.ErrorCode + "  " + net + c1 + " ### \n\n  " + e.ToString());
                }
                catch (System.Exception e)
                {
                    Log.Show1("## Excpt ScanUDP " + net + c1 + " ### \n\n  " + e.ToString());
                } // 多执行緒 對UdpClient.Available 類別新增、移除或修改項目時發生異常 !!!!
            }

            return c1; // may 1~253
        }


        /// <summary>
        /// Meant to be called repeatedly, and returns -1 within timeSec ms of the last probing
        /// call. A probing call starts BeginConnect on up to max_conn addresses that have no client
        /// yet. For clients started earlier, it adds the connected ones to hosts and closes them.
        /// With the defaults, call 1 starts .1 to .32, call 2 checks those and starts .33 to .64,
        /// and so on. Starting all of .1 to .253 takes eight probing calls, and a ninth checks the
        /// last batch. Returns the number of connects started by this call.
        /// </summary>
        public static int __ScanTCP(int iNet, int port = 8192, int timeSec = 1900, int max_conn = 32)
        {
            if (iNet >= nets.Count)
            {
                // An out-of-range index still updates lastNet, so the next valid index counts as a
                // change and resets state.
                lastNet = iNet;
                return 0;
            }

            int c1 = 0;
            int _conn = 0;
            string _ip = string.Empty;

            if (iNet != lastNet)
            {
                lastNet = iNet;
                net = nets[iNet];
                UnityEngine.Debug.Log(net + "*");
                hosts = new List<string>();
                hosts_block = new List<string>();
                clients = null;
                clients = new TcpClient[256];
                result = null;
                result = new System.IAsyncResult[256];
            }

            if ((System.DateTime.Now - timeMark).TotalMilliseconds < timeSec) // 1900
                return -1; // may 1~253;

            timeMark = System.DateTime.Now;

            //每秒掃描 max_conn 隻, 部份舊機器可能2秒以上才能長連線.
            for (c1 = 1; c1 < 254; c1++)// 253 host
            {
                if (clients[c1] != null)
                {
                    try
                    {
                        if (clients[c1].Client != null)
                        {
                            if (clients[c1].Connected)
                            {
                                if (!hosts.Contains(net + c1))
                                    hosts.Add(net + c1);
                            }
                            // A null Client marks the slot as done, so later calls skip it instead
                            // of connecting again.
                            clients[c1].Close(); clients[c1].Client = null;
                        }
                    }
                    catch (System.Exception e) { UnityEngine.Debug.Log("## Excpt 1 " + e.ToString()); }
                }
                else
                {
                    _ip = net + c1;
                    try
                    {
                        clients[c1] = new System.Net.Sockets.TcpClient(AddressFamily.InterNetwork);
                        result[c1] = clients[c1].BeginConnect(_ip, port, null, null);
                    }
                    catch (System.Exception e) { UnityEngine.Debug.Log("## Excpt 2 " + e.ToString()); }
                    // Counts attempts, including ones whose BeginConnect threw.
                    _conn++;
                    if (_conn >= max_conn)// 可能是1秒內最大的成功連接數
                        break;
                }
            }
            UnityEngine.Debug.Log("## SCAN  " + c1 + " after ++ " + _conn);
            return _conn;
        }

        /// <summary>
        /// Closes the TcpClient passed as async state, if it still has a socket.
        /// </summary>
        static void ConnectCallback(IAsyncResult ar)
        {
            TcpClient client = (TcpClient)ar.AsyncState;
            if (client != null && client.Client != null)
            {
                client.Close();
                UnityEngine.Debug.Log("## Close");
            }
        }

        /// <summary>
        /// Needs clients allocated by __ScanTCP. It reaches only sockets started but not yet
        /// checked there, because checked slots have a null Client. Writes msg to each connected
        /// socket, closes and clears the slots that are not connected, and returns the count
        /// written.
        /// </summary>
        public static int ___sendTCPMsg(string msg = "mac \n")
        {
            int c1 = 0, _conn = 0;
            for (c1 = 1; c1 < 254; c1++)
            {
                if (clients[c1] == null || clients[c1].Client == null)
                    continue;
                if (clients[c1].Connected)
                {
                    byte[] t = Encoding.UTF8.GetBytes(msg);
                    NetworkStream stream = clients[c1].GetStream();
                    stream.Write(t, 0, t.Length); // 寫資料到Server.
                    _conn++;
                }
                else
                {
                    try
                    {
                        clients[c1].Close(); clients[c1] = null;
                    }
                    catch (System.Exception e) { UnityEngine.Debug.Log("## Excpt 3 " + e.ToString()); }
                }
            }
            return _conn;
        }

        /// <summary>
        /// Needs clients allocated by __ScanTCP. For each connected socket, one Read fills a buffer
        /// of msg.Length bytes. An exact match adds the address to hosts; a different reply, or no
        /// data yet, adds it to hosts_block. Addresses already in hosts are not read again, and
        /// disconnected sockets are closed.
        /// </summary>
        public static List<string> checkTCPMsg(string msg = "mac ")
        {
            int c1 = 0;
            for (c1 = 1; c1 < 254; c1++)
            {
                if (clients[c1] == null || clients[c1].Client == null)
                    continue;
                if (clients[c1].Connected)
                {
                    NetworkStream stream = clients[c1].GetStream(); // timeout 時會Cannot access disposed object name of object streamSocket with timeout!
                    if (stream.DataAvailable)
                    {
                        if (!hosts.Contains(net + c1))
                        {
                            // The buffer length is msg's character count, which equals its UTF-8
                            // byte count only for ASCII text such as the default.
                            byte[] mm = new Byte[msg.Length];
                            int l = stream.Read(mm, 0, mm.Length); // 讀取一次, 只讀原有資料; 讀取 data 的長度,預設為0.
                                                                   // Read 方法會從資料流中將網路資料，讀入至參數 data 設定的緩衝區內 如果剩下的資料少於參數buffer 的長度，則只會讀取剩下的資料
                            string s = Encoding.UTF8.GetString(mm, 0, l); // Read.到的資料做轉換字元集

                            if (s == msg)
                            {
                                hosts.Add(net + c1);
                            }
                            else
                            if (!hosts_block.Contains(net + c1))  // err host
                                hosts_block.Add(net + c1);
                        }
                    }
                    else
                    if (!hosts_block.Contains(net + c1))
                        hosts_block.Add(net + c1);
                }
                else
                {
                    try
                    {
                        clients[c1].Close();
                    }
                    catch (System.Exception e) { UnityEngine.Debug.Log("## Excpt 4 " + e.ToString()); }
                }
            }
            // This is the same list that ScanResult exposes.
            return hosts; // may 1~253
        }
    }
}
