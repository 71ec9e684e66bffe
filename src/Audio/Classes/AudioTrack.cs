/*
 * Serializable record of a clip with its priority, delay and loop flag. IsNull is true when no
 * clip is set, and the copy constructor copies all four fields, so the copy shares the same clip
 * reference.
 */
using System;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Audio.Classes
{
    [Serializable]
    public class AudioTrack
    {
        public AudioClip Track;
        public int Priority;
        public float Delay;
        public bool Loops;
        public bool IsNull
        {
            get { return Track == null; }
        }

        public AudioTrack(AudioClip track, int pri, float delay, bool loops = false)
        {
            this.Track = track;
            this.Priority = pri;
            this.Delay = delay;
            this.Loops = loops;
        }

        public AudioTrack(AudioTrack cloneTrack)
        {
            this.Track = cloneTrack.Track;
            this.Priority = cloneTrack.Priority;
            this.Delay = cloneTrack.Delay;
            this.Loops = cloneTrack.Loops;
        }
    }
}
