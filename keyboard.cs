using UnityEngine;

public class keyboard : MonoBehaviour {

    private string buffer = string.Empty;

	// Update is called once per frame
	void Update () {
        if(LockGame.LOCKKEYBOARD)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            Message.Recv = 83;
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            Message.Recv = 84;
        }
        else if (Input.GetKeyDown(KeyCode.A))
        {
            Message.Recv = 85;
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            Message.Recv = 86;
        }
        else if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            Message.Recv = 87;  
        }
        else if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            buffer += "0";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            buffer += "1";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            buffer += "2";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            buffer += "3";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            buffer += "4";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            buffer += "5";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            buffer += "6";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            buffer += "7";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            buffer += "8";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            buffer += "9";
        }
        else if (Input.GetKeyDown(KeyCode.Backslash) || Input.GetKeyDown(KeyCode.Delete))
        {
            // Backslash or Delete clears the digit buffer.
            buffer = string.Empty;
        }
        else if (Input.GetKeyDown(KeyCode.I))
        {
            // Needs at least three digits; the buffer is cut to its last three and kept, so e.g.
            // "4125" becomes "125" and sends 81.
            if (buffer.Length >= 3)
            {
                buffer = buffer.Substring(buffer.Length - 3);
                int tmpv = 0;
                int.TryParse(buffer, out tmpv);
                if (tmpv == 125)
                {
                    Message.Recv = 81;
                }
                else if (tmpv == 225)
                {
                    Message.Recv = 82;
                }
                else
                {
                    // The hundreds digit picks a base and the last two digits are added: 1xx gives
                    // xx, 2xx gives 60+xx, 3xx gives 20+xx, 4xx gives 40+xx; e.g. 317 sends 37. A
                    // hundreds digit of 0 or 5..9 sends nothing.
                    switch (tmpv / 100)
                    {
                        case 1:
                            Message.Recv = tmpv - 100;
                            break;
                        case 2:
                            Message.Recv = 60 + tmpv - 200;
                            break;
                        case 3:
                            Message.Recv = 20 + tmpv - 300;
                            break;
                        case 4:
                            Message.Recv = 40 + tmpv - 400;
                            break;
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            Money.Insert(1);
        }
        else if(Input.GetKeyDown(KeyCode.O))
        {
            Message.Recv = 0;       //zero
        }
	}
}
