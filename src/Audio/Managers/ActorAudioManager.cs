/*
 * Plays an actor's sounds from two kinds of input. Discrete events (hits, death, weapons, melee,
 * ramming, horn and animation hooks) each play a clip from an optional slot, while movement values
 * stored by SetProperties are turned into looping sounds by Update every frame. Every slot is
 * null-checked, so an unassigned clip does nothing. Death is one-way: TriggerDeath sets a flag
 * that stops Update and silences most event sounds, and nothing here clears it. Aggro, lateral
 * thrusters and melee each keep a little state, so repeated calls do not retrigger their sound.
 */
using System;
using Skyless.Assets.Code.Skyless.Audio.Monobehaviors;
using Skyless.Assets.Code.Skyless.Game;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Audio.Managers
{
    public class ActorAudioManager : MonoBehaviour
    {
        public AudioLoop Forward;
        public AudioLoop Turning;
        public AudioLoop AggroLoop;
        public AudioLoop RamLoop;

        public RandomClip LateralThrusters;
        public RandomClip LateralThrustersOverheated;
        public SplitClip HornSFX;
        public RandomClip Hit;
        public RandomClip Death;
        public RandomClip Aggro;
        public RandomClip DeAggro;
        public RandomClip Melee;
        public RandomClip PrimaryWeapon;
        public RandomClip SecondaryWeapon;
        public RandomClip AnimSFX1;
        public RandomClip AnimSFX2;
        public RandomClip AnimSFX3;
        public RandomClip AnimSFX4;
        public RandomClip HeadlightsToggle;
        public RandomClip OverheatedCooldownSFX;
        public RandomClip OverheatedDamageSFX;
        public RandomClip CloseToOverheatingSFX;

        [Header("Ramming Sounds")]
        public RandomClip RamStartupSFX;
        public RandomClip RamSuccessCollisionSFX;
        public RandomClip RamTerrainCollisionSFX;
        
        /// <summary>
        /// Lateral thrust state from the previous Update, used to play the thruster sound only on
        /// the frame when thrusting starts.
        /// </summary>
        bool prevLateral = false;
        private bool RamStarted;
        /// <summary>
        /// Set by TriggerDeath and never cleared here; Update and most of the Trigger and AnimSFX
        /// methods return early once it is true.
        /// </summary>
        bool _dead = false;
        /// <summary>
        /// Seconds since the last melee sound, advanced in Update; it starts at zero, so a melee in
        /// the first 0.4 s of updates plays nothing.
        /// </summary>
        private float _timeSinceMelee = 0;

        /// <summary>
        /// The next five fields hold the last SetProperties values plus the aggro flag; they are
        /// shown read-only in the inspector and read by Update.
        /// </summary>
        [Sirenix.OdinInspector.BoxGroup("Debug properties")]
        [Sirenix.OdinInspector.DisplayAsString]
        public float Turn;

        [Sirenix.OdinInspector.BoxGroup("Debug properties")]
        [Sirenix.OdinInspector.DisplayAsString]
        public float Acceleration;

        [Sirenix.OdinInspector.BoxGroup("Debug properties")]
        [Sirenix.OdinInspector.DisplayAsString]
        public float Thrust;

        [Sirenix.OdinInspector.BoxGroup("Debug properties")]
        [Sirenix.OdinInspector.DisplayAsString]
        public bool Armed;

        [Sirenix.OdinInspector.BoxGroup("Debug properties")]
        [Sirenix.OdinInspector.DisplayAsString]
        public bool LateralThrustersFiring;

        public bool audioDebug;

        /// <summary>
        /// Only stores the values, and Update acts on them. Leaving out lateralThrust sets it to
        /// false, which re-arms the one-shot thruster sound for the next true.
        /// </summary>
        public void SetProperties(float rotation, float acelleration, float thrust, bool lateralThrust=false)
        {
            this.Turn = rotation;
            this.Acceleration = acelleration;
            this.Thrust = thrust;
            this.LateralThrustersFiring = lateralThrust;
        }

        /// <summary>
        /// Armed holds the current aggro state, so sounds play only on a change: true while unarmed
        /// plays Aggro and starts the loop, false while armed plays DeAggro and stops the loop, and
        /// repeated calls with the same value do nothing.
        /// </summary>
        public void TriggerAggro(bool isAggro)
        {
            if (isAggro && !Armed)
            {
                if(audioDebug)
                    Debug.Log("Aggro On");
    
                Armed = true;
                if (Aggro != null)
                    Aggro.PlayRandom();
                if (AggroLoop != null)
                    AggroLoop.ToggleAudio(true);
            }
            if (!isAggro && Armed)
            {
                Armed = false;
                if(audioDebug)
                    Debug.Log("Aggro Off");
                if (DeAggro != null)
                    DeAggro.PlayRandom();
                if (AggroLoop != null)
                    AggroLoop.ToggleAudio(false);
            }
        }


        public void TriggerLateralThrusters()
        {
            if(audioDebug)
                Debug.Log("Lateral Thrusters");

            if (_dead) 
                return;

            if (LateralThrusters != null)
                LateralThrusters.PlayRandom();
        }
        public void TriggerLateralThrustersOverheated()
        {
            if(audioDebug)
                Debug.Log("Lateral Thrusters Overheated");

            if (_dead) 
                return;

            if (LateralThrustersOverheated != null)
                LateralThrustersOverheated.PlayRandom();
        }
        public void TriggerHit()
        {
            if(audioDebug)
                Debug.Log("Hit");

            if (_dead) 
                return;
                
            if (Hit != null)
                Hit.PlayRandom();
        }

        /// <summary>
        /// Sets the dead flag before playing the death sound and stopping the forward, turning and
        /// aggro loops, so that Update, which returns early once dead, cannot switch them back on.
        /// </summary>
        public void TriggerDeath()
        {
            if(audioDebug)
                Debug.Log("Death");

            _dead = true;

            if (Death != null)
                Death.PlayRandom();
            if (Forward != null)
                Forward.ToggleAudio(false);
            if (Turning != null)
                Turning.ToggleAudio(false);
            if (AggroLoop != null)
                AggroLoop.ToggleAudio(false);
        }

        public void TriggerOverheatedCooldown()
        {
            if(audioDebug)
                Debug.Log("Overheated");

            if (_dead) 
                return;

            if (OverheatedCooldownSFX != null)
                OverheatedCooldownSFX.PlayRandom();
        }

        public void TriggerOverheatedDamage()
        {
            if(audioDebug)
                Debug.Log("Overheated");

            if (_dead) 
                return;

            if (OverheatedDamageSFX != null)
                OverheatedDamageSFX.PlayRandom();
        }
        
        
        /// <summary>
        /// Plays at most once per 0.4 s, and calls inside that window are dropped rather than
        /// queued; unlike the Trigger methods, this one does not check the dead flag.
        /// </summary>
        public void MeleeAttack()
        {
            if(audioDebug)
                Debug.Log("Melee attack");

            if (Melee != null && _timeSinceMelee >= 0.4f)
            {
                _timeSinceMelee = 0f;
                Melee.PlayRandom();
            }
        }

        /// <summary>
        /// The weapon, ram and horn methods from here on ignore the dead flag and play whenever
        /// their slot is set.
        /// </summary>
        public void FirePrimary()
        {
            if (audioDebug)
                Debug.Log("Fire Primary");

            if (PrimaryWeapon != null)
                PrimaryWeapon.PlayRandom();
        }

        public void FireSecondary()
        {
            if (audioDebug)
                Debug.Log("Fire Secondary");

            if (SecondaryWeapon != null)
                SecondaryWeapon.PlayRandom();
        }

        public void AnimSFXEvent1()
        {
            if (audioDebug)
                Debug.Log("Anim SFX Event 1");

            if (_dead) 
                return;
                
            if (AnimSFX1 != null)
                AnimSFX1.PlayRandom();
        }

        public void AnimSFXEvent2()
        {
            if (audioDebug)
                Debug.Log("Anim SFX Event 2");

            if (_dead) 
                return;

            if (AnimSFX2 != null)
                AnimSFX2.PlayRandom();
        }

        public void AnimSFXEvent3()
        {
            if (audioDebug)
                Debug.Log("Anim SFX Event 3");

            if (_dead) 
                return;

            if (AnimSFX3 != null)
                AnimSFX3.PlayRandom();
        }

        public void AnimSFXEvent4()
        {
            if (audioDebug)
                Debug.Log("Anim SFX Event 4");

            if (_dead) 
                return;

            if (AnimSFX4 != null)
                AnimSFX4.PlayRandom();
        }

        public void RamStartup()
        {
            if (audioDebug)
                Debug.Log("Ram Startup");

            if (RamStartupSFX != null)
                RamStartupSFX.PlayRandom();
        }

        public void RamSuccess()
        {
            if (audioDebug)
                Debug.Log("Ram Success");

            if (RamSuccessCollisionSFX != null)
                RamSuccessCollisionSFX.PlayRandom();
        }

        public void RamFailure()
        {
            if (audioDebug)
                Debug.Log("Ram Failure");

            if (RamTerrainCollisionSFX != null)
                RamTerrainCollisionSFX.PlayRandom();
        }

        /// <summary>
        /// Starts or stops the ram loop straight from the argument, keeping no state of its own.
        /// </summary>
        public void TriggerRam(bool isRamming)
        {
            if (RamLoop != null)
                RamLoop.ToggleAudio(isRamming);
        }

        /// <summary>
        /// The horn is a split clip: StartHorn plays its intro part and EndHorn plays its outro
        /// part.
        /// </summary>
        public void StartHorn()
        {
            if (audioDebug)
                Debug.Log("Start horn");

            if (HornSFX != null)
                HornSFX.PlayIntro();
        }

        public void EndHorn()
        {
            if (audioDebug)
                Debug.Log("End horn");

            if (HornSFX != null)
                HornSFX.PlayOutro();
        }

        void Update()
        {
            if (_dead)
                return;

            if (Forward != null)
            {
                // The forward loop follows the size of the acceleration with a 0.1 dead zone, so
                // -0.5 turns it on and 0.05 turns it off.
                Forward.ToggleAudio(Math.Abs(Acceleration) > 0.1f);
            }
            // Edge detection: TriggerLateralThrusters runs once when the flag goes from false to
            // true, and the flag must drop back to false before it can fire again.
            if (LateralThrustersFiring)
            {
                if (!prevLateral)
                {
                    TriggerLateralThrusters();
                    prevLateral = true;
                }
            }
            else
                prevLateral = false;

            if (Turning != null)
            {
                // The turning loop is on when either thrust or turn is above 0.1 in size; for
                // example, thrust 0.05 with turn -0.3 keeps it on.
                if (Math.Abs(Thrust) > 0.1f)
                {
                    Turning.ToggleAudio(true);
                }
                else if (Math.Abs(Turn) > 0.1f)
                {

                    Turning.ToggleAudio(true);
                }
                else
                    Turning.ToggleAudio(false);
            }
            
            // This timer stops advancing once the actor is dead, because the early return above
            // skips it.
            _timeSinceMelee += Time.deltaTime;
        }
    }
}
