// Stand-in for the Appodeal ad SDK: after initialize every ad type is loaded; show prints the ad and
// calls the listener's shown callback, and the host clicks or closes the ad on screen.
using System;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common {

    public interface IBannerAdListener {
        void onBannerShown();
        void onBannerClicked();
    }

    public interface IInterstitialAdListener {
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface IVideoAdListener {
        void onVideoShown();
        void onVideoClosed();
        void onVideoClicked();
        void onVideoFinished();
    }
}

namespace AppodealAds.Unity.Api {

    public class Appodeal {
        // The ad type flags the game passes.
        private const int INTERSTITIAL = 1;
        private const int VIDEO = 2;
        private const int BANNER_BOTTOM = 8;

        private static bool initialized;
        private static IBannerAdListener banner_listener;
        private static IInterstitialAdListener interstitial_listener;
        private static IVideoAdListener video_listener;

        /// <summary>
        /// The full-screen ad on screen (INTERSTITIAL or VIDEO), or 0.
        /// </summary>
        public static int showing;
        public static bool banner_visible;

        public static void initialize(string app_key) {
            initialized = true;
        }

        public static void setBannerCallbacks(IBannerAdListener listener) {
            banner_listener = listener;
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener) {
            interstitial_listener = listener;
        }

        public static void setVideoCallbacks(IVideoAdListener listener) {
            video_listener = listener;
        }

        public static bool isLoaded(int ad_types) {
            return initialized;
        }

        public static void show(int ad_types) {
            if ((ad_types & BANNER_BOTTOM) != 0) {
                Console.WriteLine("[ad] banner shown");
                banner_visible = true;
                banner_listener.onBannerShown();
            } else if ((ad_types & VIDEO) != 0) {
                Console.WriteLine("[ad] video shown");
                showing = VIDEO;
                video_listener.onVideoShown();
            } else if ((ad_types & INTERSTITIAL) != 0) {
                Console.WriteLine("[ad] interstitial shown");
                showing = INTERSTITIAL;
                interstitial_listener.onInterstitialShown();
            }
        }

        public static void hide(int ad_types) {
            if ((ad_types & BANNER_BOTTOM) != 0) {
                banner_visible = false;
            }
        }

        /// <summary>
        /// The host's click on the ad on screen: the full-screen ad, else the banner.
        /// </summary>
        public static void click() {
            if (showing == INTERSTITIAL) {
                interstitial_listener.onInterstitialClicked();
            } else if (showing == VIDEO) {
                video_listener.onVideoClicked();
            } else if (banner_visible) {
                banner_listener.onBannerClicked();
            }
        }

        /// <summary>
        /// The host closes the full-screen ad; a video has then played to its end.
        /// </summary>
        public static void close() {
            if (showing == INTERSTITIAL) {
                interstitial_listener.onInterstitialClosed();
            } else if (showing == VIDEO) {
                video_listener.onVideoFinished();
                video_listener.onVideoClosed();
            }
            showing = 0;
        }
    }
}
