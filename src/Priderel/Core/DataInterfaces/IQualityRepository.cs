namespace Priderel.Core.DataInterfaces
{
    public interface IQualityRepository
    {
        /// <summary>True once the quality data has been loaded.</summary>
        bool Ready { get; }

        /// <summary>The quality with the id; null when there is none.</summary>
        Quality Get(int id);
    }
}
