/*
 * Keeps a projector shadow at the player's position plus a fixed offset every frame, and resizes
 * its orthographic size by player stage.
 */
using UnityEngine;

public class ShadowFollower : MonoBehaviour {

    [SerializeField]
    private Vector3 _correction;
    [SerializeField]
    private Projector _mProject;
    [SerializeField]
    private float _deltaOrtho;
    private Transform _cachedFollowTransform;
    private Transform _cachedSelfTransform;
    private float _defaultOrthoSize;

    void Start()
    {
        // Needs ProtoPlayer.instance to be set before this Start runs.
        _cachedFollowTransform = ProtoPlayer.instance.transform;
        _cachedSelfTransform = transform;
        _defaultOrthoSize = _mProject.orthographicSize;
    }

	public void UpdateScale(int newState, float time) 
    {
	    // Stage 1 keeps the default size and each stage above it adds _deltaOrtho, so default 2,
	    // delta 0.5 and stage 3 give 3.
	    float newScale = _defaultOrthoSize + _deltaOrtho * (newState - 1);
        _mProject.orthographicSize = newScale;
	}

    public void SetDefault()
    {
        _mProject.orthographicSize = _defaultOrthoSize;
    }

    void Update()
    {
        _cachedSelfTransform.position = _cachedFollowTransform.position + _correction;
    }
}
