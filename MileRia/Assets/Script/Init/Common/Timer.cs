/*
 * Gives the seconds elapsed since s_dateTime, which is set from DateTime.Now when the class's
 * static fields initialize, and checks whether a stamp taken that way is older than a given span.
 */
using System;
using UnityEngine;

namespace MileRia.Assets.Script.Init.Common
{
    public class Timer : MonoBehaviour
    {
        public Timer()
        {
        }

        void Start()
        {
            GetStampSeconds();
        }

        public static double GetStampSeconds()
        {
            TimeSpan ts = DateTime.Now - s_dateTime;
            double seconds = ts.TotalSeconds;
            return seconds;
        }

        public static bool IsTimeOut(double stamp, double seconds)
        {
            if (GetStampSeconds() > (stamp + seconds))
            {
                return true;
            }
            return false;
        }

        static DateTime s_dateTime = System.DateTime.Now;
    }
}
