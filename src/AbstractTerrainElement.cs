/*
 * Base for terrain content generators: RandomizeContent creates content and DisposeEContent
 * removes it.
 */
using UnityEngine;

public abstract class AbstractTerrainElement : MonoBehaviour
{
    public abstract void RandomizeContent();

    public abstract void DisposeEContent();
}
