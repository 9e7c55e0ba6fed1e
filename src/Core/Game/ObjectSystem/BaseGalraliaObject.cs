using UnityEngine;
using System;

namespace Core.Game.ObjectSystem
{
    public class BaseGalraliaObject : AbstractGalraliaObject
    {
        protected GameObject _cachedGameObject;
        protected Transform _cachedTransform;

        /// <summary>
        /// Scale the spawn tween starts from, before growing to the object's own scale.
        /// </summary>
        protected Vector3 _initScale = new Vector3(0.1f, 0.1f, 0.1f);


        protected virtual void Start()
        {

        }
        protected virtual void Awake()
        {
            _cachedTransform = transform;
            _cachedGameObject = gameObject;
        }

        #region iRunner Methods

        /// <summary>
        /// Subscribes only while enabled, so pooled inactive objects get no end-of-terrain events.
        /// ProtoPlayer.instance must exist before the object is enabled.
        /// </summary>
        protected override void OnEnable()
        {
            ProtoPlayer.instance.OnEndOfTerrain += CheckDisposeStatus;
        }

        protected override void OnDisable()
        {
            ProtoPlayer.instance.OnEndOfTerrain -= CheckDisposeStatus;
        }
        #endregion

        /// <summary>
        /// Order matters here. Reset comes first, then Align puts the object on the ground, then
        /// Scaling reads the current scale as its tween target.
        /// </summary>
        public override void Init()
        {
            ResetToDefaultState();
            Align();
            Scaling();
        }


        /// <summary>
        /// Применяем анимацию скейла к объекту
        /// </summary>
        public override void Scaling()
        {
            // The current scale becomes the tween target before the object snaps to _initScale.
            // With UseRandomTime the duration is random in [Min, Max], otherwise it is AnimationTime.
            var tempScale = _cachedTransform.localScale;
            _cachedTransform.localScale = _initScale;

            var animTime = _scaleParams.UseRandomTime ?
                UnityEngine.Random.Range(_scaleParams.AnimationTimeMin, _scaleParams.AnimationTimeMax) : _scaleParams.AnimationTime;
                LeanTween.scale(_cachedGameObject, tempScale, animTime)
                .setEase(LeanTweenType.easeInQuad)
                .setUseEstimatedTime(true)
                .setOnComplete(() =>
                {
                    // Puts the Rigidbody to sleep once the object is fully grown.
                    if (GetComponent<Rigidbody>() != null)
                    {
                        GetComponent<Rigidbody>().Sleep();
                    }
                });
        }


        /// <summary>
        /// Искем контакт с поверхностью, поднимам над ней на Х метров
        /// и переворачиваем если нужно поворачиваем по нормали
        /// </summary>
        public override void Align()
        {
            RaycastHit hit;
            // Casts down up to 100 units. With no hit, or with UseAlign off, the position and
            // rotation stay unchanged.
            if (_alignParams.UseAlign
                && Physics.Raycast(_cachedTransform.position, Vector3.down, out hit, 100, 1 << _groundLayer))
            {
                Vector3 pos = Vector3.zero, normal = Vector3.zero;

                pos = hit.point;
                normal = hit.normal;

                if (hit.point.y > pos.y && pos != Vector3.zero)
                {
                    pos = hit.point;
                    normal = hit.normal;
                }

                transform.position = new Vector3(pos.x, pos.y + _alignParams.CorrectionValue, pos.z);

                if (_alignParams.UseNormals)
                {
                    transform.up = normal;

                }
            }
        }

        /// <summary>
        /// Запустить звук через синглтон [GameSoundController]
        /// </summary>
        protected override void PlaySound()
        {
            if (GameSoundController.instance != null)
            {
                GameSoundController.instance.PlaySound(_sound, _cachedTransform.position);
            }
        }

        /// <summary>
        /// Метод, который определяет что нужно сделать при столкновении объекта с Galralia съедает)
        /// </summary>
        public override void Execute(Vector3 playerDirection)
        {
            PlaySound();
        }

        /// <summary>
        /// При респавне объекта (при переиспользовании) сбрасывает все состояния на дефолтные
        /// </summary>
        public override void ResetToDefaultState()
        {
        }

        /// <summary>
        /// Освободить ресурсы объекта и перебросить в пул
        /// </summary>
        public override void Free()
        {
            // Does nothing when no release delegate is set, for example for an object not taken
            // from the pool.
            if (_release != null)
            {
                _release();
            }
        }

        /// <summary>
        /// Проверка на краие границы. Если выходим за границы - возвращаем в пул
        /// </summary>
        private void CheckDisposeStatus()
        {
            // Objects behind the player on z go back to the pool.
            if (_cachedTransform.position.z < ProtoPlayer.instance.PlayerPosZ)
            {
                Free();
            }
        }
    }
}
