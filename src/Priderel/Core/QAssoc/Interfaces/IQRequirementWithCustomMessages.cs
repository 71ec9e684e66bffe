namespace Skyless.Assets.Code.Priderel.Core.QAssoc.Interfaces
{
    /// <summary>
    /// Marks a requirement that brings its own wording, so formatters keep to their plain tooltip.
    /// </summary>
    public interface IQRequirementWithCustomMessages
    {
    }
}
