/*
 * Keeps an orthographic camera following a target within a circle around the current region, and
 * widens the view when the player is fast, in combat or at full steam. FixedUpdate eases the
 * position toward the clamped target and adds the shake offset that the ShakeCamera coroutine
 * rewrites each frame. LateUpdate picks a zoom state, eases the zoom toward it, scales the skybox
 * and particles to match, and copies the size to both cameras. Start has to run first, because it
 * sets the starting zoom and records the base skybox scale.
 */
using System;
using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Enums;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Interfaces;
using Skyless.Assets.Code.Skyless.Game.Services;
using UniRx;
using UnityEngine;
using Zenject;
using Observable = UniRx.Observable;

public class PlayerCamera : MonoBehaviour
{

    /// <summary>
    /// Chosen again on each unpaused LateUpdate; full steam takes priority over speed or combat.
    /// </summary>
    private enum ZoomState { Normal, FastOrCombat, FullSteam }

    public Transform Skybox;
    public Transform Particles;
    public Transform target;
    private Camera _camera;
    public Camera CameraTwo;

    private float _zoomMin;
    //max zoom defined in config
    private float _zoom;
    private ZoomState _targetZoomState;
    public float ZoomSpeed = 1;
    public float LerpSpeed = 3;

    private Transform _trans; //Cached transform
    public Animator _animator;

    private Vector3 _cameraShakeOffset;
    private Vector3 _baseSkyboxScale = Vector3.one;
    private List<System.Collections.IEnumerator> _zoomoutCoroutines = new List<System.Collections.IEnumerator>();
    private List<System.Collections.IEnumerator> _zoominCoroutines = new List<System.Collections.IEnumerator>();

    [Inject] private ILocomotiveService _playerController;
    [Inject] private ICharacterUpdateHandler _characterUpdateHandler;
    [Inject] private IConfiguration _configuration;
    [Inject] private ICharacterService _characterService;
    [Inject] private IWorldDataRepository _worldDataRepository;
    [Inject] private IGameState _gameState;

    private void Awake() { 
        _trans = GetComponent<Transform>();
    }

    // Use this for initialization
    private void Start()
    {
        _camera = GetComponent<Camera>();
        _zoom = _configuration.MinZoom;
        _camera.orthographicSize = _zoom;
        CameraTwo.orthographicSize = _zoom;
        _baseSkyboxScale = Skybox.localScale;
    }

    /// <summary>
    /// Returns pos unchanged unless it lies farther than region radius plus CameraClampDistance
    /// from the region centre; then it is pulled back onto that circle along the same direction.
    /// Example: radius 50, clamp distance 10, target 80 units out gives a point 60 units out.
    /// </summary>
    private Vector3 clampPosition(Vector2 pos) {
        Vector3 retVal = pos;
        Region r = _characterService.CurrentCharacter.GeneratedWorld.GetCurrentRegion();
        RegionData rd = _worldDataRepository.GetRegion(r);
        Vector2 delta = pos - rd.Position;
        float cameraClampRadius = rd.Radius + _configuration.CameraClampDistance;

        if (delta.sqrMagnitude > cameraClampRadius * cameraClampRadius) {
            delta = Vector2.ClampMagnitude(delta, cameraClampRadius);
            retVal = rd.Position + delta;
        }

        // A fixed depth of -10 is applied whether or not the position was clamped.
        retVal.z = -10;
        return retVal;
    }

    private void FixedUpdate()
    {
        Vector3 targetpos = clampPosition(target.position);
        targetpos.z = -10;

        // This is the fraction of the remaining distance covered each physics step, clamped to at
        // most 1 so that a large LerpSpeed cannot overshoot. Example: a fixed step of 0.02 with
        // LerpSpeed 3 moves 6% of the way.
        float time = Time.fixedDeltaTime * LerpSpeed;
        time = Mathf.Clamp(time, 0, 1);
        targetpos = Vector3.Lerp(gameObject.transform.position, targetpos, time);

        // The shake is added after easing, so it shows at full strength, and the next step eases
        // from that shaken position.
        targetpos += _cameraShakeOffset;

        _trans.position = targetpos;
        _trans.rotation = Quaternion.identity;//Keep camera pointing straight on
    }

    private void LateUpdate()
    {
        if (!_gameState.GamePaused.Value) {
            if (_gameState.IsFullSteamModeEngaged)
            {
                _targetZoomState = ZoomState.FullSteam;
            }
            else if (_playerController.PlayerMomentum == PlayerMomentum.Fast || _playerController.PlayerActor.InCombat) {
                _targetZoomState = ZoomState.FastOrCombat;
            }
            else {
                _targetZoomState = ZoomState.Normal;
            }

            // Example: MinZoom 5 with PunchoutIncrease 0.5 gives a target of 7.5 in combat.
            float targetzoom = _configuration.MinZoom;

            if (_targetZoomState == ZoomState.FastOrCombat)
            {
                targetzoom += _configuration.MinZoom * _configuration.PunchoutIncrease;
            }
            else if (_targetZoomState == ZoomState.FullSteam) {
                targetzoom += _configuration.MinZoom * _configuration.FullSteamPunchoutIncrease;
            }

            _zoom = Mathf.Lerp(_zoom, targetzoom, ZoomSpeed * Time.deltaTime);

            // The ratio to the base zoom keeps the skybox and particles growing in step with the
            // view; zoom 7.5 over 5 scales them by 1.5.
            float scale = _zoom / _configuration.MinZoom;

            Skybox.localScale = _baseSkyboxScale * scale;
            Particles.localScale = _baseSkyboxScale * scale;
        }

        if (_animator != null) {
            _animator.SetInteger("TerrorState", _characterUpdateHandler.GetTerrorState());
        }

        // This runs even while paused, so both cameras keep the last eased zoom.
        _camera.orthographicSize = _zoom;
        CameraTwo.orthographicSize = _zoom;
        _trans.rotation = Quaternion.identity;//Keep camera pointing straight on
    }

    public void ShakeCamera(float strength, float duration)
    {
        Observable
            .FromCoroutine(() => ProcessCameraShake(strength, duration))
            .Subscribe();
    }

    /// <summary>
    /// Each resumption comes one frame later but counts fixedDeltaTime toward the duration.
    /// Overlapping shakes share the one offset, and the first to finish sets it to zero.
    /// </summary>
    private System.Collections.IEnumerator ProcessCameraShake(float strength, float duration) {
        float curTime = 0;
        while (curTime < duration)
        {
            curTime += Time.fixedDeltaTime;
            _cameraShakeOffset = new Vector3(UnityEngine.Random.Range(-strength, strength), UnityEngine.Random.Range(-strength, strength));
            yield return null;
        }

        _cameraShakeOffset = Vector3.zero;
    }

    /// <summary>
    /// Sets the state of the shader animation.
    /// Set to 0 by default
    /// At terror level, you see pitch black
    /// Set to 1 at terror level
    /// </summary>
    /// <param name="terrorState"></param>
    public void SetTerrorState(int terrorState) {
        // LateUpdate overwrites this every frame with the handler's terror state whenever an
        // animator is assigned.
        _animator.SetInteger("TerrorState", terrorState);
    }
}
