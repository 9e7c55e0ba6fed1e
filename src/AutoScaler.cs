/*
 * Gives the object a random scale once at start, between the configured minimum and maximum: the
 * same value on all three axes by default, or an independent value per axis when _FullRND is set.
 */
using UnityEngine;

public class AutoScaler : MonoBehaviour
{

    [SerializeField] private float _minScale;
    [SerializeField] private float _maxScale;

    [SerializeField]
    private bool _FullRND;



    void Start()
    {
        var _rnd = UnityEngine.Random.Range(_minScale, _maxScale);

        if (!_FullRND)
        {
            transform.localScale = new Vector3(_rnd, _rnd, _rnd);
        }
        else
        {
            transform.localScale = new Vector3(
                    UnityEngine.Random.Range(_minScale, _maxScale),
                    UnityEngine.Random.Range(_minScale, _maxScale),
                    UnityEngine.Random.Range(_minScale, _maxScale)
                );

        }
    }
}
