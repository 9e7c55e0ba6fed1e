/*
 * Holds fracture pieces that can be tinted and blown apart. Bang pushes each piece's existing
 * Rigidbody away from the given point as an impulse, then a coroutine destroys the whole object
 * four seconds later.
 */
using System.Collections;
using UnityEngine;

public class FracturedGalralia : MonoBehaviour 
{
    [SerializeField]
    protected GameObject[] _fractureParts;
    [SerializeField]
    protected float _explosionForce = 10f;
    [SerializeField]
    protected float _explosionRadius = 15f;

    void Start()
    {
    }

    public void SetColor(Color c)
    {
        foreach(var fp in _fractureParts)
        {
            fp.GetComponent<Renderer>().material.SetColor("_Color", c);
        }
    }

    public virtual void Bang(Vector3 explosivePoint, float force)
    {
        foreach(var fp in _fractureParts)
        {
            // Expects every piece to already carry a Rigidbody, whereas the subclass adds one
            // instead.
            var r = fp.GetComponent<Rigidbody>();
            r.AddExplosionForce(force, explosivePoint, _explosionRadius, 0f, ForceMode.Impulse);
        }

        StartCoroutine (DisableFractures ());
    }

    IEnumerator DisableFractures()
    {
        yield return new WaitForSeconds (4f);
        Destroy (gameObject);
    }
}
