// Stand-in for Unity's script message dispatch: message methods found by name on the most derived class, cached.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Message methods are found by reflection once per script type and kept in s_Cache and
	/// m_ByName. They are then called through a compiled expression delegate. If compiling fails,
	/// reflective Invoke is used instead, and it rethrows the inner exception so callers see the
	/// script's own exception.
	/// </summary>
	internal sealed class MessageMethod
	{
		public MethodInfo Method;
		public int ParamCount;
		public Type ParamType;
		public Func<object, object, object> Invoker;

		public bool ReturnsEnumerator
		{
			get { return typeof(IEnumerator).IsAssignableFrom(Method.ReturnType); }
		}

		public object Call(object target, object arg)
		{
			return Invoker(target, arg);
		}

		public static MessageMethod Create(MethodInfo m)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length > 1 || m.ContainsGenericParameters)
				return null;
			var mm = new MessageMethod { Method = m, ParamCount = ps.Length };
			ParameterExpression target = Expression.Parameter(typeof(object), "target");
			ParameterExpression arg = Expression.Parameter(typeof(object), "arg");
			Expression instance = Expression.Convert(target, m.DeclaringType);
			Expression[] args;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (pt.IsByRef)
					return null;
				mm.ParamType = pt;
				Expression converted = pt.IsValueType
					? (Expression)Expression.Condition(Expression.Equal(arg, Expression.Constant(null)),
						Expression.Default(pt), Expression.Convert(arg, pt))
					: Expression.Convert(arg, pt);
				args = new[] { converted };
			}
			else
			{
				args = Array.Empty<Expression>();
			}
			Expression call = Expression.Call(instance, m, args);
			Expression body = m.ReturnType == typeof(void)
				? (Expression)Expression.Block(call, Expression.Constant(null, typeof(object)))
				: Expression.Convert(call, typeof(object));
			try
			{
				mm.Invoker = Expression.Lambda<Func<object, object, object>>(body, target, arg).Compile();
			}
			catch (Exception)
			{
				mm.Invoker = (t, a) =>
				{
					try
					{
						return m.Invoke(t, mm.ParamCount == 1 ? new[] { a } : null);
					}
					catch (TargetInvocationException e) when (e.InnerException != null)
					{
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
						throw;
					}
				};
			}
			return mm;
		}
	}

	/// <summary>Per-type cache of the message methods a script declares.</summary>
	internal sealed class ScriptInfo
	{
		static readonly Dictionary<Type, ScriptInfo> s_Cache = new Dictionary<Type, ScriptInfo>();

		public readonly Type Type;
		public MessageMethod Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy, OnGUI;
		public bool NeedsStart;
		readonly Dictionary<string, MessageMethod[]> m_ByName = new Dictionary<string, MessageMethod[]>();

		ScriptInfo(Type type)
		{
			Type = type;
			Awake = Find("Awake", 0);
			Start = Find("Start", 0);
			Update = Find("Update", 0);
			FixedUpdate = Find("FixedUpdate", 0);
			LateUpdate = Find("LateUpdate", 0);
			OnEnable = Find("OnEnable", 0);
			OnDisable = Find("OnDisable", 0);
			OnDestroy = Find("OnDestroy", 0);
			OnGUI = Find("OnGUI", 0);
			NeedsStart = Start != null || Update != null || FixedUpdate != null || LateUpdate != null;
		}

		public static ScriptInfo Get(Type type)
		{
			ScriptInfo info;
			if (!s_Cache.TryGetValue(type, out info))
			{
				info = new ScriptInfo(type);
				s_Cache[type] = info;
			}
			return info;
		}

		MessageMethod Find(string name, int paramCount)
		{
			foreach (MessageMethod m in Methods(name))
				if (m.ParamCount == paramCount)
					return m;
			return null;
		}

		/// <summary>The overloads named so, declared on the most derived class that declares any.</summary>
		public MessageMethod[] Methods(string name)
		{
			MessageMethod[] result;
			if (m_ByName.TryGetValue(name, out result))
				return result;
			var list = new List<MessageMethod>();
			for (Type t = Type; !Serializer.IsCoreBase(t); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name)
						continue;
					MessageMethod mm = MessageMethod.Create(m);
					if (mm != null)
						list.Add(mm);
				}
				if (list.Count > 0)
					break;
			}
			result = list.ToArray();
			m_ByName[name] = result;
			return result;
		}

		/// <summary>The overload that suits a call with that argument (null: none given).</summary>
		public MessageMethod Pick(string name, object arg, bool argGiven)
		{
			MessageMethod[] ms = Methods(name);
			if (ms.Length == 0)
				return null;
			if (argGiven && arg != null)
			{
				foreach (MessageMethod m in ms)
					if (m.ParamCount == 1 && m.ParamType.IsInstanceOfType(arg))
						return m;
				foreach (MessageMethod m in ms)
					if (m.ParamCount == 0)
						return m;
				return null;
			}
			foreach (MessageMethod m in ms)
				if (m.ParamCount == 0)
					return m;
			foreach (MessageMethod m in ms)
				if (m.ParamCount == 1)
					return m;
			return null;
		}
	}
}
