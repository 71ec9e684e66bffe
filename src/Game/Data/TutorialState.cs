namespace Skyless.Assets.Code.Skyless.Game.Data
{
    public class TutorialState
    {
        public bool TutorialsDisabled;
    }
}
