namespace Priderel.Presentation.PresentationData
{
    /// <summary>
    /// A quality possessed as it is shown: its name and level.
    /// </summary>
    public class PossessionPresentation
    {
        public string Name;
        public int Level;
    }
}
