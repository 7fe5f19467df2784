/*
 * Records a short binary profiler log on demand: BeginRecord attaches a behaviour to a persistent
 * object made once by the static constructor, and its coroutine counts down five seconds, logs to
 * a timestamped file for about five more, stops logging, then shows the file path for ten seconds.
 */
using UnityEngine;

public class ProfilerUtils
{
    private class InternalBehaviour : MonoBehaviour
    {
        private string m_DebugInfo = string.Empty;

        //=====================================================================================================
        // private function...
        //=====================================================================================================

        void OnGUI()
        {
            // Redraws whatever status the coroutine last wrote, as large rich text, on every GUI
            // pass.
            GUILayout.Label(string.Format("<size=50>{0}</size>", m_DebugInfo));
        }

        System.Collections.IEnumerator Start()
        {
            for (int i = 5; i > 0; --i)
            {
                m_DebugInfo = string.Format("<color=blue>{0}s後開始保存Profiler日誌</color>", i);
                yield return new WaitForSeconds(1);
            }

            // The yyyyMMddHHmmss stamp gives each recording its own file unless two start within
            // the same second.
            var file = Application.persistentDataPath + "/profiler_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
            UnityEngine.Profiling.Profiler.logFile = file;
            UnityEngine.Profiling.Profiler.enabled = true;
            UnityEngine.Profiling.Profiler.enableBinaryLog = true;

            for (int i = 5; i > 0; --i)
            {
                m_DebugInfo = string.Format("<color=red>{0}s後結束保存Profiler日誌</color>", i);
                yield return new WaitForSeconds(1);
            }

            UnityEngine.Profiling.Profiler.enableBinaryLog = false;

            m_DebugInfo = string.Format("保存完畢:{0}", file);
            yield return new WaitForSeconds(10);
            // Removing just this component lets a later BeginRecord add a fresh one and record
            // again.
            Destroy(this);
        }
    }

    //=====================================================================================================
    // public function...
    //=====================================================================================================

    static GameObject profilerGameObject;

    static ProfilerUtils()
    {
        profilerGameObject = new GameObject("#Profiler#");
        GameObject.DontDestroyOnLoad(profilerGameObject);
    }

    public static void BeginRecord()
    {
        // This check keeps a second recording from overlapping one still running.
        if (!profilerGameObject.GetComponent<InternalBehaviour>())
        {
            profilerGameObject.AddComponent<InternalBehaviour>();
        }
    }
}
