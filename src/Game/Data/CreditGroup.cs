namespace Skyless.Assets.Code.Skyless.Game.Data
{
    /// <summary>
    /// One block of the credits roll: a heading, the names under it, and the space after it.
    /// </summary>
    public class CreditGroup
    {
        public string Title;
        public string Names;
        public int Gutter;
    }
}
