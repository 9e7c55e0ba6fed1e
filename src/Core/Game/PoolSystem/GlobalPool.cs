using UnityEngine;
using System.Collections.Generic;
using Core.Game.ObjectSystem;

namespace Core.Game.PoolSystem
{
    [System.Serializable]
    public class GlobalPoolElement
    {
        public string Key;
        public GameObject PooledObject;
    }

    /// <summary>
    /// Контроллер пула объектов
    /// </summary>
    public class GlobalPool : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so the most recently awakened pool is the one used.
        /// </summary>
        public static GlobalPool instance = null;

        /// <summary>
        /// список объектов для пула
        /// </summary>
        [SerializeField]
        private List<GlobalPoolElement> _editor_poolElements;

        /// <summary>
        /// список пулов объектов
        /// </summary>
        private Dictionary<string, GenericPool<AbstractGalraliaObject>> _poolMap;

        void Awake()
        {
            instance = this;
            InitPoolMap();
        }

        void InitPoolMap()
        {
            _poolMap = new Dictionary<string, GenericPool<AbstractGalraliaObject>>();

            foreach (var element in _editor_poolElements)
            {
                // Each pool starts with one object. A duplicate Key makes Dictionary.Add throw
                // ArgumentException.
                _poolMap.Add(element.Key, new GenericPool<AbstractGalraliaObject>(element.PooledObject, 1));
            }
        }

        /// <summary>
        /// Проверяем существует ли ключ в списке pool
        /// </summary>
        public bool HasKey(string key)
        {
            return _poolMap.ContainsKey(key);
        }



        /// <summary>
        /// Метод который получает объект по ключу из пула
        /// В параметре указывается ключ объекта который нужно получить с пула
        /// </summary>
        public AbstractGalraliaObject GetObject(string key)
        {
            GenericPool<AbstractGalraliaObject> cachedPool;

            if (_poolMap.TryGetValue(key, out cachedPool))
            {
                var findedObj = cachedPool.GetObjectFromPool();
                // The delegate is replaced on every get, so Free returns the object to the pool it
                // came from.
                findedObj.SetReleaseDelegate(() => { cachedPool.ReleaseObject(findedObj); });
                return findedObj;
            }

            // An unknown key logs an error and returns null, so callers must check.
            Debug.LogError("nothing finded, bad key!");
            return null;
        }
    }
}
