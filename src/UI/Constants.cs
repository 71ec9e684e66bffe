namespace Skyless.Assets.Code.Skyless.UI
{
    public static class Constants
    {
        /// <summary>Seconds a fade takes.</summary>
        public static class FadeTimes
        {
            public const float Short = 0.5f;
            public const float Medium = 1f;
            public const float Long = 2f;
        }
    }
}
