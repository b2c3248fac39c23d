using UnityEngine;

namespace RProject
{
    /// <summary>
    /// The banner ad: asked for at start, then shown or hidden by the screens.
    /// </summary>
    public class AdmobManager : MonoBehaviour
    {
        public string bannerId = "YOUR_BANNER_ID";
        private bool hasBanner;

        void Start()
        {
            hasBanner = AdService.RequestBanner(bannerId);
        }

        public bool isHasBanner()
        {
            return hasBanner;
        }

        public void ShowBanner()
        {
            AdService.ShowBanner();
        }

        public void HideBanner()
        {
            AdService.HideBanner();
        }
    }
}
