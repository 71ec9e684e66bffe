namespace Priderel.Presentation.PresentationData
{
    /// <summary>
    /// A quality possessed as it is shown: picture, name and level.
    /// </summary>
    public class PossessionPresentation
    {
        public string Image;
        public string Name;
        public int Level;
    }
}
