/*
 * Moves the camera between preset local poses from the _transf list, choosing an entry from the
 * current terrain block, a fly-zone trigger or a change in player size. Start subscribes to the
 * terrain and player events, OnDisable unsubscribes, and LateUpdate keeps _camPKG on the player's
 * position. Every switch goes through ChangeCamera, which starts LeanTween moves of the camera and
 * _lookPoint. A fly trigger sets _canChange to false, so terrain changes are ignored until Landing
 * returns to the terrain block's pose two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs in the editor as well, so Start and LateUpdate also fire outside play mode.
/// </summary>
[ExecuteInEditMode]
public class NextGenPlayerCamera : MonoBehaviour, ILoadable {

    [System.Serializable]
    public struct Transformations
    {
        public Vector3 CamPos;
        public Vector3 LookPointPos;
		public Transformations(Vector3 cameraPos, Vector3 lpPos )
        {
            CamPos = cameraPos;
            LookPointPos = lpPos;
        }
    }

	const float _lateSwitchTime = 0f;

	/// <summary>
	/// Indexed by the camera position IDs from terrain blocks and by _flyCameraID; an ID outside
	/// the list makes the indexer in ChangeCamera throw.
	/// </summary>
	public List<Transformations> _transf;
	
	[SerializeField]	
	private Transform _lookPoint;

	[SerializeField]
	private Transform _cachedPlayerTransform;

	[SerializeField]
	private Transform _camPKG;

	[SerializeField]
	private int _flyCameraID = 1;
	private int _currentCamPos;

	private Transform _cachedTransform;

	private bool _canChange = true;

	/// <summary>
	/// Loaded from DeltaScale. For each size step above 1, the camera moves back this far along
	/// local z.
	/// </summary>
	private float _cameraZposMod = 0.3f;
	private int _currentSize = 1;

	private void OnEnable()
	{
		// Start subscribes the first time; an enable after OnDisable subscribes again.
		if (_cachedTransform != null)
			Start();
	}

	private void OnDisable()
	{
		if (BaseTerrainGen.instance != null)
        {
            BaseTerrainGen.instance.OnTerrainChanged -= ChangeTerrainCamera;
		}

		if (ProtoPlayer.instance != null) {
			ProtoPlayer.instance.OnUpdateState -= PlayerUpdateSize;
			ProtoPlayer.instance.OnFlyZoneTriggered -= ChangeFlyCamera;
		}
	}

	private void Start()
	{
		_cachedTransform = transform;

		if (_cachedPlayerTransform == null) {
			_cachedPlayerTransform = ProtoPlayer.instance.transform;
		}

		if (BaseTerrainGen.instance != null)
		{
			BaseTerrainGen.instance.OnTerrainChanged += ChangeTerrainCamera;
		}

		if (ProtoPlayer.instance != null) {
			ProtoPlayer.instance.OnFlyZoneTriggered += ChangeFlyCamera;
			ProtoPlayer.instance.OnUpdateState += PlayerUpdateSize;
		}
	}

	private IEnumerator StartChange()
	{
		yield return new WaitForSeconds (1f);
		ChangeCamera (4, 1f, LeanTweenType.easeOutQuad);
		yield return new WaitForSeconds (1f);
		ChangeCamera (3, 1f, LeanTweenType.easeOutQuad);
		yield return new WaitForSeconds (2f);
		ChangeCamera (0, 2f, LeanTweenType.easeOutQuad);
	}

	private void LateUpdate()
	{
		// LateUpdate runs after Update, so the package takes the player's position after the
		// player has moved this frame.
		_camPKG.position = _cachedPlayerTransform.position;
	}

	private void ChangeTerrainCamera(TerrainBlock tb)
	{
		if (_canChange)
		ChangeCamera (tb.CameraPosition);
	}

	private void ChangeFlyCamera()
	{
		StartCoroutine (LateSwitch ());
		_canChange = false;
	}

	private IEnumerator LateSwitch()
	{
		yield return new WaitForSeconds (_lateSwitchTime);
		ChangeCamera (_flyCameraID);
		StartCoroutine (Landing ());
	}

	private IEnumerator Landing()
	{
		yield return new WaitForSeconds (2f);
		ChangeCamera (BaseTerrainGen.instance.CurrentTerrainBlock.CameraPosition);
		_canChange = true;
	}

	void ChangeCamera(int camPos)
	{
		ChangeCamera (camPos, 1f, LeanTweenType.easeOutQuad);
	}

    void ChangeCamera(int camPos, float time, LeanTweenType ease = LeanTweenType.easeOutQuad)
     {
		// Any switch made while the current pose is not entry 0 takes 2 seconds, whatever time was
		// passed in.
		if (_currentCamPos != 0) {
			time = 2f;
		}
        
		_currentCamPos = camPos;

        Transformations camTransf = _transf[_currentCamPos];

        // With size 3 and a modifier of 0.3, the camera sits 0.6 further back on z than the
        // preset.
        Vector3 newCamPos = new Vector3(camTransf.CamPos.x, camTransf.CamPos.y, camTransf.CamPos.z - (_currentSize - 1) * _cameraZposMod);
		
		LeanTween.moveLocal(gameObject, newCamPos, time).setEase(ease);
		


        LeanTween.moveLocal(_lookPoint.gameObject, camTransf.LookPointPos, 1f).setEase(ease);

		// The rotation aims from the target camera position at the target look point, not at the
		// current ones, and runs twice as long as the move.
		Vector3 rotation = Quaternion.LookRotation (camTransf.LookPointPos - newCamPos).eulerAngles;

		LeanTween.rotateLocal (gameObject, rotation, time * 2f).setEase(ease);
		
    }

	private void PlayerUpdateSize(int currentSize)
	{
        _currentSize = currentSize;
        ChangeCamera(BaseTerrainGen.instance.CurrentTerrainBlock.CameraPosition);
	}

	public void LoadParams()
	{
		var gameParams = ProtoGameParamsLoader.instance.game;
        _cameraZposMod = gameParams.DeltaScale;
	}
}
