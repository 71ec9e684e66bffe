using System;

namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    public interface IOptionsMenuController
    {
        /// <summary>Opens the options; Back closes them and calls onBack.</summary>
        void Show(Action onBack);
    }
}
