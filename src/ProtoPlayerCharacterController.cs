/*
 * Moves the runner through a CharacterController. Each physics step rebuilds the move vector from
 * the real velocity, lets the selected control scheme steer or jump, then adds gravity and calls
 * Move. A coroutine raises forward speed at intervals up to a maximum, and a stall check pushes
 * the runner away from walls or teleports it back onto the terrain. ProtoPlayer events and tween
 * callbacks switch the static IsControllerEnabled flag and the instance flags that gate input, the
 * stall check and movement.
 */
using UnityEngine;
using System.Collections;

public class ProtoPlayerCharacterController : MonoBehaviour, ILoadable {
	
	[SerializeField]
	private float _jumpForce;
	[SerializeField]
	private float _deltaVelocity;

	[SerializeField]
	private float _gravitation = 9.8f;

	[SerializeField]
	private float _rotationDamping = 1f;

    [SerializeField]
    private float _updateVelocityWaitTime = 2f;
	
	[SerializeField]
	private CharacterController _player;

	[SerializeField]
	private Transform _galraliaMesh;

    /// <summary>
    /// Read once at Start (the engine allows no Screen call from a field initializer); a later
    /// change of screen width is not seen.
    /// </summary>
    private float _halfScreen;
    /// <summary>
    /// IsControllable gates only the scheme input, IsUseAntiStuck gates the stall check and
    /// IsUpdateMove gates the call to Move. All three are instance flags, unlike
    /// IsControllerEnabled.
    /// </summary>
    private bool IsControllable = true;
	private bool IsUseAntiStuck = true;
	private bool IsUpdateMove = true;
	[SerializeField]
	private float _playerSpeed;
	[SerializeField]
	private float _playerSideSpeed = 1f;
	[SerializeField]
	private float _playerAccelAddForce = 1f;
	private Vector3 _moveDir = Vector3.zero;
	private System.Action completeTween;
	private float _maxSpeed;

	// Use this for initialization
	private void Start () {
		_halfScreen = Screen.width/2f;
		ControlsUpdate ();
		SetControllerState (true);
		EnableControls ();
		StartGame ();
		_cachedPlayerTransform = _player.transform;
		// LoadParams runs before the ramp starts, so UpdateMaxVelocity climbs from the loaded
		// PlayermaxVelocity towards MaxVelocity.
		LoadParams ();

        StartCoroutine(UpdateMaxVelocity());
	}

	private IEnumerator StartGameControllerWait()
	{
		DisableControls ();
		yield return new WaitForSeconds (5.5f);
		EnableControls ();
	}

	/// <summary>
	/// Static, so a single StartGame or SetControllerState call switches every instance of this
	/// controller on or off.
	/// </summary>
	private static bool IsControllerEnabled = false;
	private Transform _cachedPlayerTransform;
	private bool UseHighJump;
	private ControlSchemeDelegate _gameControl;
	private bool _tapBegan;

	public static void StartGame()
	{
		IsControllerEnabled = true;
	}

	private delegate void ControlSchemeDelegate();

    private void OnEnable()
    {
        ProtoPlayer.instance.OnCompleteRun += DisableControls;
		ProtoPlayer.instance.OnCatapult += OnCatapultCallback;
		ProtoPlayer.instance.OnFlyZoneTriggered += OnZoneTriggeredCallback;
		ProtoPlayer.instance.OnDead += OnDeadCallback;
		ProtoPlayer.instance.OnUfoCatch += UfoCatchCallback;
		ProtoPlayer.instance.OnEscapeDeath += EscapeDeathCallback;
		ProtoPlayer.instance.OnResumeGame += ResumeCallback;
		GlobalValues.OnControlsChanged += ControlsUpdate;
    }

    private void OnDisable()
    {
		ProtoPlayer.instance.OnCompleteRun -= DisableControls;
		ProtoPlayer.instance.OnCatapult -= OnCatapultCallback;
		ProtoPlayer.instance.OnFlyZoneTriggered -= OnZoneTriggeredCallback;
		ProtoPlayer.instance.OnDead -= OnDeadCallback;
		ProtoPlayer.instance.OnUfoCatch -= UfoCatchCallback;
		ProtoPlayer.instance.OnEscapeDeath -= EscapeDeathCallback;
		ProtoPlayer.instance.OnResumeGame -= ResumeCallback;
		GlobalValues.OnControlsChanged -= ControlsUpdate;
	}

	/// <summary>
	/// Example: speed 10, delta 1, max 12 and a 2 s wait give 11 after 2 s, then 12 after 4 s,
	/// where the speed is clamped and the loop ends.
	/// </summary>
	private IEnumerator UpdateMaxVelocity()
	{
		while (true)
		{
			yield return new WaitForSeconds(_updateVelocityWaitTime);
			
			_playerSpeed += _deltaVelocity;
			if (_playerSpeed >= _maxSpeed)
			{
				_playerSpeed = _maxSpeed;
				yield break;
			}
		}
	}

	private float vel;

	private void FixedUpdate()
	{
        if (IsControllerEnabled)
        {
            // Order matters: the base vector comes first, the scheme then overrides side or
            // vertical speed, and PlayerMove applies gravity and moves last.
            InitMoveParams();
			if (IsControllable && _gameControl != null)
                _gameControl();

	        PlayerMove();
        }
		// A tap counts for the first physics step after it only.
		_tapBegan = false;
	}

	/// <summary>
	/// A value that matches none of the three schemes keeps the delegate as it was, which is null
	/// before the first match, so no scheme input is read.
	/// </summary>
	private void ControlsUpdate()
	{
		if (GlobalValues.GameControls == (int)OptionsControlScheme.ControlScheme.tilt)
			_gameControl = AccelControl;
		
		if (GlobalValues.GameControls == (int)OptionsControlScheme.ControlScheme.tap)
			_gameControl = TouchControlOne;

		if (GlobalValues.GameControls == (int)OptionsControlScheme.ControlScheme.joystick)
			_gameControl = SwipeControls;
	}

	private void Update()
	{
        if (IsControllerEnabled)
        {
	        RotateGalralia();
	        // A tap lasts one frame, which may bring no physics step; AccelControl reads it at the next one.
	        // While time stands still (a popup is open) no step comes, and the tap is dropped.
	        _tapBegan = Time.timeScale > 0f && (_tapBegan || Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began);
        }
	}

    private void InitMoveParams()
    {
		// On the ground the whole vector is zeroed, so gravity restarts from 0. In the air, y
		// keeps its value and gravity keeps adding to it.
		if (ProtoPlayer.instance.IsGrounded)
		{
            _moveDir = Vector3.zero;
		}
		// Side speed decays towards 0 from the real velocity each step, so a scheme has to steer
		// again on every step to keep moving sideways.
		_moveDir.x = Mathf.SmoothDamp(_player.velocity.x, 0f, ref vel, 0.1f);
		// Forward speed eases by the fraction Time.deltaTime per step. At 8, with a target of 10
		// and a 0.02 step, it becomes 8.04.
		_moveDir.z = Mathf.Lerp(_player.velocity.z, _playerSpeed, Time.deltaTime);
    }

	private void Jump()
	{
		if (ProtoPlayer.instance.CanJump)
		{
			PlaySound (SoundAction.PlayerJump);
            ProtoPlayer.instance.SetJumped();
			_moveDir.y = _jumpForce;
		}
	}

	/// <summary>
	/// Unlike Jump(), this overload skips the CanJump check and SetJumped.
	/// </summary>
	private void Jump(float jumpForce)
	{
		PlaySound (SoundAction.PlayerJump);
		_moveDir.y = jumpForce;
	}
	
	private void PlayerMove()
	{
		// Set by MoveToSky after a catapult launch. The jump fires once and the flag is cleared.
		if (UseHighJump) {
			Jump(40f);
			UseHighJump = false;
		}

		_moveDir.y -= Time.deltaTime * _gravitation;

		if (IsUseAntiStuck) {
			// While enabled, a new AntiStuck coroutine starts on every physics step; it does work
			// only while the runner is stalled.
			StartCoroutine(AntiStuck());
		}
		
		if (IsUpdateMove)
			_player.Move(_moveDir * Time.deltaTime);
	}

	private IEnumerator AntiStuck()
	{
		// The runner counts as stalled when the planned forward speed is under 1 or the real one
		// is under 4. Forward speed is then forced to 5 unless a wall ray below changes it.
		if (_moveDir.z < 1f || _player.velocity.z < 4f)
		{

			_moveDir.z = 5f;
			var leftRay = new Ray(_cachedPlayerTransform.position , Vector3.left);
			var rightRay = new Ray (_cachedPlayerTransform.position, Vector3.right);
			var frontRay = new Ray(_cachedPlayerTransform.position , Vector3.forward);
			
			RaycastHit hit;

			if (Physics.Raycast(leftRay, out hit, _player.radius *2))
			{
				_moveDir.x = 7f;
				_moveDir.z = 0f;
			}

			// This is tested after the left ray, so with walls on both sides the push goes left.
			if (Physics.Raycast(rightRay, out hit, _player.radius *2))
			{
				_moveDir.x = -7f;
				_moveDir.z = 0f;
			}
			
			if (Physics.Raycast(frontRay, out hit, _player.radius * 3))
			{
				// A forward ray reflected off a normal gets an x part only when the normal has
				// both x and z parts. For example, normal (0.6, 0, -0.8) gives x 0.96, so the
				// runner slides right at 7.
				Vector3 reflectVec = Vector3.Reflect(Vector3.forward, hit.normal);
				
				if (reflectVec.x != 0)
				{
					_moveDir.z = 0f;
					_moveDir.x = Mathf.Sign(reflectVec.x) *7f;
				}
			}
			
			// Control pauses for 0.5 s while the push plays out. RepositionGalralia teleports the
			// runner if it is still stalled 4 s later.
			StartCoroutine(RepositionGalralia());
			
			IsControllable = false;
			
			yield return new WaitForSeconds (0.5f);
			
			IsControllable = true;
		}
		else
		{
			yield break;
		}
	}

	private IEnumerator RepositionGalralia ()
	{
		yield return new WaitForSeconds (4f);
		if (_player.velocity.z < 0.01f) 
		{
			ChangeGalraliaPosToCurrentTerrain ();
		}
	}

	private void ChangeGalraliaPosToCurrentTerrain()
	{
		_cachedPlayerTransform.position = BaseTerrainGen.instance.CurrentTerrainBlock.GalraliaResetPos;
	}

	private void SideMoving(float side, float accelerationModification)
	{
		// Shares the SmoothDamp rate vel with InitMoveParams, which damped x earlier in the same
		// step.
		_moveDir.x = Mathf.SmoothDamp(_player.velocity.x, side*_playerSideSpeed * accelerationModification, ref vel, 0.1f);
	}
	
	private void SideMoving(float side)
	{
		SideMoving (side, 1f);
	}

	private void UfoCatchCallback(UfoRay rayObj)
	{
		SetControllerState (false);

		LeanTween.move (_player.gameObject, rayObj.MainUFO.GalraliaEndPoint.position - Vector3.up * _player.radius, 0.4f).setEase (LeanTweenType.easeOutQuad).setOnComplete( ()=>
		                                                                                                         {
		                                                                                                         	if (rayObj.MainUFO.IsGood)
		                                                                                                         		UfoGood(rayObj);
		                                                                                                         	else
		                                                                                                         		UfoBad(rayObj);
		                                                                                                         }
		                                                                                                         );
	}

	private void UfoBad(UfoRay rayObj)
	{
		rayObj.MainUFO.MoveAway();
		ProtoPlayer.instance.EscapeDeath ();
	}

	private void UfoGood(UfoRay rayObj)
	{
		rayObj.MainUFO.transform.parent = _player.transform;
		rayObj.DisableCollisions ();
		LeanTween.move (_player.gameObject, _player.transform.position + Vector3.forward*230f, 7f).setEase (LeanTweenType.linear).setOnComplete(() =>
		                                                                                    {
		                           															UfoEndMove(rayObj);
		                       															}
		                       );
	}

	private void UfoEndMove (UfoRay rayobj)
	{
		rayobj.MainUFO.transform.parent = null;
		rayobj.MainUFO.MoveAway (); 
		SetControllerState (true);
	}

	private IEnumerator WaitDisable()
	{
		yield return new WaitForSeconds(2f);
		SetControllerState(false);
	}

    private void KeyboardControls()
    {
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            SideMoving(-1f);
        }

        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            SideMoving(1f);
        }

        if (Input.GetKey(KeyCode.Space))
        {
            Jump();
        }
    }
    
    private void AccelControl()
    {
        if (Input.acceleration.x != 0)
        {
            // The two negations give a target of acceleration.x times both factors. A tilt of 0.5,
            // accel force 2 and side speed 3 aim side speed at 3, to the right.
            SideMoving(-1f, -Input.acceleration.x*_playerAccelAddForce);
        }
            
        if (_tapBegan)
        {
            Jump();
        }
    }

		private void TouchControlOne()
		{
			if (Input.touchCount == 1) {
				// One touch steers towards the half of the screen it is on, and two touches jump.
				if (Input.GetTouch (0).position.x > _halfScreen) {
					SideMoving (1f);
				} else {
					SideMoving (-1f);
				}
			}
			
			if (Input.touchCount == 2) {
				Jump ();
			}
		}

		private void SwipeControls()
		{
			if (Input.touchCount == 1) {
				// An upward move of more than 10 pixels in a frame counts as a jump; any other
				// single touch steers.
				if (Input.GetTouch (0).deltaPosition.y > 10) {
					Jump ();
				} else if (Input.GetTouch (0).position.x > _halfScreen) {
					SideMoving (1f);
				} else {
					SideMoving (-1f);
				}
			}
		}

		private void SetControllerState(bool state)
		{
			// Switching off also clears the move vector, so no old speed carries over when control
			// returns.
			if (!state) {
				_moveDir = Vector3.zero;
			}
			IsControllerEnabled = state;
		}

		private void RotateGalralia()
		{
			// Forward velocity turns the mesh about the world X axis and side velocity about Z, so
			// it rolls the way it moves.
			var toRotate = new Vector3 (_player.velocity.z, _player.velocity.y, -_player.velocity.x);

			_galraliaMesh.Rotate (toRotate * Time.deltaTime * _rotationDamping, Space.World);
		}

		private void OnCatapultCallback(ProtoCatapult cata)
		{
			DisableControls ();
			IsUpdateMove = false;

			// The start point is above the catapult seat by the player's y scale and behind it by
			// half its z scale.
			Vector3 startPos = new Vector3(cata.GalraliaPos.position.x,
			                               cata.GalraliaPos.position.y + _cachedPlayerTransform.localScale.y,
			                               cata.GalraliaPos.position.z - _cachedPlayerTransform.localScale.z / 2);
			
			completeTween = MoveToSky;
			
			cata.AnimateCatapult(0f);
			
			// After 0.1 s, MoveToSky sets UseHighJump, so the next PlayerMove launches with force
			// 40 and Move resumes.
			LeanTween.move(_player.gameObject, startPos, 0.1f).setEase(LeanTweenType.linear).setOnComplete(completeTween);
		}

	private void MoveToSky()
	{
		PlaySound (SoundAction.PlayerOnCatapult);
		UseHighJump = true;
		IsUpdateMove = true;
	}

	private void EnableControls()
	{
		IsUseAntiStuck = true;
		IsControllable = true;
        _player.detectCollisions = true;
	}
	
	private void DisableControls()
	{
		IsUseAntiStuck = false;
		IsControllable = false;
	}

	private void DisableControls(bool isSuccesed)
	{
		DisableControls ();
		StartCoroutine(WaitDisable());
		// With _maxSpeed at 0 and a non-negative delta, the ramp coroutine clamps speed to 0 on
		// its next tick and ends.
		_maxSpeed = 0f;
		_playerSpeed = 0f;
	}

	private void OnZoneTriggeredCallback()
	{
		EnableControls ();
	}

	private void EscapeDeathCallback(float waitTime, int deathCount)
	{
		SetControllerState(false);
	}

	private void ResumeCallback()
	{
		ChangeGalraliaPosToCurrentTerrain ();
		SetControllerState (true);
	}

	private void OnDeadCallback()
	{
		// Stopping all coroutines also ends the speed ramp and any pending anti-stuck pauses and
		// repositions.
		StopAllCoroutines();
		SetControllerState(false);
	}

	private void PlaySound(SoundAction act)
	{
		// If there is no sound controller in the scene, the sound is skipped.
		if (GameSoundController.instance != null) {
			GameSoundController.instance.PlaySound (act);
		}
	}

	public void LoadParams()
	{
		var gameParams = ProtoGameParamsLoader.instance.game;

		// Upgrade levels add their bonuses on top of the base side speed and jump force.
		int upRotLevel = UpgradeStoreProductsList.GetProduct(UpgradeStoreProductName.RotatingUpgrade).UpgradeLevel;
		int upJumpLevel = UpgradeStoreProductsList.GetProduct(UpgradeStoreProductName.JumpUpgrade).UpgradeLevel;

		float upRot = ProtoGameParamsLoader.instance.upgradeMods.GetUpgradeParam (UpgradeStoreProductName.RotatingUpgrade, upRotLevel);
		float upJump = ProtoGameParamsLoader.instance.upgradeMods.GetUpgradeParam (UpgradeStoreProductName.JumpUpgrade, upJumpLevel);

		// _playerSpeed starts at PlayermaxVelocity, and the ramp raises it towards MaxVelocity.
		_playerSpeed = gameParams.PlayermaxVelocity;
		_playerSideSpeed = gameParams.PlayerAddForce + upRot;
		_jumpForce = gameParams.JumpForce + upJump;
		_deltaVelocity = gameParams.DeltaVelocity;
		_updateVelocityWaitTime = gameParams.UpdateVelocityWaitTime;
		_playerAccelAddForce = gameParams.PlayerAccelAddForce;
		_maxSpeed = gameParams.MaxVelocity;
	
	}
}
