/*
 * Swaps the advert shown on screen by setting its sprite and its link target together in one call.
 */
using Skyless.Assets.Code.Skyless.Game.Helpers;
using Skyless.Assets.Code.Skyless.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.Game.Handlers
{
    public class AdvertHandler : MonoBehaviour
    {
        public VisitUrlScript UrlScript;
        public Image AdvertImage;

        public AdvertHandler()
        {
        }

        public void SetNewAdvert(Sprite newImage, string url)
        {
            AdvertImage.sprite = newImage;
            UrlScript.URL = url;
        }
    }
}
