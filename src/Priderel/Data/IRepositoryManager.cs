using System;

namespace Skyless.Assets.Code.Priderel.Data
{
    public interface IRepositoryManager
    {
        /// <summary>Loads the game's data, then calls back.</summary>
        void Initialise(Action onLoaded);
    }
}
