namespace Priderel.Presentation.Enums
{
    /// <summary>
    /// What a requirement tooltip shows of the possessed quality besides its name and bounds:
    /// nothing (Default, Basic), the level possessed, or the description of that level.
    /// </summary>
    public enum QualityAppearance
    {
        Default,
        Basic,
        WithLevel,
        WithDescription
    }
}
