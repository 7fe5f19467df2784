/*
 * Routes keypad and target codes between the hardware input and the screens. Assigning Recv raises
 * the matching static event, and a code that no main event subscriber takes is kept in a five-slot
 * queue that Recv's getter hands out oldest first. Send is a separate five-slot queue of int
 * arrays. Key presses also reset idle tracking through IdleSystem.instance, which must exist
 * before any code is assigned.
 */
using UnityEngine;

public class Message
{
	public delegate void UpFunction();
	public delegate void DownFunction();
	public delegate void LeftFunction();
	public delegate void RightFunction();
	public delegate void EnterFunction();
    public delegate void KeyBoardBright();
    public delegate void OptionFunction();
	public delegate void HitAreaFunction(int tmpHitArea);

	public static event UpFunction Up;
	public static event DownFunction Down;
	public static event LeftFunction Left;
	public static event RightFunction Right;
	public static event EnterFunction Enter;
	public static event OptionFunction Option;
	public static event HitAreaFunction HitArea;
    public static event KeyBoardBright KeyBoardBright_Up;

    public static event KeyBoardBright KeyBoardBright_Down;

    public static event KeyBoardBright KeyBoardBright_Left;

    public static event KeyBoardBright KeyBoardBright_Right;

    public static event KeyBoardBright KeyBoardBright_Ok;


	/// <summary>
	/// Index of the newest queued code; -1 means the queue is empty.
	/// </summary>
	private static int RecvKey=-1;
	private static int[] _Recv=new int[5];

	private static int SendKey=-1;
	/// <summary>
	/// Queue of outgoing arrays, kept the same way as _Recv, with SendKey as its newest index.
	/// </summary>
	private static int[][] _Send=new int[5][];


    //=========================
    // Valor Table 鍵盤對應：

    //   按上：83
    //   按下：84
    //   按左：85
    //   按右：86
    //   按Ok：87
    //   按本体上：88
    //   按本体一：89
    //   按本体二：90
    //   按本体三：91
    //   按本体四：92
    //   按本体五：93
    //   按本体六：94

    // 正面目标（按压）：20XX
    // 切线目标（按压）：21XX
    // 正面目标（射中）：24XX
    // 切线目标（射中）：25XX

    // The keypad codes by name. On the card-login screen OK starts, left is back, up opens the QR
    // login, right and down are the QR screen's logout and quit.
    public const int KeyUp = 83, KeyDown = 84, KeyLeft = 85, KeyRight = 86, OK = 87;
    public const int Start = OK, Back = KeyLeft, CardLogin = KeyUp, QRLogout = KeyRight, QRQuit = KeyDown;

    /// <summary>
    /// Codes that screens post to Recv: GAME_READY starts the chosen game, as the OK key does.
    /// </summary>
    public enum MessageType
    {
        GAME_READY = OK
    }



    public static void ClearRecv()
    {

        RecvKey = -1;

    }

	/// <summary>
	/// Dequeues the oldest unhandled code, or returns -1 when the queue is empty; a real code also
	/// clears the idle timer outside the NewMenu2D scene.
	/// </summary>
	public static int Recv
	{
		get
		{
			int result=-1;
			if(RecvKey!=-1)
			{
				result=_Recv[0];
				// Shifts the remaining codes toward the front; the last old slot keeps its value
				// but now lies past RecvKey.
				for(int i=1 ; i<=RecvKey ; i++)
				{
					_Recv[i-1]=_Recv[i];
				}
				RecvKey--;
			}

			if (result != -1 && Application.loadedLevelName != "NewMenu2D")
			{
				IdleSystem.instance.ClearIdleTime();
			}
			return result;
		}
		set
		{
			// Records whether a main event had a subscriber. The KeyBoardBright events never set
			// it, so a key with only a light listener is still queued.
			bool hit=false;
            if (value == -1)
                return;
			// Codes 83 to 87 are the arrow and OK keys. Codes 89 to 94 and every target code fall
			// to the default branch and go to HitArea.
			switch(value)
			{
			case 83:
				IdleSystem.instance.AnyKeyExecute();
				if(Up!=null)
				{
					hit=true;
					Up();
				}
                if (KeyBoardBright_Up != null)
                {
                    KeyBoardBright_Up();
                }
				break;
			case 84:
				IdleSystem.instance.AnyKeyExecute();
				if(Down!=null)
				{
					hit=true;
					Down();
				}

                if (KeyBoardBright_Down != null)
                {
                    KeyBoardBright_Down();
                }
				break;
			case 85:
				IdleSystem.instance.AnyKeyExecute();
				if(Left!=null)
				{
					hit=true;
					Left();
				}
                if (KeyBoardBright_Left != null)
                {
                    KeyBoardBright_Left();
                }
				break;
			case 86:
				IdleSystem.instance.AnyKeyExecute();
				if(Right!=null)
				{
					hit=true;
					Right();
				}
                if (KeyBoardBright_Right != null)
                {
                    KeyBoardBright_Right();
                }
				break;
			case 87:
				IdleSystem.instance.AnyKeyExecute();
				if(Enter!=null)
				{
					hit=true;
					Enter();
				}
                if (KeyBoardBright_Ok != null)
                {
                    KeyBoardBright_Ok();
                }
				break;
			// Unlike the other keys, 88 does not call AnyKeyExecute.
			case 88:
				if(Option!=null)
				{
					hit=true;
					Option();
				}
				break;
			default:
				if (Application.loadedLevelName != "NewMenu2D")
				{
					IdleSystem.instance.AnyKeyExecute();
				}
				if(HitArea!=null)
				{
					hit=true;
					HitArea(value);
				}
				break;
			}
			if(!hit)
			{
				// When the queue is full, the oldest code is dropped. Example: the queue holds
				// a,b,c,d,e with RecvKey 4; assigning f shifts it to b,c,d,e, sets RecvKey to 3,
				// then stores f at index 4.
				if(RecvKey==_Recv.Length-1)
				{
					for(int i=1 ; i<_Recv.Length ; i++)
					{
						_Recv[i-1]=_Recv[i];
					}
					RecvKey--;
				}
				
				RecvKey++;
				_Recv[RecvKey]=value;
			}
		}
	}
	public static int[] Send
	{
		get
		{
			// An empty queue yields a one-element array holding 0, not null.
			var result=new int[1];
			if(SendKey!=-1)
			{
				result=_Send[0];
				for(int i=1 ; i<=SendKey ; i++)
				{
					_Send[i-1]=_Send[i];
				}
				SendKey--;
			}
			return result;
		}
		set
		{
			// Arrays whose first entry is 0 or less are ignored, which matches the 0 the getter
			// returns when the queue is empty; value needs at least one element.
			if( value[0] <= 0 )
			{
				return;
			}
			// A full queue drops its oldest array, as _Recv does.
			if(SendKey==_Send.Length-1)
			{
				for(int i=1 ; i<_Send.Length ; i++)
				{
					_Send[i-1]=_Send[i];
				}
				SendKey--;
			}
			
			SendKey++;
			_Send[SendKey]=value;
		}
	}
}
