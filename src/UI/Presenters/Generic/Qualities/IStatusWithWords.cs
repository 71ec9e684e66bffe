using Priderel.Presentation.PresentationData;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Qualities
{
    public interface IStatusWithWords
    {
        /// <summary>Shows a quality possessed: its name and level.</summary>
        void Setup(PossessionPresentation possession);
        void Destroy();
    }
}
