/*
 * Base MonoBehaviour supplying empty, overridable hooks for the start and end of a GUI animation.
 */
using UnityEngine;

public class AbstractGUIAnimator : MonoBehaviour
{

    #region lifecycle
    protected virtual void GUIAnimStart()
    {}
	
	protected virtual void GUIAnimEnd()
	{
	}
    #endregion

}
