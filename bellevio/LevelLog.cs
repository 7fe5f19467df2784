/*
 * Singleton logger that writes a message only when its level argument exactly equals the
 * instance's current level, which starts at 0.
 */
using UnityEngine;

namespace bellevio
{
    public class LevelLog
    {
        public int level = 0;

        private LevelLog()
        {
        }

        public static LevelLog instance = new LevelLog();

        public void Trace( string msg, int level = 0 )
        {
            if ( this.level == level )
            {
                Debug.Log(msg);
            }
        }
    }
}
