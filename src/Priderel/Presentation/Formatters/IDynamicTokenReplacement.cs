namespace Priderel.Presentation.Formatters
{
    /// <summary>
    /// Replaces story tokens whose text is known only while the game runs.
    /// </summary>
    public interface IDynamicTokenReplacement
    {
    }
}
