/*
 * Draws a 100 by 100 debug button in the top-left corner. Pressing it disposes and then
 * regenerates every assigned terrain element.
 */
using UnityEngine;

public class GUITerrainControlGen : MonoBehaviour {

    [SerializeField]
    private AbstractTerrainElement[] _terrainsScr;

	void OnGUI () {
        if (GUI.Button(new Rect(0, 0, 100, 100), "generate"))
        {
            foreach (AbstractTerrainElement terrain in _terrainsScr)
            {
                terrain.DisposeEContent();
                terrain.RandomizeContent();
            }
           
        }
	}
}
