using UnityEngine;
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Net;
using System.Text;//Encoding
using System.Security.Cryptography;//MD5
using System.Runtime.InteropServices;//DllImport

/// <summary>
/// Second UDP link, the same as WebCameraServer but on port 9051. It keeps its own separate static
/// state.
/// </summary>
public static class WebCameraServer2
{
    private static UdpClient Client;
    private static Thread ReadThread;
    private static Thread WriteThread;
    private static int ServerPort = 9051;
    /// <summary>
    /// Remote mode: 1 means the mode is not yet known, 0 means whole JPEGs pass through unchanged,
    /// and 2 means the stored header plus split or compact scan data is used.
    /// </summary>
    private static int remote_new = 1;
    private static byte[] jpgHeader;

    private static IPEndPoint ep; 

    //very simple protocol to defragment jpeg data for better performance
    private static byte timeStamp = 0;
    /// <summary>
    /// Nine-slot buffer of received split halves. The newest half goes in the last slot and the
    /// oldest falls off the front.
    /// </summary>
    private static byte[][] jpegData;
    /// <summary>
    /// Counts received packets that contain FF D9. At 3 or more in mode 2, SendLine resends a
    /// header and resets the count.
    /// </summary>
    private static int JpegD9Counter = 0;
    private static void DebugLog(object str)
    {
    }

    public static int getRemoteType()
    {
        return remote_new;
    }
    /// <summary>
    /// Resets the mode and all reassembly state before connecting, so a new session never pairs
    /// halves or uses a header from an earlier one.
    /// </summary>
    public static void Connect()
    {
        Client = new UdpClient();

        try
        {
            remote_new = 1;

            //init jpeg cache
            timeStamp = 0;
            JpegD9Counter = 0;
            jpgHeader = null;
            jpegData = new byte[9][]; //jpegData[0]  jpegData[1]  jpegData[2]  jpegData[3]  jpegData[4]  jpegData[5]  jpegData[6]  jpegData[7] jpegData[8]
            for (int i = 0; i < jpegData.Length; i++)
            {
                jpegData[i] = null;
            }

            DebugLog("## WEBCAM <<>>  " + DateTime.Now);
            // Uses the first address DNS returns. Connect fixes the default peer so Send can be
            // called without an endpoint.
            ep = new IPEndPoint(Dns.GetHostAddresses(ServerIpControl.WEBCAM_SERVER)[0], ServerPort);
            Client.Connect(ep);
        }
        catch (Exception e)
        {
            DebugLog(e);
            throw;
        }
    }

    /// <summary>
    /// Clears the same state as Connect, so a later Connect starts in mode 1 with an empty buffer.
    /// </summary>
    public static void Disconnect()
    {
        try
        {
            int i;

            remote_new = 1;

            //init jpeg cache
            timeStamp = 0;
            JpegD9Counter = 0;
            jpgHeader = null;
            jpegData = new byte[9][]; //jpegData[0]  jpegData[1]  jpegData[2]  jpegData[3]  jpegData[4]  jpegData[5]  jpegData[6]  jpegData[7] jpegData[8]
            for (i = 0; i < jpegData.Length; i++)
            {
                jpegData[i] = null;
            }

            Client.Close();
        }
        catch (Exception e)
        {
            DebugLog(e);
        }
    }

    /// <summary>
    /// Packets not starting with 0xff are sent unchanged. JPEG frames are reshaped according to the
    /// remote mode. In mode 0 the whole frame is sent.
    /// </summary>
    public static void SendLine(byte[] cmd)
    {
        try
        {
            if (cmd[0] != 0xff)
            {
                DebugLog("## WEBCAM -->> STRING: " + Encoding.Default.GetString(cmd));
            }else if (remote_new == 1)
            {
                // In mode 1 only tables are sent. The first frame goes out as its header without
                // FF DA. Later frames go out as header plus FF D9.
                if (jpgHeader == null)
                {
                    cmd = GetJpgHeader(cmd); //[A] hearder only
                    DebugLog("## WEBCAM -->> null jpeg header " + cmd.Length);
                }
                else
                {
                    cmd = GetJpgHeaderD9(cmd);//[B] hearder + D9
                    DebugLog("## WEBCAM -->> D9 jpeg header  " + cmd.Length + " (local header saved) ");
                }
            }else if (remote_new == 2)
            {
                // ( jpgHeader == null ) && ( remote_new == 2 ) case is handled in ReadLine()
                if(JpegD9Counter >= 3)
                {
                    byte[] newHeader = GetJpgHeaderD9(cmd); //[A] new header + D9
                    DebugLog("## WEBCAM -->> D9 jpeg header " + newHeader.Length + " ( recv remote header >= 3 )");
                    Client.Send(newHeader, newHeader.Length);
                    JpegD9Counter = 0;
                }

                // A null result means no FF D8 or no FF DA was found, and cmd is then sent whole.
                byte[][] splitedData = getSplitJpegData(cmd);
                if (splitedData != null)
                {
                    if(splitedData.Length == 1)
                    {
                        DebugLog("## WEBCAM -->> single pack JPEG DATA   " + splitedData[0].Length + "  ( D9_Count: " + JpegD9Counter);
                        cmd = splitedData[0];
                    }
                    else
                    {
                        DebugLog("## WEBCAM -->> Splited pack JPEG DATA  " + splitedData[0].Length + " / " + splitedData[1].Length + " ( D9_Count: " + JpegD9Counter);
                        // The first half is sent here and the second half by the shared Send
                        // below, so halves always leave in A then B order.
                        Client.Send(splitedData[0], splitedData[0].Length);
                        cmd = splitedData[1];
                    }
                }
            }

            Client.Send(cmd, cmd.Length);
        }
        catch (Exception e)
        {
            DebugLog(e);
        }
    }

    /// <summary>
    /// Blocks on Receive until a usable packet arrives. In mode 0, or on a null packet, it returns
    /// the raw packet. Otherwise it returns only a rebuilt JPEG.
    /// </summary>
    public static byte[] ReadLine()
    {
        byte[] bs;
        while (true)
        {
            bs = Client.Receive(ref ep);

            if ((remote_new > 0) && ((bs != null))) //wait app got remote type
            {
                // A full JPEG that arrives before any header is stored switches the link to mode 0
                // for good, and this packet itself is dropped.
                if ((jpgHeader == null) && (bs.Length > 2) && (bs[0] == 0xff) && (bs[1] == 0xd8) && (CheckJpgDA(bs)))
                {
                    remote_new = 0;
                    DebugLog("## WEBCAM <<-- remote_new = false, send whole JPEG ");
                }
                else if ((jpgHeader != null) && (bs.Length > 2) && (bs[0] == 0xff))
                {
                    byte[] getData = null;
                    int i, bufferingCount = 0;
                    switch (bs[1])
                    {
                        case 0xda: //normal jpeg with header but no D9
                            DebugLog("## WEBCAM <<-- Single Pack JPEG DATA ");
                            // Compact packet: the stored header is prefixed to the scan data. For
                            // example, a 600-byte header and 900 data bytes give 1500 bytes.
                            getData = new byte[jpgHeader.Length + bs.Length];
                            System.Array.Copy(jpgHeader, getData, jpgHeader.Length);
                            System.Array.Copy(bs, 0, getData, jpgHeader.Length, bs.Length);
                            break;
                        case 0xea:
                        case 0xeb://splited jpeg with time stamp, A for ea, B for eb
                            // Shifts every slot left by one, which drops slot 0. The loop leaves i
                            // at 8, and the new half is stored there.
                            for (i = 0; i < jpegData.Length - 1; i++)
                            {
                                if (jpegData[i + 1] == null)
                                {
                                    bufferingCount++; //calc how many shot in back buffer
                                }
                                jpegData[i] = jpegData[i + 1];
                            }
                            jpegData[i] = new byte[bs.Length];
                            System.Array.Copy(bs, jpegData[i], bs.Length);

                            try { getData = getJpegData(); } catch (Exception e) { DebugLog("## WEBCAM <<-- Split Pack JPEG DATA ERROR " + e); }
                            if (getData == null)
                            {
                                // A negative count means no pair matched yet and tells how many
                                // slots were empty.
                                bufferingCount = -bufferingCount; //0 for result match, -N for incomplete
                            }
                            DebugLog("## WEBCAM <<-- Split Pack JPEG DATA ( in BUFFER: " + bufferingCount);
                            break;
                        default:
                            DebugLog("## WEBCAM <<-- CheckJpgD9 In RECV DATA but default  ( cmd[1]: " + bs[1]);
                            // Any other second byte is treated as a possible header or end-marker
                            // packet and may switch the link to mode 2.
                            CheckJpgD9(bs); //allow D9 found in broken picture at the end, set remote_new=2 and send two message next
                            break;
                    }

                    if (getData != null)
                    {
                        return getData;
                    }
                }
                else
                {
                    CheckJpgD9(bs);
                }
            }
            else
            {
                return bs;
            }
        };
    }

    /// <summary>
    /// Scan data shorter than 1000 bytes goes out as one packet starting at FF DA. Longer data
    /// becomes two halves, each prefixed FF, then EA or EB, then the stamp.
    /// </summary>
    private static byte[][] getSplitJpegData(byte[] bs)
    {
        int i = 0, j = bs.Length - 1, GoSplitJPEG = 1000;

        //0xff 0xd8 start of jpeg
        if (bs[0] == 0xff && bs[1] == 0xd8 )
        {
            //find start of JPEG data
            for (i = 0; i < j; i++)//search begin of jpeg DATA
            {
                if (bs[i] == 0xff && bs[i + 1] == 0xda) //0xff 0xda, find header
                {
                    break;
                }
            }

            // i of 0 means the frame starts with FF DA, and i equal to j means no FF DA was found.
            // Both cases return null.
            if (i > 0 && i < j)
            {
                j = bs.Length - i;

                if (j < GoSplitJPEG)
                {
                    byte[][] ret = new byte[1][];
                    ret[0] = new byte[j];
                    Array.Copy(bs, i, ret[0], 0, j);

                    return ret;
                }
                else
                {
                    //counter + range + 0xff + space
                    if (timeStamp < 100) timeStamp++;
                    else timeStamp = 0;

                    // Example: 1501 data bytes give k = 750, so the packets are 753 and 754 bytes
                    // long.
                    int k = j / 2;

                    byte[][] ret = new byte[2][];

                    {
                        ret[0] = new byte[k + 3];
                        Array.Copy(bs, i, ret[0], 3, k);

                        ret[1] = new byte[j - k + 3];
                        Array.Copy(bs, i + k, ret[1], 3, j - k);
                        ret[0][0] = ret[1][0] = 0xff;
                        ret[0][1] = 0xea;
                        ret[1][1] = 0xeb;
                        ret[0][2] = ret[1][2] = timeStamp;
                    }

                    DebugLog("## WEBCAM -->>  SplitJpegData   " + timeStamp + " " + k + " / " + j + " / " + bs.Length + " | " + Convert.ToBase64String(MD5.Create().ComputeHash(bs)).Substring(0, 9));

                    return ret;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Pairs the first buffered halves with the same stamp and different markers, then joins header
    /// + A + B without the 3-byte prefixes.
    /// </summary>
    private static byte[] getJpegData()
    {
        int i, j, ti;

        for (i = 0; i < jpegData.Length - 1; i++)
        {
            if (jpegData[i] == null) continue;

            for (j = i + 1; j < jpegData.Length; j++)
            {
                if (jpegData[j] == null) continue;

                if ((jpegData[i][2] == jpegData[j][2]) && (jpegData[i][1] != jpegData[j][1]))
                {
                    // Example: a 600-byte header with 753- and 754-byte halves gives 2101 bytes.
                    byte[] ret1 = new byte[jpgHeader.Length + jpegData[i].Length + jpegData[j].Length - 6];

                    if (jpegData[i][1] == 0xeb)
                    {
                        // Swaps the indexes so the EA half is always copied first.
                        ti = i; i = j; j = ti;
                    }
                    Array.Copy(jpgHeader, ret1, jpgHeader.Length);
                    Array.Copy(jpegData[i], 3, ret1, jpgHeader.Length, jpegData[i].Length - 3);
                    Array.Copy(jpegData[j], 3, ret1, jpgHeader.Length + jpegData[i].Length - 3, jpegData[j].Length - 3);

                    DebugLog("## WEBCAM <<--  getJpegData  " + jpegData[i][2] + " " + jpegData[i].Length + " / " + jpegData[j].Length + " / " + ret1.Length + " | " + Convert.ToBase64String(MD5.Create().ComputeHash(ret1)).Substring(0, 9));

                    // Both used slots are cleared so neither half can be paired again.
                    jpegData[i] = jpegData[j] = null;
                    return ret1;
                }
            }
        }

        return null;
    }

    private static byte[] GetJpgHeader(byte[] bs)
    {
        int i = 0, j = bs.Length - 1;

        //0xff 0xd8 start of jpeg
        if (bs[0] == 0xff && bs[1] == 0xd8)
        {
            //find 0xda start of scan, before this are the list of tables
            for (i = 0; i < j; i++)//search begin of jpeg DATA
            {
                if (bs[i] == 0xff && bs[i + 1] == 0xda) //0xff 0xda, find header
                {
                    break;
                }
            }

            if (i > 0 && i < j)
            {
                byte[] ret = new byte[i];
                Array.Copy(bs, ret, i);

                return ret; // return header part without 0xda
            }
        }

        return bs;
    }

    /// <summary>
    /// Tables only, with FF D9 appended. The result is 2 bytes longer than the GetJpgHeader result.
    /// </summary>
    private static byte[] GetJpgHeaderD9(byte[] bs)
    {
        int i = 0, j = bs.Length - 1;

        //0xff 0xd8 start of jpeg
        if (bs[0] == 0xff && bs[1] == 0xd8)
        {
            //find 0xda start of scan, before this are the list of tables
            for (i = 0; i < j; i++)//search begin of jpeg DATA
            {
                if (bs[i] == 0xff && bs[i + 1] == 0xda) //0xff 0xda, find header
                {
                    break;
                }
            }

            if (i > 0 && i < j)
            {
                byte[] ret = new byte[i+2];
                Array.Copy(bs, ret, i);
                ret[i] = 0xff; ret[i+1] = 0xd9; //add eof of jpeg

                return ret; // return header part without 0xda
            }
        }

        return bs;
    }

    private static byte[] GetJpgData(byte[] bs)
    {
        int i = 0, j = bs.Length - 1;

        //0xff 0xd8 start of jpeg
        if (bs[0] == 0xff && bs[1] == 0xd8)
        {
            //find 0xda start of scan, before this are the list of tables
            for (i = 0; i < j; i++)//search begin of jpeg DATA
            {
                if (bs[i] == 0xff && bs[i + 1] == 0xda) //0xff 0xda, find header
                {
                    break;
                }
            }

            if (i > 0 && i < j)
            {
                byte[] ret = new byte[bs.Length-i];
                Array.Copy(bs, i, ret, 0, bs.Length - i);
                return ret; // return data part starting at 0xda
            }
        }

        return bs;
    }

    /// <summary>
    /// True when the last FF DA in a packet starting with FF D8 lies after offset 0.
    /// </summary>
    private static bool CheckJpgDA(byte[] bs)
    {
        int i = 0, j = bs.Length - 1, lastda = 0, counter = 0;

        //0xff 0xd8 start of jpeg
        if (bs[0] == 0xff && bs[1] == 0xd8)
        {
            for (i = 0; i < j; i++)//search begin of jpeg DATA
            {
                if (bs[i] == 0xff && bs[i + 1] == 0xda) //0xff 0xda, find header
                {
                    counter++;
                    lastda = i; // expect the last DA is at the begining of Data, so u8[i] != 0xff or 0xda
                }
            }
            i = lastda;
            DebugLog("## WEBCAM <<-- CheckJpgDA inside ? " + i + " in 0 to " + j);
            if (i > 0 && i < j)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// With a header already stored, an FF D9 packet is counted, sets mode 2 and returns true.
    /// Otherwise it stores as the header the bytes before FF D9, or the whole packet if no FF D9 is
    /// found.
    /// </summary>
    private static bool CheckJpgD9(byte[] bs) //0: not found, 1: valid D9
    {
        int i = 0, j = bs.Length-1;

        //0xff 0xd8 start of jpeg
        if (bs[0] == 0xff && bs[1] == 0xd8) {
            for (i = 0; i < j; i++)//search begin of jpeg DATA
            {
                if (bs[i] == 0xff && bs[i+1] == 0xd9) //0xff 0xd9, as end jpeg tags
                {
                    break;
                }
            }

            if (i > 0 && i < j)
            {
                JpegD9Counter++;

                if (jpgHeader != null)
                {
                    DebugLog("## WEBCAM <<-- CheckJpgD9 +Header (remote_new=2) + " + i + "  " + j + " H " + jpgHeader.Length);
                    remote_new = 2; //first contect with H+DAxE
                    return true;
                }
                else
                {
                    DebugLog("## WEBCAM <<-- CheckJpgD9 NULL Header + " + i + "  " + j + " C " + JpegD9Counter);
                }
            }
            else
            {
                DebugLog("## WEBCAM <<-- CheckJpgD9 NOT  " + i + " in 0 to " + j);
                i = bs.Length;
            }

            jpgHeader = new byte[i]; //save partial JPG in HEADER for DE9 JPG
            Array.Copy(bs, jpgHeader, i);
        }

        return false;
    }
}
