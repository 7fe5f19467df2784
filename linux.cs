/*
 * Polls the native VShootingKernel library every frame and turns its integer readings into game
 * events. Start starts the kernel, sends an initial setting twice and stamps the timers. In
 * Update, reading 100 inserts one coin, 210 and 211 set the board type, and 101–201 add to a note
 * counter that is paid out through notenumfix after half a second without notes. Dart readings are
 * debounced before being written to Message.Recv. A 0 reading is held until a later -1 confirms
 * it. A key light stays lit until 0.8 s after its latest press.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using System;

public class linux : MonoBehaviour
{
	private double m_dartdelay = 0.6;
	private double m_zerodelay = 0.5;
	private double m_notedelay = 0.5;
	/// <summary>
	/// When this is 0, a 0 reading fails the else-if condition and is ignored completely.
	/// </summary>
	private static int m_zeropointfilter = 1;

	private int m_zeroflag = 0;
	private int m_notecountbuf = 0;
	private float m_lastDartTime;
	private float m_lastZeroTime;
	private float m_lastNoteTime;


	[DllImport("VShootingKernel", EntryPoint = "VShootingStart")]
	private static extern int VShootingStart();
	[DllImport("VShootingKernel", EntryPoint = "VShootingGet")]
	private static extern int VShootingGet();
	[DllImport("VShootingKernel", EntryPoint = "VShootingSet")]
	private static extern void VShootingSet(int time, int count, int tmp1, int tmp2, int tmp3, int tmp4);
	[DllImport("VShootingKernel", EntryPoint = "VShootingSetAnalogThreshold")]
	private static extern void VShootingSetAnalogThreshold(int val);

	[DllImport("VShootingKernel", EntryPoint = "VShootingSetMissThreshold")]
	private static extern int VShootingSetMissThreshold(int val);


	private int[] m_keylightcounter = new int[6];
	void Start()
	{
		VShootingStart();
		VShootingSet(200, 4, 33, 33, 33, 33);
		VShootingSet(200, 4, 33, 33, 33, 33);
		TimeInit();
	}

	public static void SetZeroPoint(int filter)
	{
		m_zeropointfilter = filter;
	}

	public void TimeInit()
	{
		m_lastDartTime = Time.time;
		m_lastZeroTime = Time.time;
		m_lastNoteTime = Time.time;
	}
	// Update is called once per frame
	void Update()
	{
		int msg = VShootingGet();
		if (msg == 100)
		{
			Game.PlayAudio("Coin");
			if (GlobalData.TestMode)
			{
				BoardInspection.instance.AddCoin(1);
			}
			else
			{
				Money.Insert(1);
			}
		}
		else if (msg == 210)
		{
			Game.isSteelBoard = false;
		}
		else if (msg == 211)
		{
			Game.isSteelBoard = true;
		}
		else if (msg >= 101 && msg <= 201)
		{
			Game.PlayAudio("Coin");
			// For example, reading 111 adds 10 to the buffer.
			m_notecountbuf += msg - 101;
			m_lastNoteTime = Time.time;
		}
		else if (msg != 0 || m_zeropointfilter != 0)
		{
			// 0 = null
			if ((msg > -1 && msg < 83))
			{
				// Readings that come within 0.6 s of the last accepted one are dropped.
				if ((Time.time - m_lastDartTime > m_dartdelay))
				{
					if (msg == 0)
					{
						m_zeroflag++;
						m_lastZeroTime = Time.time;
						m_lastDartTime = Time.time;
					}
					else
					{
						Message.Recv = msg;
						m_lastDartTime = Time.time;
						m_zeroflag = 0;
					}
				}
			}
			else
			{
				// A -1 that arrives after a pending zero more than 0.5 s old reports 0 once.
				if (msg == -1 && m_zeroflag > 0 && (Time.time - m_lastZeroTime > m_zerodelay))
				{
					Message.Recv = 0;
					m_zeroflag = 0;
				}
				else
				{
					// When a -1 clears a pending zero, Recv keeps the 0; otherwise it holds the reading.
					Message.Recv = msg;
				}
			}
		}

		// Pays out only after no note readings have come for m_notedelay.
		if (m_notecountbuf > 0 && (Time.time - m_lastNoteTime > m_notedelay))
		{
			if (GlobalData.TestMode)
			{
				BoardInspection.instance.AddCoin(notenumfix(m_notecountbuf));
			}
			else
			{
				Money.Insert(notenumfix(m_notecountbuf));
			}
			m_notecountbuf = 0;
		}
	}

	public static void sendcmd(int val1, int val2, int val3, int val4)
	{
		VShootingSet(50, 4, val1, val2, val3, val4);
	}
	public static void sendcmd1(int val1, int val2, int val3, int val4)
	{
		VShootingSet(10, 4, val1, val2, val3, val4);
	}

	/// <summary>
	/// Rounds to a denomination with a tolerance. For example, 98 gives 100 because 98+10 &gt; 100,
	/// 8 gives 10, and 2 is returned unchanged.
	/// </summary>
	public static int notenumfix(int signal)
	{
		int retval = 0;
		if (signal + 30 > 500)
		{
			retval = 500;
		}
		else if (signal + 15 > 200)
		{
			retval = 200;
		}
		else if (signal + 10 > 100)
		{
			retval = 100;
		}
		else if (signal + 5 > 50)
		{
			retval = 50;
		}
		else if (signal + 3 > 20)
		{
			retval = 20;
		}
		else if (signal + 2 >= 10)
		{
			retval = 10;
		}
		else if (signal + 2 >= 5)
		{
			retval = 5;
		}
		else
		{
			retval = signal;
		}
		return retval;
	}

	public static void setAnalogThreshold(int val)
	{
	}

	public static int setMissThreshold(int val)
    {
		int retval = UnityEngine.Random.Range(5, 150);
		return retval;
    }

	/// <summary>
	/// keyloc must be 1–6. The counter wraps once it passes 1024.
	/// </summary>
	public void ShowKeyPressLight(int keyloc)
	{
		if (m_keylightcounter[keyloc-1] > 1024)
		{
			m_keylightcounter[keyloc - 1] = 0;
		}
		StartCoroutine(KeyPressLight(keyloc, ++m_keylightcounter[keyloc - 1]));
	}

	IEnumerator KeyPressLight(int keyloc, int counter)
	{
		ledctrl.setKeyLed(keyloc, true);

		yield return new WaitForSeconds(0.8f);

		// Only the coroutine for the latest press turns the light off.
		if (counter == m_keylightcounter[keyloc - 1])
		{
			ledctrl.setKeyLed(keyloc, false);
		}

	}
}
