// Stand-in for the Unity engine's Time and coroutine yield instructions (fixed 1/30 s frames, so runs repeat exactly).
using System.Collections;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Frame = 1f / 30f;
        static double t, unscaled, fixedT;

        public static float time => (float)t;
        public static float deltaTime => Frame * timeScale;
        /// <summary>
        /// This stub advances this value by a fixed 1/30 s each frame; Unity reads the real clock,
        /// which keeps running while timeScale is 0.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaled;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset() { t = unscaled = fixedT = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
        internal static int FixedSteps()
        {
            int n = 0;
            while (fixedDeltaTime > 0 && fixedT + fixedDeltaTime <= t + 1e-6 && n < 10) { fixedT += fixedDeltaTime; n++; }
            return n;
        }
        internal static void Advance() { t += deltaTime; unscaled += Frame; frameCount++; }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator it;
        internal string method;
        internal object wait;
        internal float until;
        internal int phase;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0.9f;
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
