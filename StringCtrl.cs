/*
 * Static text and byte search helpers; the MonoBehaviour methods are empty. DoubleCameraAdapter
 * uses ByteSearch to find frame headers and end markers.
 */
using UnityEngine;

public class StringCtrl : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Returns the text after the first occurrence of div, or src unchanged when div is absent,
	/// e.g. ("a=b", "=") gives "b".
	/// </summary>
	public static string CutPart(string src,string div){
		string sresu = string.Empty;

		if (src.Contains (div)) {
			int tarloc = src.IndexOf (div);
			if (tarloc > -1) {
				sresu = src.Substring (tarloc + div.Length);

			
			}

		} else {

			sresu = src;
		}


		return sresu;
	}

    /// <summary>
    /// Returns the text before the first occurrence of div, or an empty string when div is absent.
    /// </summary>
    public static string GetPart(string src, string div)
    {
        string sresu = string.Empty;

        if (src.Contains(div))
        {
            int tarloc = src.IndexOf(div);
            if (tarloc > -1)
            {
                sresu = src.Substring(0, tarloc);


            }

        }
        return sresu;
    }

    /// <summary>
    /// Searches the index of the first position where text occurs within value.
    /// </summary>
    /// <param name="source">Source.</param>
    /// <param name="target">Target.</param>
    public static int ByteSearch(byte[] source, byte[] target ,int startloc =0)
    {
        int i, j;
        bool found;
        int ltarget = target.Length;
        int lsource = source.Length;
        int allnum = 0;
        // Targets shorter than two bytes always give -1, even if present.
        if (ltarget < 2)
        {
            return -1;
        }
        // The bound keeps i + j inside source; e.g. searching {2,3} in {1,2,3,2,3} from 2 returns
        // 3.
        for (i = startloc; i < lsource - ltarget + 1; i++)
        {
            allnum++;
            if (source[i] != target[0])
            {
                continue;
            }
            found = true;

            for (j = 1; j < ltarget; j++)
            {
                allnum++;
                if (target[j] != source[i + j])
                {
                    found = false;
                    break;
                }
            }
            if (found)
            {
                return i;
            }
        }
        return -1;
    }




}
