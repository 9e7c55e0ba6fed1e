// Stand-in for Unity's UnityEngine.Debug: the console lines go to Host.Log (warnings and errors with a
// level prefix); drawing calls do nothing.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return true; }
        }

        static string Text(object message)
        {
            if (message == null)
                return "Null";
            if (message is IFormattable f)
                return f.ToString(null, CultureInfo.InvariantCulture);
            return message.ToString();
        }

        public static void Log(object message)
        {
            Host.Write(Text(message));
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        public static void LogFormat(Object context, string format, params object[] args)
        {
            LogFormat(format, args);
        }

        public static void LogWarning(object message)
        {
            Host.Write("[Warning] " + Text(message));
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        public static void LogWarningFormat(Object context, string format, params object[] args)
        {
            LogWarningFormat(format, args);
        }

        public static void LogError(object message)
        {
            Host.Write("[Error] " + Text(message));
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        public static void LogErrorFormat(Object context, string format, params object[] args)
        {
            LogErrorFormat(format, args);
        }

        public static void LogException(Exception exception)
        {
            Host.Write("[Exception] " + exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void Break()
        {
        }
    }
}
