// Stand-in for the rewarded-video ad service: no ad network here. A rewarded video is ready unless
// the host says none is (Appodeal.rewardedVideoReady = false); show() plays it at once and tells
// the registered listener it was shown, finished (with the reward the host set) and closed.
namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int REWARDED_VIDEO = 128;

        static IRewardedVideoAdListener listener;

        /// <summary>Host side: whether a rewarded video is ready to show.</summary>
        public static bool rewardedVideoReady = true;
        /// <summary>Host side: the reward the ad reports when it finishes.</summary>
        public static int rewardAmount = 1;
        public static string rewardName = "reward";

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener rewardedVideoListener) => listener = rewardedVideoListener;

        public static bool isLoaded(int adTypes) => (adTypes & REWARDED_VIDEO) != 0 && rewardedVideoReady;

        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes)) return false;
            listener?.onRewardedVideoShown();
            listener?.onRewardedVideoFinished(rewardAmount, rewardName);
            listener?.onRewardedVideoClosed();
            return true;
        }
    }
}
