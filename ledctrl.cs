/*
 * Turns game events into LED commands of four integers and controls how fast they are delivered.
 * Every helper calls sendcmd or sendcmd1. When Game.LedCtrlType is 1, sendcmd passes the values
 * straight to Bleledctrl. Otherwise both methods enqueue a text record such as "cmd_36,21,5,121"
 * on a static queue. Update drains that queue, at most three records per frame once delayTime has
 * run out, and sends each record through the bluetoothAndroid component on /bluetoothObject. Board
 * zones 1–20 are mapped to LED values through m_hitarr and zoneStart, and the key lights are kept
 * as a bitmask in m_keyled.
 */
using System;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ledctrl : MonoBehaviour
{
	/// <summary>
	/// Indexed by zone minus 1, and the result is usually sent as 100 plus the entry. For example,
	/// zone 1 gives m_hitarr[0]=9, so the value sent is 109.
	/// </summary>
	private static int[] m_hitarr = new int[]{9,2,0,7,11,5,18,16,13,4,15,12,6,14,3,17,1,8,19,10};

	/// <summary>
	/// Indexed by zone minus 1. The Turn_Led_By_Zone methods add 0–3 to the entry to pick one of
	/// four consecutive values for each zone. For example, zone 20 starts at 40.
	/// </summary>
	private static int[] zoneStart = new int[]{36,8,0,28,44,20,72,64,52,16,60,48,24,56,12,68,4,32,76,40};

	/// <summary>
	/// Key k (1–6) is bit 6-k, so key 1 is 32 and key 6 is 1.
	/// </summary>
	private static int m_keyled = 0;

	public const int EFF_PLAYERCHG = 1023;
	public const int EFF_HIGHTON = 1024;
	public const int EFF_LOWTON = 1025;
	public const int EFF_TINBED = 1026;
	public const int EFF_TINBLACK = 1027;
	public const int EFF_TON80 = 1028;
	public const int EFF_HATTRICK = 1029;
	public const int EFF_HITPOINT = 1030;
	public const int EFF_WHITEHORSE = 1031;			//勝利敬馬

	/// <summary>
	/// Records are "cmd_a,b,c,d" or "cmd1_a,b,c,d". Only sendcmd and sendcmd1 add to the queue, and
	/// Update removes them in FIFO order.
	/// </summary>
	private static Queue<string> ledQueue = new Queue<string>();

	/// <summary>
	/// Set in Start. KeyBoardBright dereferences it, so it must run after a ledctrl has started.
	/// </summary>
	public static ledctrl insatnce;

	/// <summary>
	/// Seconds to wait after a batch before the next batch may be sent.
	/// </summary>
	public static float delayTimeMax = 0.05f;
	public static float delayTime = 0;
	private float oneFrameSend;
	private float oneFrameMaxSend = 3;

    #region 來自linux鍵盤背光
    /// <summary>
    /// Records whether the all-on key pattern was the last one sent, so KeyBoardBrightIdle knows
    /// which way to toggle.
    /// </summary>
    private bool keyBoardLedShow;
    private float tempKeyBoardLed_IdleMaxTime;
    private float tempKeyBoardLed_BreathingLight_Time;
    #endregion 來自linux鍵盤背光

    private Scene scene;
	private void Start()
	{
		insatnce = this;
	}


    private void Update()
	{
		if(delayTime > 0)
		{
			delayTime -= Time.deltaTime;
		}

		if(delayTime <= 0 && ledQueue.Count > 0)
		{
			// Example: with five records queued, three go this frame, and the other two go in a
			// later frame once the 0.05 s delay has passed.
			while (oneFrameSend < oneFrameMaxSend)
			{
				oneFrameSend++;
				// Each send resets the delay, so the gap is counted from the last record of the
				// batch.
				delayTime = delayTimeMax;
				string cmd = ledQueue.Dequeue();
				string[] tmp1 = Regex.Split(cmd, "_");
				// tmp1[1] holds the four comma-separated values. The "cmd" and "cmd1" records end
				// in the same component call.
				string[] tmp2 = Regex.Split(tmp1[1], ",");
				if (tmp1[0] == "cmd")
				{
					C_sendcmd(int.Parse(tmp2[0]), int.Parse(tmp2[1]), int.Parse(tmp2[2]), int.Parse(tmp2[3]));
				}
				else if (tmp1[0] == "cmd1")
				{
					C_sendcmd1(int.Parse(tmp2[0]), int.Parse(tmp2[1]), int.Parse(tmp2[2]), int.Parse(tmp2[3]));
				}

				// Stops early because Dequeue on an empty Queue throws InvalidOperationException.
				if (ledQueue.Count == 0)
				{
					break;
				}

			}
			// Reset so that the next batch may again send three records.
			oneFrameSend = 0;
		}
	}

	public void setMenuEff()
	{
		MenuEff();
	}

	/// <summary>
	/// Each effect sends two commands in order. Unknown codes send nothing.
	/// </summary>
	public static void setDartBoardEff(int effcode)
	{
		switch (effcode)
        {
			case EFF_PLAYERCHG:
				sendcmd(36, 35, 5, 1);
				sendcmd(36, 118, 3, 255);
				break;
			case EFF_HIGHTON:
				sendcmd(36, 33, 5, 200);
				sendcmd(36, 116, 1, 255);
				break;
			case EFF_LOWTON:
				sendcmd(36, 54, 6, 0);
				sendcmd(36, 116, 1, 255);
				break;
			case EFF_TINBED:
				sendcmd(36, 38, 5, 101);
				sendcmd(36, 110, 2, 10);
				break;
			case EFF_TINBLACK:
				sendcmd(36, 42, 5, 102);
				sendcmd(36, 122, 2, 12);
				break;
			case EFF_TON80:
				sendcmd(36, 44, 5, 43);
				sendcmd(36, 122, 2, 12);
				break;
			case EFF_HATTRICK:
				sendcmd(36, 36, 5, 2);
				sendcmd(36, 148, 1, 255);
				break;
			case EFF_HITPOINT:
				sendcmd(36, 44, 50, 11);
				sendcmd(36, 132, 2, 255);
				break;
			case EFF_WHITEHORSE:
				sendcmd(36, 36, 5, 202);
				sendcmd(36, 108, 1, 255);
				break;
			default:
				break;
        }
	}

	/// <summary>
	/// Players 2 and 3 swap their color values in the Around and Number32 game types. The
	/// player-change board effect follows unless setBoardEffect is false.
	/// </summary>
	public static void setPlayer(int player, bool setBoardEffect = true)
	{
		switch (player)
		{
			case 1:
				sendcmd(37, 69, 4, 4);
				break;
			case 2:
				if (Game.Type == GameType.Around || Game.Type == GameType.Number32)
				{
					sendcmd(37, 69, 1, 1);
				}
				else
				{
					sendcmd(37, 69, 5, 5);
				}
				break;
			case 3:
				if (Game.Type == GameType.Around || Game.Type == GameType.Number32)
				{
					sendcmd(37, 69, 5, 5);
				}
				else
				{
					sendcmd(37, 69, 1, 1);
				}
				break;
			case 4:
				sendcmd(37, 69, 6, 6);
				break;
			default:
				break;
		}
		if (setBoardEffect)
			setDartBoardEff(EFF_PLAYERCHG);
	}

	/// <summary>
	/// Sends the 36,22,5,121 command first. Each zone 1–20 then sends 100 plus its m_hitarr entry,
	/// 25 or 50 sends 80, and other values are skipped. For example, {20, 25} sends 110 and then
	/// 80.
	/// </summary>
	public static void setlightzone(int[] zones)
	{
		sendcmd(36, 22, 5, 121);
		int index = 0;
		for(int i = 0; i < zones.Length; i++)
		{
			if(zones[i] < 21 && zones[i] > 0)
			{
				index = m_hitarr[zones[i] - 1];
				sendcmd(36, 23, 5, 100 + index);
			}
			else if(zones[i] == 25 || zones[i] == 50)
			{
				sendcmd(36, 23, 5, 80);
			}
		}

	}

	/// <summary>
	/// light[i] selects command 21 (when 0) or 23 (otherwise) for zone i, so light needs at least
	/// as many entries as zones. With reset false, the initial clearing command is skipped.
	/// </summary>
	public static void setlightzone(int[] zones, int[] light, bool reset = true)
	{
		if (reset)
		{
			sendcmd(36, 22, 5, 121);
		}
		int index = 0;
		for (int i = 0; i < zones.Length; i++)
		{
			if (zones[i] < 21 && zones[i] > 0)
			{
				index = m_hitarr[zones[i] - 1];
				if(light[i] == 0)
					sendcmd(36, 21, 5, 100 + index);
				else
					sendcmd(36, 23, 5, 100 + index);
			}
			else if (zones[i] == 25 || zones[i] == 50)
			{
				if (light[i] == 0)
					sendcmd(36, 21, 5, 80);
				else
					sendcmd(36, 23, 5, 80);
			}
		}

	}

	/// <summary>
	/// Values that match none of the branches send nothing. The double branch sends 0, 4, …, 76 and
	/// then 80. The triple branch sends 2, 6, …, 78. The master branch sends both series and 80.
	/// </summary>
	public static void setlightzone(int set)
	{
		if(set == GameParams.NOI_OPEN)
		{
			sendcmd(36, 21, 5, 121);
		}
		else if(set == GameParams.NOI_DOUBLE)
		{
			sendcmd(36, 22, 5, 121);
			for (int i = 0; i < 20; i++)
			{
			    sendcmd(36, 21, 5, i*4 );
			}
			sendcmd(36, 21, 5, 80);
		}
		else if(set == GameParams.NOI_TRIBLE)
		{
			sendcmd(36, 22, 5, 121);
			for (int i = 0; i < 20; i++)
			{
			    sendcmd(36, 21, 5, i*4+2 );
			}
		}
		else if(set == GameParams.NOI_MASTER)
		{
			sendcmd(36, 22, 5, 121);
			for (int i = 0; i < 20; i++)
			{
			    sendcmd(36, 21, 5, i*4);
			    sendcmd(36, 21, 5, i*4+2 );
			}
			sendcmd(36, 21, 5, 80);
		}
	}

	/// <summary>
	/// Goes through sendcmd1, so it is queued even when LedCtrlType is 1.
	/// </summary>
	public static void showmaster()
	{
		for (int i = 0; i < 20; i++)
		{
			sendcmd1(36, 21, 5, i * 4);
		}
		sendcmd1(36, 21, 5, 80);
	}

	/// <summary>
	/// Returns the raw m_hitarr entry, without the 100 offset, for zones 1–20. Returns 80 for 25 or
	/// 50 and -1 otherwise. For example, zone 3 gives 0.
	/// </summary>
	public static int zoneconvert(int zone)
    {
		int r_index = -1;
		if (zone < 21 && zone > 0)
		{
			r_index = m_hitarr[zone - 1];
		}
		else if (zone == 25 || zone == 50)
		{
			r_index = 80;
		}

		return r_index;
	}

	/// <summary>
	/// A null or empty array sends nothing. Entries outside 0–80 are skipped after the base
	/// command.
	/// </summary>
	public static void setlightblock(int[] blocks)
	{
		if(blocks != null && blocks.Length > 0)
		{
			sendcmd(36, 21, 5, 121);
			for (int i = 0; i < blocks.Length; i++)
			{
				if(blocks[i] > -1 && blocks[i] < 81)
				{
					sendcmd(36, 23, 5, blocks[i]);
				}
			}
		}
	}

    /// <summary>
    /// A LightSwitch of 1 turns the board on, and any other value turns it off.
    /// </summary>
    public static void LEDBoardinit()
    {
        if (GameSettingDatas.GetInstance().LightSwitch == 1)
        {
            SetLEDSwitch(1);
        }
        else
        {
            SetLEDSwitch(0);
        }
    }

    public static void SetLEDSwitch(int val)
	{
		if (val == 1)
		{
			sendcmd(37, 67, 0, 81);
			sendcmd(36, 22, 5, 121);
		}
		else
		{
			sendcmd(37, 67, 0, 0);
		}
	}
	
	public static void StartGameEff(bool p_highlight = true)
    {
		if (p_highlight)
		{
			sendcmd(36, 21, 5, 121);
		}
        else
        {
			sendcmd(36, 22, 5, 121);
		}
	}

	public static void MenuEff()
	{
		sendcmd(36, 22, 5, 121);
		sendcmd(36, 80, 2, 0);

	}

	/// <summary>
	/// times above 3 or below 0 counts as 1. addnum shifts the value by 100 per extra multiple, so
	/// a triple in zone 1 sends 200+9=209. For the bull, times 1 sends 0, times 2 sends 100, and
	/// other values send nothing.
	/// </summary>
	public static void darthit(int zone, int times)
	{
		if (zone < 21 && zone > 0)
		{
			int index = m_hitarr[zone - 1];
			if(times > 3 || times < 0)
			{
				times = 1;
			}
			int addnum = (times-1) * 100;
			sendcmd(36, 32, 8, addnum + index);
		}
		else if (zone == 25 || zone == 50)
		{
			if(times == 1)
				sendcmd(36, 34, 8, 0);
			else if(times == 2)
				sendcmd(36, 34, 8, 100);
		}

	}


	public static void sendcmd(int val1, int val2, int val3, int val4)
	{

		Log.Show1(string.Format("[sendcmd] {0:D} {1:D} {2:D} {3:D} ledctrl {4:D}", val1, val2, val3, val4, Game.LedCtrlType));

		// This path skips the queue and the pacing.
		if (Game.LedCtrlType == 1)
		{
			Bleledctrl.Getinstance().blecmdconvert(val1, val2, val3, val4);
			return;
		}
		string str = "cmd" + "_" + val1 + "," + val2 + "," + val3 + "," + val4;
		ledQueue.Enqueue(str);
	}


	public static void C_sendcmd(int val1, int val2, int val3, int val4)
	{
		GameObject btledctrl = GameObject.Find("/bluetoothObject");
		btledctrl.GetComponent<bluetoothAndroid>().sendData(new int[] { val1, val2, val3, val4 });
	}

	/// <summary>
	/// Unlike sendcmd, it always queues, whatever LedCtrlType is, and nothing is logged.
	/// </summary>
	public static void sendcmd1(int val1, int val2, int val3, int val4)
	{
		string str = "cmd1" + "_" + val1 + "," + val2 + "," + val3 + "," + val4;
		ledQueue.Enqueue(str);
	}

	public static void C_sendcmd1(int val1, int val2, int val3, int val4)
	{
		GameObject btledctrl = GameObject.Find("/bluetoothObject");
		btledctrl.GetComponent<bluetoothAndroid>().sendData(new int[] { val1, val2, val3, val4 });
	}

	/// <summary>
	/// Keys outside 1–6 are ignored. For example, setKeyLed(2, true) sets 16, and the whole mask is
	/// sent each time.
	/// </summary>
	public static void setKeyLed(int key, bool ison)
	{
		if (key > 6 || key < 1)
			return;
		if (ison)
			m_keyled |= 1 << (6 - key);
		else
			m_keyled &= ~(1 << (6 - key));
		sendcmd(34, m_keyled, 1, 1);
	}

	public static void turn_all_led_off()
	{
		sendcmd(36,21,5,121);
	}

	/// <summary>
	/// Zone 25 sends command 21 with 80. Other valid zones, including 50, send command 23 with 100
	/// plus the index, so 50 sends 180.
	/// </summary>
	public static void Turn_Led_By_Number( int given_number)
	{
		int index = zoneconvert(given_number);

		if(given_number == 25)
			sendcmd(36,21,5,80);
		else if(index > -1 && given_number != 25)
			sendcmd(36,23,5, 100+index);
	}

	public static void turne_bull()
	{
		sendcmd(36,21,5,80);
	}

	public static void Turn_All_Led_Dark()
	{
		sendcmd(36,25,0,8);
	}

    /// <summary>
    /// 切換到玩家顏色
    /// </summary>
    /// <param name="player"></param>
	public static void ChangeToPlayerColor(int player)
    {
		switch (player)
		{
			case 0:     //玩家1(紅色)
				sendcmd(37, 69, 4, 4);
				break;
			case 1:     //玩家2(綠色)
				if (Game.Type == GameType.Around || Game.Type == GameType.Number32)
				{
					sendcmd(37, 69, 1, 1);
				}
				else
				{
					sendcmd(37, 69, 5, 5);
				}
				break;
			case 2:     //玩家3(藍色)
				if (Game.Type == GameType.Around || Game.Type == GameType.Number32)
				{
					sendcmd(37, 69, 5, 5);
				}
				else
				{
					sendcmd(37, 69, 1, 1);
				}
				break;
			case 3:     //玩家4(桃色)
				sendcmd(37, 69, 6, 6);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Hit times 1 sends start+1 and start+3, 2 sends start, and 3 sends start+2. For example, a
	/// single in zone 20 sends 41 and 43.
	/// </summary>
	public static void Turn_Led_By_Zone(int p_hitZonem, int p_hitTimes, bool p_ishighLight = false)
    {
		int r_led_index = 0;
		if (p_ishighLight)
			r_led_index = 23;
		else
			r_led_index = 21;

		if (p_hitZonem < 1 || p_hitZonem > 20)
		{
			Debug.LogError("【Error】hitzone must by 1~20");
			return;
		}
		if (p_hitTimes == 1)
		{
			sendcmd(36, r_led_index, 5, zoneStart[p_hitZonem - 1]+1);
			sendcmd(36, r_led_index, 5, zoneStart[p_hitZonem - 1]+3);

		}
		else if (p_hitTimes == 2)
		{
			sendcmd(36, r_led_index, 5, zoneStart[p_hitZonem - 1]);
		}
		else if (p_hitTimes == 3)
		{
			sendcmd(36, r_led_index, 5, zoneStart[p_hitZonem - 1] + 2);
		}
		else
		{
			Debug.LogError("【Error】hittimes must by 1~3");
		}
	}

	public static void Turn_Led_InSingle(bool p_ishighLight = false)
    {
		// Lists each zone from 1 to 20 once, so the loop sends 20 commands of start+3.
		int[] _hitZonem = { 20, 1, 18, 4, 13, 6, 10, 15, 2, 17, 3, 19, 7, 16, 8, 11, 14, 9, 12, 5 };
		int r_led_index = 0;
		if (p_ishighLight)
			r_led_index = 23;
		else
			r_led_index = 21;

		for (int i = 0; i < _hitZonem.Length; i++)
		{
            sendcmd(36, r_led_index, 5, zoneStart[_hitZonem[i] - 1] + 3);
		}
	}

	/// <summary>
	/// Same as Turn_Led_By_Zone, except that times 1 sends only start+3 and times 4 sends start+1.
	/// </summary>
	public static void Turn_Led_By_Zone_II(int p_hitZonem, int p_hitTimes, bool p_ishighLight = false)
	{
		int r_led_index = 0;
		if (p_ishighLight)
		{
			r_led_index = 23;
		}
		else
		{
			r_led_index = 21;
		}

		if (p_hitZonem < 1 || p_hitZonem > 20)
		{
			Debug.LogError("【Error】hitzone must by 1~20");
			return;
		}
		if (p_hitTimes == 1)
		{
			sendcmd(36, r_led_index, 5, zoneStart[p_hitZonem - 1] + 3);
		}
		else if (p_hitTimes == 2)
		{
			sendcmd(36, r_led_index, 5, zoneStart[p_hitZonem - 1]);
		}
		else if (p_hitTimes == 3)
		{
			sendcmd(36, r_led_index, 5, zoneStart[p_hitZonem - 1] + 2);
		}
		else if (p_hitTimes == 4)
		{
			sendcmd(36, r_led_index, 5, zoneStart[p_hitZonem - 1] + 1);
		}
		else
		{
			Debug.LogError("【Error】hittimes must by 1~3");
		}
	}

	public static void SetWhiteColor()
	{
		sendcmd(252, 255, 255, 255);
		sendcmd(37, 69, 3, 3);
	}

	/// <summary>
	/// Writes bytes directly, bypassing the queue and the delay.
	/// </summary>
	public static void ResetCMD() {
		GameObject btledctrl = GameObject.Find("/bluetoothObject");
		btledctrl.GetComponent<bluetoothAndroid>().sendData(new byte[] { 32, 32, 32, 32 });
	}

    #region 來自linux鍵盤背光
    public static void KeyBoardBright(params KeyBoardType[] p_list) => insatnce.M_KeyBoardBright(p_list);
    public void M_KeyBoardBright(params KeyBoardType[] p_list)
    {
        // Each key sets a bit: Up 32, Down 16, Left 8, Right 4, Ok 2. All five together make 62.
        int temp = 0;
        for (int i = 0; i < p_list.Length; i++)
        {
            switch (p_list[i])
            {
                case KeyBoardType.Up:
                    temp = temp | 32;
                    break;
                case KeyBoardType.Down:
                    temp = temp | 16;
                    break;
                case KeyBoardType.Left:
                    temp = temp | 8;
                    break;
                case KeyBoardType.Right:
                    temp = temp | 4;
                    break;
                case KeyBoardType.Ok:
                    temp = temp | 2;
                    break;
                default:
                    break;
            }
        }
        // All-on is sent first, and the pressed pattern is sent after it.
        ShowAllBoardBright();
        // For example, Up and Ok give 34, and 34^62 sends 28, which clears the bits of the pressed
        // keys.
        temp = temp ^ 62;//反轉 反轉掉 UP DOWN LEFT RIGHT OK
        sendcmd(34, temp, 0, 0);
        tempKeyBoardLed_IdleMaxTime = 0;

        // Restarting the timer means all-on comes back 0.3 s after the last press.
        if (IsInvoking(nameof(ShowAllBoardBright)))
            CancelInvoke(nameof(ShowAllBoardBright));

        Invoke(nameof(ShowAllBoardBright), 0.3f);
    }
    public void ClearBoardBright()
    {
        keyBoardLedShow = false;
        sendcmd(34, 0, 0, 0);
    }
    public void ShowAllBoardBright()
    {
        keyBoardLedShow = true;
        sendcmd(34, 62, 0, 0);//00111110  
    }
    private void KeyBoardBrightIdle()
    {
        // Toggles between all-off and all-on each time the breathing timer passes its maximum, and
        // restarts the timer.
        if (tempKeyBoardLed_BreathingLight_Time > GlobalData.keyBoardLed_BreathingLight_MaxTime)
        {
            tempKeyBoardLed_BreathingLight_Time = 0;
            if (keyBoardLedShow)
            {
                ClearBoardBright();
            }
            else
            {
                ShowAllBoardBright();
            }
        }
    }
    #endregion 來自linux鍵盤背光
}
