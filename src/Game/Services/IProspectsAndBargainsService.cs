namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The trade prospects and bargains that ports post.
    /// </summary>
    public interface IProspectsAndBargainsService
    {
        /// <summary>Readies the service; there are no prospects to read yet.</summary>
        void Init();
    }
}
