/*
 * Steers a Rigidbody runner with forces. Each physics step while controllable, keyboard input and
 * the scheme chosen in GlobalValues push the body sideways or make it jump. CheckVelocity then
 * damps forward speed to the current cap and sets the constant force. A coroutine raises the cap
 * at intervals up to a maximum, and ProtoPlayer events stop or restore control.
 */
using UnityEngine;
using System.Collections;

public class ProtoPlayerController : MonoBehaviour, ILoadable {
	
	[SerializeField]
	private float _playermaxVelocity;
	[SerializeField]
	private float _playerAddForce = 1f;
	[SerializeField]
	private float _jumpForce;
	[SerializeField]
	private float _deltaVelocity;

    [SerializeField]
    private float _updateVelocityWaitTime = 2f;
	
	[SerializeField]
	private ConstantForce _playerConstantForce;

    [SerializeField]
    private float _playerAccelAddForce = 1f;


	private float _maxVelocity;
	private Rigidbody _cachedRigidbody;
	private ProtoPlayer _playerscr;
    /// <summary>
    /// Screen.width is read once, at Start (the engine allows no Screen call from a field
    /// initializer), so a later resolution or orientation change is not picked up.
    /// </summary>
    private float _halfScreen;
    private bool IsControllable = true;
    /// <summary>
    /// Set by Jump and SideMoving during a step. CheckVelocity reads it to decide whether to damp
    /// sideways speed.
    /// </summary>
    private bool _isControlsUsed;
    private bool _tapBegan;
    private float _controlClamp = 0.1f;

    /// <summary>
    /// Bounds for the size of sideways speed while steering. SideMoving keeps that speed between
    /// min and max in the steered direction.
    /// </summary>
    private float _maxSideAcceleration = 7f;
    private float _minSideAcceleration;

	// Use this for initialization
	private void Start () {
		_halfScreen = Screen.width/2f;
		_playerscr = ProtoPlayer.instance;
		LoadParams ();
		_cachedRigidbody = _playerscr.GetComponent<Rigidbody>();

        StartCoroutine(UpdateMaxVelocity());
	}

    private void OnEnable()
    {
        // Death and escaping death stop control, and resuming the game restores it.
        ProtoPlayer.instance.OnDead += Stop;
        ProtoPlayer.instance.OnEscapeDeath += DisableControl;
        ProtoPlayer.instance.OnResumeGame += EnableControl;
    }

    private void OnDisable()
    {
        ProtoPlayer.instance.OnDead -= Stop;
        ProtoPlayer.instance.OnEscapeDeath -= DisableControl;
        ProtoPlayer.instance.OnResumeGame -= EnableControl;
    }

	private void FixedUpdate()
	{
        if (IsControllable)
        {
            _isControlsUsed = false;

            // The keys, and the scheme the player chose in the options.
            KeyboardControl();
            if (GlobalValues.GameControls == (int)OptionsControlScheme.ControlScheme.tilt)
                AccelControl();
            if (GlobalValues.GameControls == (int)OptionsControlScheme.ControlScheme.tap)
                TouchControlOne();
            if (GlobalValues.GameControls == (int)OptionsControlScheme.ControlScheme.joystick)
                SwipeControls();

            CheckVelocity();
        }
        // A tap counts for the first physics step after it only.
        _tapBegan = false;
	}

    private void Update()
    {
        // A tap lasts one frame, which may bring no physics step; AccelControl reads it at the next one.
        // While time stands still (a popup is open) no step comes, and the tap is dropped.
        _tapBegan = Time.timeScale > 0f && (_tapBegan || Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began);
    }

    private void KeyboardControl()
    {
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                SideMoving(Vector3.left);
            }

            if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                SideMoving(Vector3.right);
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
            // Tilting passes Vector3.left with a negated reading, so the sign of the tilt sets the
            // direction.
            SideMoving(Vector3.left, -Input.acceleration.x * _playerAccelAddForce);
        }

            if (_tapBegan)
            {
                Jump();
            }
    }

    private void TouchControlOne()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).position.x > _halfScreen)
            {
                SideMoving(Vector3.right);
            }
            else
            {
                SideMoving(Vector3.left);
            }
        }

        if (Input.touchCount == 2)
        {
            Jump();
        }
    }

    private void SwipeControls()
    {
        if (Input.touchCount == 1)
        {
            // An upward move of more than 10 pixels in one frame jumps; any other single touch
            // steers.
            if (Input.GetTouch(0).deltaPosition.y > 10)
            {
                Jump();
            }
            else if (Input.GetTouch(0).position.x > _halfScreen)
            {
                SideMoving(Vector3.right);
            }
            else
            {
                SideMoving(Vector3.left);
            }
        }
    }

	private void CheckVelocity()
	{
		// Above the cap, forward speed is smoothed towards it with a fresh rate each step. If
		// there was no input this step, x is also damped towards 0.
		if (_cachedRigidbody.velocity.magnitude > _playermaxVelocity) 
        {
            float vel = 0.5f;
            float damp = Mathf.SmoothDamp(_cachedRigidbody.velocity.z, _playermaxVelocity, ref vel, Time.deltaTime);
            if (_isControlsUsed)
            {

				_cachedRigidbody.velocity = new Vector3(_cachedRigidbody.velocity.x, _cachedRigidbody.velocity.y, damp);
                
            }
            else
            {
                float velX1 = 0f;
                _cachedRigidbody.velocity = new Vector3(Mathf.SmoothDamp(_cachedRigidbody.velocity.x, 0f, ref velX1, Time.deltaTime*4), _cachedRigidbody.velocity.y, damp);
            }
		}
		
		// From a speed of 7 upward, the downward force grows with forward speed: a z velocity of
		// 10 gives -20 on y. Below 7 it is a plain -9.81, and the forward push stays 20 either
		// way.
		if (_cachedRigidbody.velocity.magnitude >= 7)
		{
			float gAm = _cachedRigidbody.velocity.z;
			
			_playerConstantForce.force = new Vector3(_playerConstantForce.force.x, -gAm * 2, 20f);
			
			Debug.Log ("gravity amplification " + gAm + " force is " + _playerConstantForce.force);
		}
		else
		{
			_playerConstantForce.force = new Vector3(0f, -9.81f, 20f);
		}
	}

    private IEnumerator UpdateMaxVelocity()
    {
        while (true)
        {
            yield return new WaitForSeconds(_updateVelocityWaitTime);
            
                // Each wait raises the cap by _deltaVelocity until it reaches _maxVelocity; the
                // cap is then clamped and the loop ends.
                _playermaxVelocity += _deltaVelocity;
                if (_playermaxVelocity >= _maxVelocity)
                {
                    _playermaxVelocity = _maxVelocity;
                    yield break;
                }
        }
    }

	public void Stop()
	{
		IsControllable = false;
	}

	private void Jump()
	{
        // Only a grounded jump clears vertical speed and halves forward speed before the impulse.
        // The input flag is set either way.
        if (_playerscr.IsGrounded)
        {
        _cachedRigidbody.velocity = new Vector3(_cachedRigidbody.velocity.x, 0f, _cachedRigidbody.velocity.z/2);
        _cachedRigidbody.AddForce(Vector3.up * _jumpForce, ForceMode.Impulse);
        }
        _isControlsUsed = true;
	}

    private void SideMoving(Vector3 side, float accelerationModification)
    {
		_cachedRigidbody.AddForce (side * _playerAddForce * accelerationModification, ForceMode.Force);

        // The sign of side.x times the modifier picks the direction. In AccelControl, a tilt of
        // 0.5 with force 2 gives -1 times -1 = 1, so the right-hand clamp and torque apply.
        if (side.x*accelerationModification > 0)
        {
            // Side speed is clamped between min and max, so 0.5 with bounds 2 and 7 becomes 2, and
            // forward speed is kept between 7 and the cap.
            _cachedRigidbody.velocity = new Vector3(Mathf.Clamp(_cachedRigidbody.velocity.x, _minSideAcceleration, _maxSideAcceleration), _cachedRigidbody.velocity.y, Mathf.Clamp(_cachedRigidbody.velocity.z, 7f, _playermaxVelocity));
            _cachedRigidbody.AddTorque(_maxSideAcceleration, 0, 0, ForceMode.Force);
        }
        else
        {
            _cachedRigidbody.velocity = new Vector3(Mathf.Clamp(_cachedRigidbody.velocity.x, -_maxSideAcceleration, -_minSideAcceleration), _cachedRigidbody.velocity.y, Mathf.Clamp(_cachedRigidbody.velocity.z, 7f, _playermaxVelocity));
            _cachedRigidbody.AddTorque(-_maxSideAcceleration, 0, 0, ForceMode.Force);
        }
        _isControlsUsed = true;
    }

    private void SideMoving(Vector3 side)
    {
        SideMoving(side, 1f);
    }

    /// <summary>
    /// Matches the OnEscapeDeath signature; its arguments are ignored.
    /// </summary>
    private void DisableControl(float f, int i)
    {
        Stop();
    }

    private void EnableControl()
    {
        IsControllable = true;
    }

	public void LoadParams()
	{
		var gameParams = ProtoGameParamsLoader.instance.game;

		// _playermaxVelocity is the starting cap, and the ramp raises it to MaxVelocity.
		_playermaxVelocity = gameParams.PlayermaxVelocity;
        _playerAddForce = gameParams.PlayerAddForce;
        _jumpForce = gameParams.JumpForce;
        _deltaVelocity = gameParams.DeltaVelocity;
        _updateVelocityWaitTime = gameParams.UpdateVelocityWaitTime;
        _playerAccelAddForce = gameParams.PlayerAccelAddForce;
        _maxVelocity = gameParams.MaxVelocity;
        _controlClamp = gameParams.ClampVelocity;
        _maxSideAcceleration = gameParams.MaxSideAcceleration;
        _minSideAcceleration = gameParams.MinSideAcceleration;
	}
}
