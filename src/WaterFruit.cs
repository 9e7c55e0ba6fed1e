/*
 * Environment object that plays its idle animation whenever it is enabled, and its down animation
 * when Execute is called; the player's velocity passed to Execute is ignored. Start adds a
 * kinematic Rigidbody when none is present.
 */
using UnityEngine;

public class WaterFruit : ProtoEnveromentBase
{
    private const string _animatorIdleState = "Idle";
    private const string _animatorDownState = "Down";

    protected override void OnEnable()
    {
        base.OnEnable();
        _ModelAnimator.SetTrigger(_animatorIdleState);
    }

    protected override void OnDisable()
    {
    }

    protected override void Start()
    {
        if (!GetComponent<Rigidbody>())
        {
            Rigidbody rbody = gameObject.AddComponent<Rigidbody>();
            rbody.isKinematic = true;
        }
    }

    public override void Execute(Vector3 playerVelocity)
    {
        _ModelAnimator.SetTrigger(_animatorDownState);
    }
}
