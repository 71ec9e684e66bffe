using System;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Audio.Services
{
    /// <summary>
    /// The sound effects the game's code plays by name.
    /// </summary>
    [Serializable]
    public class SFXList
    {
        public AudioClip AreaListClick;
        public AudioClip HeadlightsOn;
        public AudioClip HeadlightsOff;
        public AudioClip Unequip;
    }
}
