/*
 * Static audio utilities: conversion between linear gain and decibels, copying settings from one
 * AudioSource to another, and routing a source to a named group of the mixer held by
 * SFXService.Instance. ConnectMixerIfNotConnected builds on AssignMixerGroup, falling back to the
 * "Ambient Effects" group.
 */
using System;
using System.Reflection;
using Skyless.Assets.Code.Skyless.Audio.Services;
using UnityEngine;
using UnityEngine.Audio;

namespace Skyless.Assets.Code.Skyless.Audio.Helpers
{
    public static class AudioHelper
    {
        public const float SMOOTHSTEP = 30f;
        public const float POWERNUMBER = 10f;
        public const float MINATTEN = -144f;

        /// <summary>
        /// Uses 30 × log10 of the gain, so 0.1 gives -30 dB and 1 gives 0 dB; zero, which Log10
        /// would turn into negative infinity, is mapped to -144 dB instead.
        /// </summary>
        public static float LinearToDecibel(float linear)
        {
            float dB;

            if (linear != 0f)
                dB = AudioHelper.SMOOTHSTEP * Mathf.Log10(linear);
            else
                dB = AudioHelper.MINATTEN;

            return dB;
        }
        /// <summary>
        /// Inverse of LinearToDecibel for nonzero gain, computed as 10 to the power dB/30: -30 dB
        /// gives 0.1, while -144 dB gives about 1.6e-5 rather than exactly zero.
        /// </summary>
        public static float DecibelToLinear(float dB)
        {
            return Mathf.Pow(AudioHelper.POWERNUMBER, dB / AudioHelper.SMOOTHSTEP);
        }

        public static void CloneAudioSource(AudioSource source, AudioSource destination)
        {
            // Copies every public field that the source's runtime type reports through reflection,
            // then sets the listed properties one by one, so those properties end up with the
            // source's values whatever the field copy did.
            Type InitialSoundType = source.GetType();
            FieldInfo[] SoundFields = InitialSoundType.GetFields();
            foreach (FieldInfo field in SoundFields)
            {
                field.SetValue(destination, field.GetValue(source));
            }

            destination.outputAudioMixerGroup = source.outputAudioMixerGroup;
            destination.bypassEffects = source.bypassEffects;
            destination.bypassListenerEffects = source.bypassListenerEffects;
            destination.bypassReverbZones = source.bypassReverbZones;
            destination.dopplerLevel = source.dopplerLevel;
            destination.panStereo = source.panStereo;
            destination.priority = source.priority;
            destination.spatialBlend = source.spatialBlend;
            destination.loop = source.loop;
            destination.volume = source.volume;
            destination.pitch = source.pitch;
            destination.spread = source.spread;
            destination.rolloffMode = source.rolloffMode;
            destination.minDistance = source.minDistance;
            destination.maxDistance = source.maxDistance;

            // Copies the custom curve for every value of AudioSourceCurveType.
            var values = Enum.GetValues(typeof(AudioSourceCurveType));
            foreach (AudioSourceCurveType type in values)
            {
                destination.SetCustomCurve(type, source.GetCustomCurve(type));
            }
        }

        public static bool AssignMixerGroup(AudioSource source, string groupName)
        {
            // Each missing piece (the service, the mixer or a matching group) logs an error and
            // returns false, leaving the source's current group unchanged.
            SFXService sfxService = SFXService.Instance;
            if (sfxService == null)
            {
                Debug.LogError("Can't find SfxService, when trying to assign mix group (" + source.gameObject + ")");
                return false;
            }

            AudioMixer mixer = sfxService.Mixer;

            if (!mixer)
            {
                Debug.LogError("Audio mixer not found, when trying to assign mix group (" + source.gameObject + ")");
                return false;
            }

            AudioMixerGroup[] mixGroups = mixer.FindMatchingGroups(groupName);
            // FindMatchingGroups can return several groups; only the first one is used.
            AudioMixerGroup group = mixGroups.Length > 0 ? mixGroups[0] : null;

            if (!group)
            {
                Debug.LogError("Mix group " + groupName + " not found (" + source.gameObject + ")");
                return false;
            }

            source.outputAudioMixerGroup = group;

            return true;
        }

        public static void ConnectMixerIfNotConnected(AudioSource source)
        {
            // Treats a source as unrouted when it has no group or when its group is the output
            // group of its own mixer; the first check short-circuits, so the second never reads a
            // null group.
            if (!source.outputAudioMixerGroup || source.outputAudioMixerGroup == source.outputAudioMixerGroup.audioMixer.outputAudioMixerGroup)
            {
                // Logs only when the fallback succeeded; on failure AssignMixerGroup has already
                // logged its own error.
                if (AssignMixerGroup(source, "Ambient Effects"))
                {
                    Debug.Log("Audio source " + source.gameObject + " mix group not assigned, using default");
                }
            }
        }
    }
}
