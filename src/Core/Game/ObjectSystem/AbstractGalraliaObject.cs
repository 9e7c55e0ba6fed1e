/*
 * Contract for pooled world objects. Subclasses implement setup (Init, ResetToDefaultState, Align,
 * Scaling), the reaction to a player hit (Execute) and release (Free). Fluent setters let a caller
 * position, scale and rotate an instance in one chained expression. The pool supplies a release
 * callback through SetReleaseDelegate, stored in _release, which Free invokes. Inspector-set
 * alignment and scale parameters configure the subclasses.
 */
using UnityEngine;
using System;

namespace Core.Game.ObjectSystem
{
    public abstract class AbstractGalraliaObject : MonoBehaviour, IPooledObject
    {
        public delegate void PoolReleaseDelegate();

        [Serializable]
        protected struct AlignParams
        {
            /// <summary>
            /// UseNormals turns the object's up axis to the ground normal; UseAlign enables the
            /// downward raycast that moves the object onto the ground.
            /// </summary>
            public bool UseNormals;
            public bool UseAlign;

            //Значение поднятия объекта 
            public float CorrectionValue;
        }

        [Serializable]
        protected struct ScaleParams
        {
            public bool UseScaling;

            public Vector3 ScaleValue;
            public float AnimationTime;

            /// <summary>
            /// When set, the scale-in duration is drawn from [AnimationTimeMin, AnimationTimeMax]
            /// instead of AnimationTime.
            /// </summary>
            public bool UseRandomTime;
            public float AnimationTimeMin;
            public float AnimationTimeMax;
        }

        [SerializeField]
        private GalraliaObjectType m_type;
        public GalraliaObjectType ObjectType{get{ return m_type;}}

        [SerializeField]
        protected AlignParams _alignParams;
        [SerializeField]
        protected ScaleParams _scaleParams;

        [SerializeField]
        protected SoundAction _sound;


        protected const string _groundTag = "Ground";
        /// <summary>
        /// Used as 1 &lt;&lt; 12 to restrict raycasts to this layer.
        /// </summary>
        protected const int _groundLayer = 12;

        abstract public void Init();
        abstract public void Free();
        abstract public void ResetToDefaultState();
        abstract public void Align();
        abstract public void Scaling();

        /// <summary>
        /// Each setter returns this so that calls chain, as in
        /// GetObject(key).SetPosition(p).SetScale(s).Init().
        /// </summary>
        public AbstractGalraliaObject SetPosition(Vector3 newPosition)
        {
            transform.position = newPosition;
            return this;
        }
        public AbstractGalraliaObject SetScale(Vector3 newScale)
        {
            transform.localScale = newScale;
            return this;
        }
        public AbstractGalraliaObject SetRotation(Quaternion newRotation)
        {
            transform.rotation = newRotation;
            return this;
        }
        /// <summary>
        /// Takes Euler angles in degrees.
        /// </summary>
        public AbstractGalraliaObject SetRotation(Vector3 eulerRotation)
        {
            transform.rotation = Quaternion.Euler(eulerRotation);
            return this;
        }

        /// <summary>
        /// Replaces any earlier callback; the pool sets a new one on every GetObject.
        /// </summary>
        public AbstractGalraliaObject SetReleaseDelegate(PoolReleaseDelegate callback)
        {
            _release = callback;
            return this;
        }


        abstract public void Execute(Vector3 playerDirection);

        protected abstract void OnEnable();

        protected abstract void OnDisable();


        /// <summary>
        /// Null until a pool assigns it; Free checks it for null before calling.
        /// </summary>
        protected PoolReleaseDelegate _release;

        /// <summary>
        /// Запустить звук через синглтон [GameSoundController]
        /// </summary>
        protected abstract void PlaySound();


    }
}
