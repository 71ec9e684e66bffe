namespace Priderel.Core.DataInterfaces
{
    /// <summary>
    /// The personas the story's characters wear.
    /// </summary>
    public interface IPersonaRepository
    {
    }
}
