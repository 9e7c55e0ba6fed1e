/*
 * Generic base that keeps one component of type T across scene loads. Instance creates a new
 * GameObject with that component when none exists. Awake registers the first instance, destroys
 * later duplicates and then calls OnCreate. OnDestroy calls OnReleaseResource.
 */
using UnityEngine;

namespace Assets.Scripts.Com
{
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour  
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if(_instance == null)
                {
                    // For a subclass named Foo the object is named ~Foo, and AddComponent runs
                    // Awake, which registers it before the assignment below.
                    var objectName = string.Concat("~", typeof(T).Name);
                    var go         = new GameObject(objectName);
                    _instance      = go.AddComponent<T>();
                }

                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this as T;
            DontDestroyOnLoad(gameObject);
            OnCreate();
        }

        /// <summary>
        /// This also runs for duplicates destroyed in Awake, so OnReleaseResource overrides cannot
        /// assume they belong to the registered instance.
        /// </summary>
        private void OnDestroy()
        {
            OnReleaseResource();
        }

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnReleaseResource()
        {
        }
    }
}
