namespace Priderel.Core.DataInterfaces
{
    /// <summary>
    /// The areas of the world that the story refers to.
    /// </summary>
    public interface IAreaRepository
    {
    }
}
