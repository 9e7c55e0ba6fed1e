// Stand-in for Unity's UnityEngine.Debug: console lines go to Host.Log (warnings and errors with a prefix).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Writes messages as plain text through Host.Write, marking warnings, errors and exceptions
	/// only with a text prefix.
	/// </summary>
	public static class Debug
	{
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

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(CultureInfo.InvariantCulture, format, args));
		}

		public static void LogWarning(object message)
		{
			Host.Write("[Warning] " + Text(message));
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			LogWarning(string.Format(CultureInfo.InvariantCulture, format, args));
		}

		public static void LogError(object message)
		{
			Host.Write("[Error] " + Text(message));
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			LogError(string.Format(CultureInfo.InvariantCulture, format, args));
		}

		public static void LogException(Exception exception)
		{
			Host.Write("[Exception] " + exception);
		}
	}
}
