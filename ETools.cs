/*
 * Writes debug text to Unity's console only while debugEnable is true.
 */
using UnityEngine;


public class ETools:MonoBehaviour
{
    public static bool debugEnable = true;
    public static void DebugMessage(string msg)
    {
        if (debugEnable == true)
            Debug.Log(msg);
    }
}
