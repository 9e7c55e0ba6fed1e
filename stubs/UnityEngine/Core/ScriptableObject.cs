// Stand-in for Unity's UnityEngine.ScriptableObject: a data asset (loaded from a .asset file or made
// with CreateInstance), with Awake/OnEnable when created and OnDisable/OnDestroy when destroyed.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = CreateRaw(type);
            SendCreated(so);
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = Serializer.FindType(className);
            if (t == null)
            {
                Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
                return null;
            }
            return CreateInstance(t);
        }

        internal static ScriptableObject CreateRaw(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("'" + type + "' is not a ScriptableObject type");
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

        internal static void SendCreated(ScriptableObject so)
        {
            ScriptInfo info = ScriptInfo.Get(so.GetType());
            try
            {
                if (info.Awake != null)
                    info.Awake.Call(so, null);
                if (info.OnEnable != null)
                    info.OnEnable.Call(so, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
