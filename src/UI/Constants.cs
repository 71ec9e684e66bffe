/*
 * UI timing constants; FadeTimes.Medium is one second.
 */
namespace Skyless.Assets.Code.Skyless.UI
{
    public static class Constants
    {
        /// <summary>Seconds a fade takes.</summary>
        public static class FadeTimes
        {
            public const float Medium = 1f;
        }
    }
}
