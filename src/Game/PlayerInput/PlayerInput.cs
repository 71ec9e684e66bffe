/*
 * Polls the keyboard and mouse each frame and pushes each control's state into four streams:
 * pressed, released, held, and every update. Single keys come from Keys and two-way axes from
 * Axes, where any positive key gives +1 and any negative key gives -1, so holding W and S together
 * gives 0. GetInput reads the same tables on demand. DisableInput silences both the streams and
 * GetInput, and EnableInput also skips the rest of the frame in which it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.PlayerInput
{
    /// <summary>
    /// Reads the keyboard and mouse: W/S (or the arrows) thrust, A/D (or the arrows) turn, Q/E the
    /// lateral thrusters, Space cruise, the mouse buttons fire, F interacts, H the horn, L the
    /// lights, R the scout, Tab the advice box, Escape pauses and F8 gives feedback.
    /// </summary>
    public class PlayerInput : IPlayerInput
    {
        /// <summary>
        /// Every ControlOption not in Axes must appear here, since ReadControls and GetInput index
        /// this table for each such member.
        /// </summary>
        private static readonly Dictionary<ControlOption, KeyCode[]> Keys = new Dictionary<ControlOption, KeyCode[]>
        {
            { ControlOption.LateralThrustLeft, new[] { KeyCode.Q } },
            { ControlOption.LateralThrustRight, new[] { KeyCode.E } },
            { ControlOption.Cruise, new[] { KeyCode.Space } },
            { ControlOption.Fire1, new[] { KeyCode.Mouse0 } },
            { ControlOption.Fire2, new[] { KeyCode.Mouse1 } },
            { ControlOption.Interact, new[] { KeyCode.F } },
            { ControlOption.Horn, new[] { KeyCode.H } },
            { ControlOption.LightToggle, new[] { KeyCode.L } },
            { ControlOption.Scout, new[] { KeyCode.R } },
            { ControlOption.ToggleTipBox, new[] { KeyCode.Tab } },
            { ControlOption.Pause, new[] { KeyCode.Escape } },
            { ControlOption.GiveFeedback, new[] { KeyCode.F8 } }
        };

        /// <summary>
        /// Any key in either array counts; for example, W plus DownArrow gives 1 - 1 = 0.
        /// </summary>
        private static readonly Dictionary<ControlOption, (KeyCode[] positive, KeyCode[] negative)> Axes =
            new Dictionary<ControlOption, (KeyCode[], KeyCode[])>
            {
                { ControlOption.Vertical, (new[] { KeyCode.W, KeyCode.UpArrow }, new[] { KeyCode.S, KeyCode.DownArrow }) },
                { ControlOption.Horizontal, (new[] { KeyCode.D, KeyCode.RightArrow }, new[] { KeyCode.A, KeyCode.LeftArrow }) }
            };

        private readonly Subject<ControlVelocity> _keyDown = new Subject<ControlVelocity>();
        private readonly Subject<ControlVelocity> _keyUp = new Subject<ControlVelocity>();
        private readonly Subject<ControlVelocity> _keyHeld = new Subject<ControlVelocity>();
        private readonly Subject<ControlVelocity> _update = new Subject<ControlVelocity>();
        private bool _enabled = true;
        /// <summary>
        /// -1 matches no frame, so reading is not skipped before EnableInput is first called.
        /// </summary>
        private int _enabledInFrame = -1;

        public PlayerInput()
        {
            // Polling starts at construction, and each frame runs ReadControls.
            Observable.EveryUpdate().Subscribe(_ => ReadControls());
        }

        public UniRx.IObservable<ControlVelocity> WhenKeyDown => _keyDown;
        public UniRx.IObservable<ControlVelocity> WhenKeyUp => _keyUp;
        public UniRx.IObservable<ControlVelocity> WhenKeyHeld => _keyHeld;
        public UniRx.IObservable<ControlVelocity> WhenUpdate => _update;

        public ControlVelocity GetInput(ControlOption option)
        {
            if (!_enabled)
                return new ControlVelocity(option, 0f);
            // Positive minus negative: D alone gives 1, A alone gives -1, and both together give
            // 0.
            if (Axes.TryGetValue(option, out var axis))
                return new ControlVelocity(option, (axis.positive.Any(Input.GetKey) ? 1f : 0f) - (axis.negative.Any(Input.GetKey) ? 1f : 0f));
            return new ControlVelocity(option, Keys[option].Any(Input.GetKey) ? 1f : 0f);
        }

        public void DisableInput()
        {
            _enabled = false;
        }

        public void EnableInput()
        {
            _enabled = true;
            // The key that closed what disabled the input (Escape on the feedback form) is not
            // read again in the same frame.
            _enabledInFrame = Time.frameCount;
        }

        private void ReadControls()
        {
            if (!_enabled || Time.frameCount == _enabledInFrame)
                return;
            foreach (ControlOption option in Enum.GetValues(typeof(ControlOption)))
            {
                // For an axis, the down, up and held events fire on any key of either direction
                // and carry the axis value from GetInput; for example, releasing D while A is held
                // sends an up event with velocity -1.
                var keys = Axes.TryGetValue(option, out var axis) ? axis.positive.Concat(axis.negative).ToArray() : Keys[option];
                var input = GetInput(option);
                if (keys.Any(Input.GetKeyDown))
                    _keyDown.OnNext(input);
                if (keys.Any(Input.GetKeyUp))
                    _keyUp.OnNext(input);
                if (keys.Any(Input.GetKey))
                    _keyHeld.OnNext(input);
                // Sent for every control each frame, even at rest with velocity 0.
                _update.OnNext(input);
            }
        }
    }
}
