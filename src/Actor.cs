using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Weapons;
using Skyless.Assets.Code.Skyless.Game.Services;
using UnityEngine;
using Zenject;

/// <summary>
/// A ship that flies: thrust toward a target speed (forward or backward), lateral thrusters that
/// tire and recover, turning, and drag, all through its rigidbody; and its two weapons.
/// </summary>
public class Actor : MonoBehaviour
{
    public float ForwardThrust = 200f;
    public float BackwardThrust = 100f;
    public float LateralThrust = 150f;
    public float AngularThrust = 90f;
    public float AngularSpeedModifier = 1f;
    public float MaxSpeed = 300f;
    public float Mass = 1f;
    public float LinearDrag = 0.5f;
    public float LinearDragStopMod = 2f;
    public float AngularDrag = 5f;
    public float SkidSuppression = 100f;
    public float ThrustDepletion = 0.5f;
    public float ThrustRegain = 0.25f;
    public float RightLateralMod = 1f;
    public float LeftLateralMod = 1f;

    public Armament PrimaryWeapon;
    public Armament SecondaryWeapon;
    public bool FiringPrimaryWeapon;
    public bool FiringSecondaryWeapon;

    /// <summary>The layer of what this actor's weapons hit.</summary>
    public string TargetLayer;

    [Inject] protected IGameState _gameState;

    protected Rigidbody2D ActorRb;
    protected float _targetSpeed;
    protected float _angularThruster;
    protected bool _leftLateralOn;
    protected bool _rightLateralOn;
    protected bool _thrustBlocked;
    protected bool _actorReady;
    private float _lateralCharge = 1f;

    /// <summary>The speed along the ship's heading.</summary>
    public float ForwardVel { get; private set; }

    protected virtual void Start()
    {
        ActorRb = GetComponent<Rigidbody2D>();
    }

    protected virtual void Update()
    {
        UpdateAudioAndAnimation();
    }

    /// <summary>
    /// One physics step: forward speed moves toward the target speed at the thrust of that
    /// direction, sideways drift is held down unless a lateral thruster pushes, and the ship turns
    /// at its angular thrust. Nothing moves when it cannot.
    /// </summary>
    protected void PhysicsUpdate(float deltaTime, bool canMove)
    {
        Vector2 heading = transform.up;
        Vector2 side = transform.right;
        var velocity = ActorRb.velocity;
        ForwardVel = Vector2.Dot(velocity, heading);
        var sideVel = Vector2.Dot(velocity, side);

        UpdateLateralCharge(deltaTime);
        if (canMove)
        {
            var maxSpeed = CalculateMaxSpeedMod(heading, transform.position);
            var target = Mathf.Clamp(_targetSpeed, -maxSpeed, maxSpeed);
            var thrust = target >= ForwardVel ? ForwardThrust : BackwardThrust;
            ForwardVel = Mathf.MoveTowards(ForwardVel, target, thrust / Mass * deltaTime);
            var lateral = (_rightLateralOn ? RightLateralMod : 0f) - (_leftLateralOn ? LeftLateralMod : 0f);
            sideVel = lateral != 0f
                ? sideVel + lateral * LateralThrust / Mass * deltaTime
                : Mathf.MoveTowards(sideVel, 0f, SkidSuppression * deltaTime);
            ActorRb.angularVelocity = -_angularThruster * AngularThrust * CalculateAngularSpeedModifier();
        }
        else
        {
            ActorRb.angularVelocity = Mathf.MoveTowards(ActorRb.angularVelocity, 0f, AngularDrag * AngularThrust * deltaTime);
        }

        var drag = _targetSpeed == 0f ? LinearDrag * LinearDragStopMod : LinearDrag;
        ForwardVel = Mathf.MoveTowards(ForwardVel, 0f, drag * deltaTime);
        ActorRb.velocity = heading * ForwardVel + side * sideVel;
    }

    /// <summary>The lateral thrusters tire while firing and are blocked when spent, until they recover.</summary>
    private void UpdateLateralCharge(float deltaTime)
    {
        if (_leftLateralOn || _rightLateralOn)
            _lateralCharge -= ThrustDepletion * deltaTime;
        else
            _lateralCharge = Mathf.Min(1f, _lateralCharge + ThrustRegain * deltaTime);

        if (_lateralCharge <= 0f)
        {
            _thrustBlocked = true;
            _leftLateralOn = _rightLateralOn = false;
        }
        else if (_lateralCharge >= 1f)
        {
            _thrustBlocked = false;
        }
    }

    protected virtual float CalculateAngularSpeedModifier()
    {
        return AngularSpeedModifier;
    }

    /// <summary>The top speed for a heading at a position.</summary>
    protected virtual float CalculateMaxSpeedMod(Vector3 direction, Vector3 position)
    {
        return MaxSpeed;
    }

    public virtual void FireWeapon(bool primary)
    {
        (primary ? PrimaryWeapon : SecondaryWeapon).Fire();
    }

    /// <summary>Hit by a weapon: the blow pushes the ship.</summary>
    public virtual void ReceivedDamage(int damage, Vector2 force, Actor firingActor = null)
    {
        ActorRb.AddForce(force, ForceMode2D.Impulse);
    }

    /// <summary>What the weapon that hit does to the actor besides its damage.</summary>
    public virtual void CheckWeaponEffects(List<WeaponQEffect> weaponEffects)
    {
    }

    protected virtual void UpdateAudioAndAnimation()
    {
    }

    public virtual void PlayLevelUpAnimation()
    {
    }

    public virtual void OverheatedFiredWeaponSfx()
    {
    }

    public virtual void CooldownSfx()
    {
    }

    public virtual void NearOverheatingSfx()
    {
    }

    public virtual void StopPlayingNearOverheatingSfx()
    {
    }
}
