/*
 * Base for menu controllers. On Awake it caches the main camera and moves it to the start entry of
 * _cameraPositions. Subclasses can then reposition the camera by index or by vector.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AbstractMenuController : MonoBehaviour {
	[SerializeField]
	protected List<MenuCameraStartPos> _cameraPositions;
	[SerializeField]
	protected int _startCameraPositionId;
	protected Transform _mainCameraTransform;

	private void Awake() {
		_mainCameraTransform = Camera.main.transform;
		SetStartCameraPos();
	}

	protected void SetCameraPos(Vector3 pos) {
		_mainCameraTransform.position = pos;
	}

	protected void SetCameraPos(int cameraPosId) {
		SetCameraPos(_cameraPositions[cameraPosId].SceneCameraPos);
	}
	
	protected virtual void SetStartCameraPos() {
		// _startCameraPositionId must be a valid index into _cameraPositions, or Awake throws.
		SetCameraPos(_cameraPositions[_startCameraPositionId].SceneCameraPos);
	}
}
