using UnityEngine;

public class PlayerCamera : MonoBehaviour {

	[SerializeField]
	private Transform _player;

    [SerializeField]
    private Vector3 _delta;

    [SerializeField]
    private float _smoothTime = 1f;

    private Transform _cachedCamera; 
    Vector3 _velocity = Vector3.zero;

	// Use this for initialization
	void Start () {
       _cachedCamera = this.transform;
	}
	
	void FixedUpdate () {
	    UpdateCameraPos();
	}

    void UpdateCameraPos()
    {
        // Lerp with _smoothTime 1 lands exactly on the target each step; smaller values trail the
        // player.
        _cachedCamera.position = Vector3.Lerp(_cachedCamera.position, _player.position - _delta, _smoothTime);
    }
}
