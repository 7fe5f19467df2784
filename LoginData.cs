/*
 * Holds up to MultiLogin.PlayerMax logins as parallel arrays, where slot i of Account, Password,
 * Token and Code belongs to one player. A slot counts as used when its token is neither null nor
 * empty. Removing a login shifts the later slots down, so used slots stay packed at the front.
 */
using UnityEngine;

[System.Serializable]
public class LoginData
{


	public string[] Account = new string[(int)MultiLogin.PlayerMax];


    public int[] Password = new int[(int)MultiLogin.PlayerMax];

    public string[] Token = new string[(int)MultiLogin.PlayerMax];
    public string[] Code = new string[(int)MultiLogin.PlayerMax];

	/// <summary>
	/// Counts used slots wherever they are, but Remove relies on them sitting at indices 0 to
	/// Count-1.
	/// </summary>
	public int Count
	{
		get
		{
			int result=0;
			for( int i=0 ; i < (int)MultiLogin.PlayerMax ; i++ )
			{
                if (Token[i] != string.Empty && Token[i] != null)
                {
					result+=1;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Example: tokens a,b,c, then empty; Remove(1) copies c into slot 1 and clears slot 2, leaving
	/// a,c with Count 2. Returns false when key is at or beyond Count.
	/// </summary>
	public bool Remove( int key )
	{
		if( key < Count )
		{
            for (int i = key; i < Count; i++)
            {
                if (i + 1 < Count)
                {
                    Account[i] = Account[i + 1];
                    Password[i] = Password[i + 1];
                    Token[i] = Token[i + 1];
                    Code[i] = Code[i + 1];
                }
                else
                {
                    Account[i] = string.Empty ;
                    Password[i] = 0;
                    Token[i] = string.Empty ;
                    Code[i] = string.Empty;
                }
            }
			return true;
		}
		return false;
	}


    public bool Remove(string token)
    {

        for (int i = 0; i < Count; i++)
        {
            if (Token[i] == token)
            {
                return Remove(i);
            }
        }

        return false;
    }



}
