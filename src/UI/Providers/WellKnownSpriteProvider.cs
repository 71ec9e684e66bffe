/*
 * Holds the sprites for four highway qualities and two goods as one asset. It exposes them all
 * through the provider interface, and the four qualities also by name.
 */
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Providers
{
    public class WellKnownSpriteProvider : ScriptableObject, IWellKnownSpriteProvider
    {
        /// <summary>
        /// These headers only group the fields in the inspector.
        /// </summary>
        [Header("Highway Qualities")]
        public Sprite Iron;
        public Sprite Mirrors;
        public Sprite Veils;
        public Sprite Hearts;
        [Header("Goods")]
        public Sprite Sovereigns;
        public Sprite Bank;
        
        Sprite IWellKnownSpriteProvider.Iron => Iron;
        Sprite IWellKnownSpriteProvider.Mirrors => Mirrors;
        Sprite IWellKnownSpriteProvider.Veils => Veils;
        Sprite IWellKnownSpriteProvider.Hearts => Hearts;
        Sprite IWellKnownSpriteProvider.Sovcereigns => Sovereigns;
        Sprite IWellKnownSpriteProvider.Bank => Bank;
        
        /// <summary>
        /// Matches exact, case-sensitive names. Sovereigns, Bank, any other name, and null all
        /// return null.
        /// </summary>
        public Sprite GetByName(string name)
        {
            if (name == "Iron")
            {
                return Iron;
            }

            if (name == "Mirrors")
            {
                return Mirrors;
            }

            if (name == "Veils")
            {
                return Veils;
            }

            if (name == "Hearts")
            {
                return Hearts;
            }

            return null; // If the name doesn't match any return null
        }
    }
}
