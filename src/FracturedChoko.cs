/*
 * Speeds up and plays a fracture animation, then reveals configured parts one by one, each after
 * its own delay. Bang detaches the object, stops the animation, adds a Rigidbody to every fracture
 * part, blasts it outward, and destroys the object after four seconds.
 */
using System.Collections;
using UnityEngine;

public class FracturedChoko : FracturedGalralia
{
    [SerializeField]
    Animation _fractAnimation;
    [SerializeField]
    ChokoPart[] _chokoParts;
    [SerializeField]
    float _speedMod = 1f;
    [SerializeField]
    float _animationSpeed = 2f;

    void Start()
    {
        _fractAnimation[_fractAnimation.clip.name].speed = _animationSpeed;
        _fractAnimation.Play();
        StartCoroutine( ShowParts() );
    }

    IEnumerator ShowParts()
    {
            for(var i = 0; i < _chokoParts.Length; ++i)
            {
                // Delays add up one after another: a showTime of 1 with a _speedMod of 2 waits 0.5
                // seconds after the previous part appears.
                yield return new WaitForSeconds(_chokoParts[i].showTime / _speedMod);
                _chokoParts[i].part.SetActive(true);
            }
    }

    public override void Bang(Vector3 explosivePoint, float force)
    {
        transform.parent = null;
        _fractAnimation.enabled = false;
        foreach(var fp in _fractureParts)
        {
            var r = fp.AddComponent<Rigidbody>();
            r.AddExplosionForce(force, explosivePoint, _explosionRadius, 0f, ForceMode.Impulse);
        }

        DestroyAll();  
    }

    void DestroyAll()
    {
        Destroy(gameObject, 4f);
    }

	[System.Serializable]
	struct ChokoPart
	{
		public float showTime;
		public GameObject part;
	}
}
