// Stand-in for Unity's serialization rules: serialized fields, the JSON reader, Instantiate's deep copy, never-null fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>How {"ref": path} values are resolved while reading JSON.</summary>
	internal sealed class LoadContext
	{
		public GameObject Root;
		public bool SceneFallback;
		public string Source = "";

		public GameObject Resolve(string path)
		{
			path = path ?? "";
			if (!Object.IsNull(Root))
			{
				Transform t = Root.m_Transform.Find(path);
				if (t == null && path.StartsWith(Root.m_Name + "/"))
					t = Root.m_Transform.Find(path.Substring(Root.m_Name.Length + 1));
				if (t == null && path == Root.m_Name)
					t = Root.m_Transform;
				if (t != null)
					return t.m_GameObject;
			}
			if (SceneFallback && path.Length > 0)
				return GameObject.Find(path);
			return null;
		}
	}

	internal static class Serializer
	{
		const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly s_StubAssembly = typeof(Object).Assembly;

		internal static bool IsStubType(Type t)
		{
			return t.Assembly == s_StubAssembly;
		}

		/// <summary>The engine's base classes (and object): where the search for a type's own fields and messages ends.</summary>
		internal static bool IsCoreBase(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component)
				|| t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		static bool IsFrameworkType(Type t)
		{
			return t.Assembly == typeof(object).Assembly || IsFrameworkName(t.Namespace ?? "");
		}

		/// <summary>A namespace or assembly name of the runtime, the test runner or the JSON library.</summary>
		static bool IsFrameworkName(string n)
		{
			return n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("Newtonsoft") || n.StartsWith("xunit")
				|| n.StartsWith("testhost");
		}

		// ------------------------------------------------------------ which fields

		static readonly Dictionary<Type, bool> s_SerializableTypes = new Dictionary<Type, bool>();

		/// <summary>Unity's serializable field types.</summary>
		internal static bool IsSerializableType(Type t)
		{
			bool result;
			if (s_SerializableTypes.TryGetValue(t, out result))
				return result;
			s_SerializableTypes[t] = false; // guards recursion
			result = ComputeSerializable(t);
			s_SerializableTypes[t] = result;
			return result;
		}

		static bool ComputeSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return t != typeof(IntPtr) && t != typeof(UIntPtr);
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsByRef)
				return false;
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				return t.GetArrayRank() == 1 && !e.IsArray && !IsList(e) && IsSerializableType(e);
			}
			if (IsList(t))
			{
				Type e = t.GetGenericArguments()[0];
				return !e.IsArray && !IsList(e) && IsSerializableType(e);
			}
			// Any generic type other than List counts as not serializable here, unlike Unity,
			// which also serializes fields whose type is a generic [Serializable] class.
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || IsFrameworkType(t))
				return false;
			if (t.IsValueType)
				return IsStubType(t) || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		internal static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static bool IsNonSerialized(FieldInfo f)
		{
#pragma warning disable SYSLIB0050
			return (f.Attributes & FieldAttributes.NotSerialized) != 0;
#pragma warning restore SYSLIB0050
		}

		static bool IsSerializedField(FieldInfo f)
		{
			return !f.IsStatic && !f.IsLiteral && !f.IsInitOnly && !IsNonSerialized(f)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
				&& IsSerializableType(f.FieldType);
		}

		static readonly Dictionary<Type, FieldInfo[]> s_CopyFields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The fields Instantiate copies: all of a stand-in's (no delegates), a game type's serialized ones.</summary>
		internal static FieldInfo[] CopyFields(Type type)
		{
			FieldInfo[] result;
			if (s_CopyFields.TryGetValue(type, out result))
				return result;
			var list = new List<FieldInfo>();
			for (Type t = type; !IsCoreBase(t); t = t.BaseType)
			{
				bool stub = IsStubType(t);
				foreach (FieldInfo f in t.GetFields(DeclaredInstance))
				{
					if (f.IsLiteral || IsNonSerialized(f) || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (stub || IsSerializedField(f))
						list.Add(f);
				}
			}
			result = list.ToArray();
			s_CopyFields[type] = result;
			return result;
		}

		static readonly Dictionary<Type, bool> s_PlainStruct = new Dictionary<Type, bool>();

		static bool IsPlainStruct(Type t)
		{
			bool plain;
			if (s_PlainStruct.TryGetValue(t, out plain))
				return plain;
			plain = true;
			foreach (FieldInfo f in CopyFields(t))
			{
				Type ft = f.FieldType;
				if (!(ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || (ft.IsValueType && ft != t && IsPlainStruct(ft))))
				{
					plain = false;
					break;
				}
			}
			s_PlainStruct[t] = plain;
			return plain;
		}

		static readonly Dictionary<(Type, string), MemberInfo> s_Settable = new Dictionary<(Type, string), MemberInfo>();

		/// <summary>A member JSON/Host.Set may write (stand-ins: any field or public settable property).</summary>
		internal static MemberInfo FindSettable(Type type, string name)
		{
			var key = (type, name);
			MemberInfo found;
			if (s_Settable.TryGetValue(key, out found))
				return found;
			for (Type t = type; !IsCoreBase(t) && found == null; t = t.BaseType)
			{
				bool stub = IsStubType(t);
				FieldInfo f = t.GetField(name, DeclaredInstance);
				if (f != null && !f.IsLiteral && (stub || f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
				{
					found = f;
					break;
				}
				if (stub)
				{
					PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
					if (p != null && p.CanWrite && p.SetMethod != null && p.SetMethod.IsPublic && p.GetIndexParameters().Length == 0)
						found = p;
				}
			}
			if (found == null && name == "enabled" && typeof(Behaviour).IsAssignableFrom(type))
				found = typeof(Behaviour).GetProperty("enabled");
			s_Settable[key] = found;
			return found;
		}

		// ------------------------------------------------------------ types by name

		static readonly Dictionary<string, Type> s_TypeCache = new Dictionary<string, Type>();
		static bool s_LoadedBaseDirectory;

		/// <summary>A type by (namespace-qualified or unique simple) name across the loaded assemblies.</summary>
		internal static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			Type t;
			if (s_TypeCache.TryGetValue(name, out t))
				return t;
			t = SearchType(name);
			if (t == null && !s_LoadedBaseDirectory)
			{
				s_LoadedBaseDirectory = true;
				LoadBaseDirectoryAssemblies();
				t = SearchType(name);
			}
			if (t != null)
				s_TypeCache[name] = t;
			return t;
		}

		static Type SearchType(string name)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly a in assemblies)
			{
				Type t = a.GetType(name, false);
				if (t != null)
					return t;
			}
			// nested types written with dots
			for (int i = name.LastIndexOf('.'); i > 0; i = name.LastIndexOf('.', i - 1))
			{
				string candidate = name.Substring(0, i) + "+" + name.Substring(i + 1).Replace('.', '+');
				foreach (Assembly a in assemblies)
				{
					Type t = a.GetType(candidate, false);
					if (t != null)
						return t;
				}
			}
			// a unique simple name outside the framework
			Type match = null;
			foreach (Assembly a in assemblies)
			{
				if (a.IsDynamic || a == typeof(object).Assembly)
					continue;
				if (IsFrameworkName(a.GetName().Name ?? ""))
					continue;
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && t.Name == name)
					{
						if (match != null && match != t)
							return null;
						match = t;
					}
				}
			}
			return match;
		}

		static void LoadBaseDirectoryAssemblies()
		{
			var loaded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				loaded.Add(a.GetName().Name ?? "");
			try
			{
				foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				{
					string n = Path.GetFileNameWithoutExtension(file);
					if (loaded.Contains(n) || IsFrameworkName(n))
						continue;
					try
					{
						Assembly.Load(AssemblyName.GetAssemblyName(file));
					}
					catch (Exception)
					{
					}
				}
			}
			catch (Exception)
			{
			}
		}

		// ------------------------------------------------------------ JSON

		internal static LoadContext SceneContext(Component c)
		{
			return new LoadContext { Root = c.transform.root.m_GameObject, SceneFallback = true, Source = c.name };
		}

		internal static void ApplyJson(object target, string json, LoadContext ctx)
		{
			JObject fields = JObject.Parse(json);
			ApplyFields(target, fields, ctx, true);
		}

		internal static void ApplyFields(object target, JObject fields, LoadContext ctx, bool strict)
		{
			if (fields == null)
				return;
			foreach (JProperty p in fields.Properties())
			{
				try
				{
					SetMember(target, p.Name, p.Value, ctx);
				}
				catch (Exception e) when (!strict)
				{
					Debug.LogWarning(ctx.Source + ": field '" + p.Name + "' of " + target.GetType().Name + ": " + e.Message);
				}
			}
		}

		internal static void SetMember(object target, string name, object value, LoadContext ctx)
		{
			MemberInfo m = FindSettable(target.GetType(), name);
			if (m == null)
				throw new ArgumentException("no serialized field '" + name + "' on " + target.GetType().FullName);
			Type type = MemberType(m);
			Assign(m, target, value is JToken tok ? ReadValue(tok, type, ctx, 0) : ConvertValue(value, type, ctx));
		}

		static Type MemberType(MemberInfo m)
		{
			return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
		}

		static void Assign(MemberInfo m, object target, object v)
		{
			if (m is FieldInfo f)
				f.SetValue(target, v);
			else
				((PropertyInfo)m).SetValue(target, v);
		}

		static readonly Dictionary<Type, bool> s_HasConstructor = new Dictionary<Type, bool>();

		/// <summary>Whether the class has a parameterless constructor of any visibility (looked up once per type).</summary>
		internal static bool HasConstructor(Type t)
		{
			bool has;
			if (!s_HasConstructor.TryGetValue(t, out has))
				s_HasConstructor[t] = has = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			return has;
		}

		static object NewInstance(Type t)
		{
			if (t.IsValueType)
				return Activator.CreateInstance(t);
			return HasConstructor(t) ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static object ReadValue(JToken tok, Type type, LoadContext ctx, int depth)
		{
			if (tok == null || tok.Type == JTokenType.Null || tok.Type == JTokenType.Undefined)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (tok is JObject jo)
			{
				if (jo["ref"] != null)
					return ResolveRef(jo, type, ctx);
				if (jo["resource"] != null)
					return LoadResource((string)jo["resource"], type);
			}
			Type nullable = Nullable.GetUnderlyingType(type);
			if (nullable != null)
				type = nullable;
			if (type == typeof(string))
				return tok.Type == JTokenType.String ? (string)tok : tok.ToString(Newtonsoft.Json.Formatting.None);
			if (type.IsEnum)
			{
				if (tok.Type == JTokenType.String)
					return Enum.Parse(type, (string)tok, true);
				return Enum.ToObject(type, tok.ToObject<long>());
			}
			if (type.IsPrimitive || type == typeof(decimal))
				return tok.ToObject(type);
			if (type == typeof(object))
				return tok.ToObject<object>();
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (tok.Type == JTokenType.String)
					return LoadResource((string)tok, type);
				throw new FormatException("a " + type.Name + " needs {\"ref\":path} or {\"resource\":path}");
			}
			if (type.IsArray || IsList(type))
			{
				Type e = ElementType(type);
				var items = new List<object>();
				foreach (JToken item in tok as JArray ?? new JArray(tok))
					items.Add(ReadValue(item, e, ctx, depth + 1));
				return Sequence(type, items);
			}
			if (tok is JArray va && type.IsValueType)
				return StructFromArray(va, type);
			if (tok is JObject obj)
			{
				object instance = NewInstance(type);
				if (depth > 32)
					return instance;
				foreach (JProperty p in obj.Properties())
				{
					MemberInfo m = FindSettable(type, p.Name);
					if (m == null)
					{
						Debug.LogWarning(ctx.Source + ": no serialized field '" + p.Name + "' on " + type.FullName);
						continue;
					}
					Assign(m, instance, ReadValue(p.Value, MemberType(m), ctx, depth + 1));
				}
				return instance;
			}
			return tok.ToObject(type);
		}

		/// <summary>Vector2/3/4, Color, Rect... from [a, b, ...]; Quaternion from euler angles.</summary>
		static object StructFromArray(JArray arr, Type type)
		{
			if (type == typeof(Quaternion))
			{
				if (arr.Count == 4)
					return new Quaternion((float)arr[0], (float)arr[1], (float)arr[2], (float)arr[3]);
				return Quaternion.Euler(arr.Count > 0 ? (float)arr[0] : 0f, arr.Count > 1 ? (float)arr[1] : 0f, arr.Count > 2 ? (float)arr[2] : 0f);
			}
			foreach (ConstructorInfo c in type.GetConstructors())
			{
				ParameterInfo[] ps = c.GetParameters();
				if (ps.Length != arr.Count)
					continue;
				bool numeric = true;
				foreach (ParameterInfo p in ps)
					numeric &= p.ParameterType.IsPrimitive;
				if (!numeric)
					continue;
				var args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
					args[i] = arr[i].ToObject(ps[i].ParameterType);
				return c.Invoke(args);
			}
			throw new FormatException("can't make a " + type.Name + " from " + arr.Count + " numbers");
		}

		static object ResolveRef(JObject jo, Type type, LoadContext ctx)
		{
			string path = (string)jo["ref"] ?? "";
			GameObject go = ctx.Resolve(path);
			if (go == null)
			{
				Debug.LogWarning(ctx.Source + ": ref '" + path + "' not found");
				return null;
			}
			string typeName = (string)jo["type"] ?? (string)jo["component"];
			if (typeName != null)
			{
				Type ct = FindType(typeName);
				Component c = ct != null ? go.GetComponent(ct) : go.GetComponent(typeName);
				if (c == null)
					Debug.LogWarning(ctx.Source + ": ref '" + path + "' has no " + typeName);
				return c;
			}
			return RefTo(go, type, ctx.Source + ": ref '" + path + "'");
		}

		static object RefTo(GameObject go, Type type, string what)
		{
			if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(object))
				return go;
			if (type == typeof(Transform))
				return go.m_Transform;
			if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
			{
				Component c = go.GetComponent(type);
				if (c == null)
					Debug.LogWarning(what + " has no " + type.Name);
				return c;
			}
			throw new FormatException("a ref can't fill a " + type.Name);
		}

		static object LoadResource(string path, Type type)
		{
			Type load = type;
			if (type.IsArray || IsList(type) || !typeof(Object).IsAssignableFrom(type))
				load = typeof(Object);
			Object o = Resources.Load(path, load);
			if (o == null)
				Debug.LogWarning("resource '" + path + "' (" + type.Name + ") not found");
			return o;
		}

		static Type ElementType(Type arrayOrList)
		{
			return arrayOrList.IsArray ? arrayOrList.GetElementType() : arrayOrList.GetGenericArguments()[0];
		}

		/// <summary>An array or List of that type holding the items.</summary>
		static object Sequence(Type type, List<object> items)
		{
			if (type.IsArray)
			{
				Array a = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++)
					a.SetValue(items[i], i);
				return a;
			}
			var list = (IList)Activator.CreateInstance(type);
			foreach (object o in items)
				list.Add(o);
			return list;
		}

		/// <summary>Host.Set: a runtime value converted to the field's type.</summary>
		internal static object ConvertValue(object value, Type type, LoadContext ctx)
		{
			if (value == null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value))
				return value;
			if (value is JToken tok)
				return ReadValue(tok, type, ctx, 0);
			if (value is GameObject go)
				return RefTo(go, type, go.name);
			if (value is Component comp)
			{
				if (type == typeof(GameObject))
					return comp.m_GameObject;
				return RefTo(comp.m_GameObject, type, comp.name);
			}
			if (type.IsEnum)
			{
				if (value is string es)
					return Enum.Parse(type, es, true);
				return Enum.ToObject(type, value);
			}
			if (value is string s)
			{
				if (typeof(Object).IsAssignableFrom(type))
					return LoadResource(s, type);
				if (type.IsPrimitive)
					return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
			}
			if ((type.IsArray || IsList(type)) && value is IEnumerable items && !(value is string))
			{
				Type e = ElementType(type);
				var converted = new List<object>();
				foreach (object item in items)
					converted.Add(ConvertValue(item, e, ctx));
				return Sequence(type, converted);
			}
			if (value is IConvertible && (type.IsPrimitive || type == typeof(decimal) || type == typeof(string)))
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			throw new ArgumentException("can't set a " + type.Name + " from a " + value.GetType().Name);
		}

		// ------------------------------------------------------------ never null after deserialization

		/// <summary>Unity never leaves a script's serialized arrays, lists, strings or [Serializable] classes null.</summary>
		internal static void Normalize(object target)
		{
			Normalize(target, 0);
		}

		static void Normalize(object target, int depth)
		{
			// Deeper nesting is left as it is with no message, unlike Unity, which logs a
			// serialization depth warning for types nested too deep.
			if (target == null || depth > 7)
				return;
			foreach (FieldInfo f in CopyFields(target.GetType()))
			{
				if (IsStubType(f.DeclaringType))
					continue;
				Type ft = f.FieldType;
				if (ft.IsValueType || typeof(Object).IsAssignableFrom(ft))
					continue;
				object v = f.GetValue(target);
				if (v == null)
				{
					if (ft == typeof(string))
						f.SetValue(target, "");
					else if (ft.IsArray)
						f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (IsList(ft))
						f.SetValue(target, Activator.CreateInstance(ft));
					else if (depth < 7)
					{
						object instance = NewInstance(ft);
						f.SetValue(target, instance);
						Normalize(instance, depth + 1);
					}
				}
				else if (!(v is string) && !(v is IEnumerable))
				{
					Normalize(v, depth + 1);
				}
			}
		}

		// ------------------------------------------------------------ deep copy (Instantiate)

		internal static void CopyFieldValues(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in CopyFields(src.GetType()))
				f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
		}

		/// <summary>A copy of a field value: objects in the clone remapped; arrays, lists, classes and structs deep-copied.</summary>
		internal static object CloneValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null)
				return null;
			if (v is Object o)
			{
				object mapped;
				return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal)
				return v;
			if (t.IsValueType)
			{
				if (IsPlainStruct(t))
					return v;
				foreach (FieldInfo f in CopyFields(t))
					f.SetValue(v, CloneValue(f.GetValue(v), map, depth + 1));
				return v;
			}
			if (depth > 16)
				return v;
			if (v is Delegate)
				return null;
			if (t.IsArray)
			{
				var a = (Array)v;
				if (a.Rank != 1)
					return a.Clone();
				Array c = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					c.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return c;
			}
			if (t.IsGenericType)
			{
				Type def = t.GetGenericTypeDefinition();
				if (def == typeof(List<>))
				{
					var src = (IList)v;
					var list = (IList)Activator.CreateInstance(t);
					foreach (object item in src)
						list.Add(CloneValue(item, map, depth + 1));
					return list;
				}
				if (def == typeof(Dictionary<,>))
				{
					var src = (IDictionary)v;
					var d = (IDictionary)Activator.CreateInstance(t);
					foreach (DictionaryEntry e in src)
						d[CloneValue(e.Key, map, depth + 1)] = CloneValue(e.Value, map, depth + 1);
					return d;
				}
				if (def == typeof(HashSet<>) || def == typeof(Queue<>) || def == typeof(Stack<>) || def == typeof(LinkedList<>))
				{
					var items = new List<object>();
					foreach (object item in (IEnumerable)v)
						items.Add(CloneValue(item, map, depth + 1));
					if (def == typeof(Stack<>))
						items.Reverse();
					object c = Activator.CreateInstance(t);
					MethodInfo add = t.GetMethod(def == typeof(Queue<>) ? "Enqueue" : def == typeof(Stack<>) ? "Push" : def == typeof(LinkedList<>) ? "AddLast" : "Add",
						new[] { t.GetGenericArguments()[0] });
					foreach (object item in items)
						add.Invoke(c, new[] { item });
					return c;
				}
				return v;
			}
			if (IsSerializableType(t))
			{
				object c = NewInstance(t);
				foreach (FieldInfo f in CopyFields(t))
					f.SetValue(c, CloneValue(f.GetValue(v), map, depth + 1));
				return c;
			}
			return v;
		}
	}
}
