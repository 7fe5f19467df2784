// Stand-in for Unity's device and platform types: a machine without camera, video player or Android bridge.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
    public enum NPOTSupport { None = 0, Restricted = 1, Full = 2 }
    public enum UserAuthorization { WebCam = 1, Microphone = 2 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
        Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
        Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

    public static class Handheld
    {
        // No video player here: nothing is played.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) => false;
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    // No camera: the texture keeps Unity's 16x16 size before a first frame and never plays.
    public sealed class WebCamTexture : Texture
    {
        public WebCamTexture() { width = 16; height = 16; }
        public WebCamTexture(string deviceName) : this() { }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) : this() { }
        public static WebCamDevice[] devices => new WebCamDevice[0];
        public bool isPlaying => false;
        public int videoRotationAngle => 0;
        public void Play() { }
        public void Stop() { }
        public Color32[] GetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < width * height) colors = new Color32[width * height];
            Array.Clear(colors, 0, width * height);
            return colors;
        }
    }

    // The Android bridge on a machine without Android: calls answer as "no device" (0, false, an
    // empty string, a Java object that itself answers so) unless the host's Engine.AndroidAnswer gives
    // an answer; a void call goes to the host's Engine.AndroidCall.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) => UnityStandIn.Engine.AndroidCall?.Invoke(methodName, args);
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => UnityStandIn.Engine.AndroidAnswer?.Invoke(methodName, args) is ReturnType r ? r : Nothing<ReturnType>();
        public FieldType Get<FieldType>(string fieldName) => Nothing<FieldType>();
        public FieldType GetStatic<FieldType>(string fieldName) => Nothing<FieldType>();
        public void Dispose() { }
        static T Nothing<T>()
        {
            if (typeof(T) == typeof(string)) return (T)(object)"";
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
            return default;
        }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { OpenGL2 = 0, Direct3D9 = 1, Direct3D11 = 2, Null = 4, OpenGLES2 = 8, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Vulkan = 21 }
}

namespace UnityEngine.Profiling
{
    // Nothing is profiled; the settings are kept.
    public static class Profiler
    {
        public static string logFile { get; set; }
        public static bool enabled { get; set; }
        public static bool enableBinaryLog { get; set; }
    }
}
