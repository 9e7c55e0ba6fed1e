// Stand-in for Unity's UnityEngine.AndroidJavaObject / AndroidJavaClass: records each call and answers Java's defaults.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// The Java side's state: one instance per singleton class, static fields per class.
		private static readonly Dictionary<string, AndroidJavaObject> _singletons = new Dictionary<string, AndroidJavaObject>();
		private static readonly Dictionary<string, object> _staticFields = new Dictionary<string, object>();

		private readonly string _className;
		private readonly Dictionary<string, bool> _flags = new Dictionary<string, bool>();
		private bool _disposed;

		static AndroidJavaObject()
		{
			Host.Resetting += () =>
			{
				_singletons.Clear();
				_staticFields.Clear();
			};
		}

		// A Java object or class the bridge hands out (not constructed by the game).
		internal AndroidJavaObject(string className)
		{
			_className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		/// <summary>
		/// Any method name gets an answer here: a default, a per-class singleton for getInstance,
		/// or a stored flag for bools; Unity calls the real Java method and throws an
		/// AndroidJavaException when there is none.
		/// </summary>
		public T Call<T>(string methodName, params object[] args)
		{
			return (T)Invoke(methodName, args, typeof(T));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)Invoke(methodName, args, typeof(T));
		}

		public T GetStatic<T>(string fieldName)
		{
			CheckAlive();
			Host.Record("AndroidJava " + _className + "." + fieldName);
			string key = _className + "." + fieldName;
			object value;
			// A static field that has not been read before gets a default that is then kept, even
			// a value such as 0; Unity reads the Java field on each call.
			if (!_staticFields.TryGetValue(key, out value))
			{
				value = DefaultOf(typeof(T), fieldName == "currentActivity" ? "com.unity3d.player.UnityPlayerActivity" : "java.lang.Object");
				_staticFields[key] = value;
			}
			return (T)value;
		}

		public void Dispose()
		{
			_disposed = true;
		}

		public override string ToString()
		{
			return "<" + _className + ">";
		}

		/// <summary>Stand-in extra: a state flag of this Java object (e.g. "isShowing").</summary>
		public bool StandInFlag(string name)
		{
			bool value;
			return _flags.TryGetValue(name, out value) && value;
		}

		internal void SetFlag(string name, bool value)
		{
			_flags[name] = value;
		}

		private object Invoke(string methodName, object[] args, Type returnType = null)
		{
			CheckAlive();
			Host.Record("AndroidJava " + _className + "." + methodName + "(" + FormatArgs(args) + ")");

			// The game only shows (the rich media banner); the user closes it (RichMediaService.StandInClose).
			if (methodName == "show")
			{
				_flags["isShowing"] = true;
				if (_className == RichMediaService.JavaClassName)
				{
					RichMediaService.JavaShown(this);
				}
			}

			if (returnType == null)
			{
				return null;
			}
			if (methodName == "getInstance" && returnType == typeof(AndroidJavaObject))
			{
				AndroidJavaObject instance;
				if (!_singletons.TryGetValue(_className, out instance))
				{
					instance = new AndroidJavaObject(_className);
					_singletons[_className] = instance;
				}
				return instance;
			}
			if (returnType == typeof(bool))
			{
				return StandInFlag(methodName);
			}
			return DefaultOf(returnType, "java.lang.Object");
		}

		private static object DefaultOf(Type type, string objectClass)
		{
			if (type == typeof(string)) return string.Empty;
			if (type == typeof(AndroidJavaObject)) return new AndroidJavaObject(objectClass);
			if (type == typeof(AndroidJavaClass)) return new AndroidJavaClass(objectClass);
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		private void CheckAlive()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(_className);
			}
		}

		private static string FormatArgs(object[] args)
		{
			if (args == null) return string.Empty;
			return string.Join(", ", args.Select(a =>
			{
				if (a == null) return "null";
				if (a is string) return "\"" + a + "\"";
				if (a is bool) return (bool)a ? "true" : "false";
				return Convert.ToString(a, CultureInfo.InvariantCulture);
			}));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className)
		{
		}
	}
}
