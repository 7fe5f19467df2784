// Stand-in for the Unity engine's Application, Screen, SystemInfo, Debug, Network and Ping (a console machine without devices).
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        /// <summary>
        /// The platform is always Android here, unlike Unity, which reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        /// <summary>
        /// This always reports a local network, whereas Unity reports the device's current
        /// reachability, including NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit() => Engine.QuitRequested = true;
        /// <summary>
        /// The URL is only logged; Unity opens it in the system browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) => new AsyncOperation { isDone = true };
        /// <summary>
        /// This always answers false, even after RequestUserAuthorization has reported done, so no
        /// camera or microphone is ever authorised here.
        /// </summary>
        public static bool HasUserAuthorization(UserAuthorization mode) => false;

        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        public static AsyncOperation LoadLevelAsync(string name) => SceneManager.LoadSceneAsync(name);
        public static AsyncOperation LoadLevelAsync(int index) => SceneManager.LoadSceneAsync(index);
        public static int loadedLevel => Engine.activeIndex;
        public static string loadedLevelName => Engine.activeScene;
        public static bool isLoadingLevel => Engine.pendingLoad != null;
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
        /// <summary>
        /// The screen always starts at 1920 by 1080 full screen, unlike Unity, which reports the
        /// real display; SetResolution also takes effect at once.
        /// </summary>
        internal static void Reset() { SetResolution(1920, 1080, true); sleepTimeout = SleepTimeout.SystemSetting; orientation = ScreenOrientation.LandscapeLeft; }
        static Screen() => Reset();
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; } =
            Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => "StandIn Device";
        public static DeviceType deviceType => DeviceType.Handheld;
        public static string operatingSystem => "Android OS 7.1.2 / API-25";
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => "ARMv7 VFPv3 NEON";
        public static int systemMemorySize => 2048;
        public static int graphicsMemorySize => 512;
        public static string graphicsDeviceName => "StandIn GPU";
        public static string graphicsDeviceVendor => "StandIn";
        public static int graphicsDeviceID => 0;
        public static int graphicsDeviceVendorID => 0;
        public static string graphicsDeviceVersion => "OpenGL ES 3.0";
        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.OpenGLES3;
        public static bool graphicsMultiThreaded => false;
        public static int graphicsShaderLevel => 35;
        public static int maxTextureSize => 4096;
        public static NPOTSupport npotSupport => NPOTSupport.Full;
        public static int supportedRenderTargetCount => 1;
        public static bool supports3DTextures => true;
        public static bool supportsAccelerometer => false;
        public static bool supportsComputeShaders => false;
        public static bool supportsGyroscope => false;
        public static bool supportsImageEffects => true;
        public static bool supportsInstancing => false;
        public static bool supportsLocationService => false;
        public static bool supportsRenderTextures => true;
        public static bool supportsRenderToCubemap => true;
        public static bool supportsShadows => true;
        public static bool supportsSparseTextures => false;
        public static int supportsStencil => 1;
        public static bool supportsVibration => false;
    }

    public struct NetworkPlayer
    {
        public string ipAddress => NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address)
            .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? "127.0.0.1";
        public int port => 0;
    }

    public static class Network
    {
        public static NetworkPlayer player => new NetworkPlayer();
    }

    public sealed class Ping
    {
        public Ping(string address) { ip = address; }
        public string ip { get; }
        /// <summary>
        /// No ping is sent: it is done at once with time -1, whereas Unity pings the address and
        /// reports the round trip in milliseconds once done.
        /// </summary>
        public bool isDone => true;
        public int time => -1;
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        void Log(object message);
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler) { this.logHandler = logHandler; }
        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        public void Log(object message) => LogFormat(LogType.Log, null, "{0}", message);
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            if (logEnabled && (logType == LogType.Exception || logType <= filterLogType)) logHandler?.LogFormat(logType, context, format, args);
        }
        public void LogException(Exception exception, Object context) { if (logEnabled) logHandler?.LogException(exception, context); }
    }

    public static class Debug
    {
        sealed class Handler : ILogHandler
        {
            public void LogFormat(LogType logType, Object context, string format, params object[] args)
            {
                if (Engine.Verbose) Console.Error.WriteLine((logType == LogType.Log ? "" : logType + ": ") + string.Format(format, args));
            }
            public void LogException(Exception exception, Object context) => Engine.Report(exception);
        }

        public static ILogger unityLogger { get; } = new Logger(new Handler());
        public static ILogger logger => unityLogger;

        public static void Log(object message) => unityLogger.LogFormat(LogType.Log, null, "{0}", message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => unityLogger.LogFormat(LogType.Warning, null, "{0}", message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => unityLogger.LogFormat(LogType.Error, null, "{0}", message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => unityLogger.LogException(exception, null);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void LogFormat(string format, params object[] args) => unityLogger.LogFormat(LogType.Log, null, format, args);
        /// <summary>
        /// This does nothing, unlike Unity, which pauses the editor.
        /// </summary>
        public static void Break() { }
    }
}
