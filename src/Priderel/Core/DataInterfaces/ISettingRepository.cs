namespace Priderel.Core.DataInterfaces
{
    /// <summary>
    /// The story's settings, the places where events happen.
    /// </summary>
    public interface ISettingRepository
    {
    }
}
