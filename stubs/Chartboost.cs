// Stand-in for the Chartboost ad SDK (ChartboostSDK): a plain stand-in that prints the ads it is
// asked to show. A rewarded video that is shown counts as watched to the end.
using System;
using UnityEngine;

namespace ChartboostSDK {
    public class CBLocation {
        public static readonly CBLocation GameOver = new CBLocation("Game Over");

        private readonly string location;

        private CBLocation(string location) {
            this.location = location;
        }

        public override string ToString() {
            return location;
        }
    }

    public static class Chartboost {
        /// <summary>The points a watched rewarded video brings.</summary>
        public const int reward = 10;

        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void setAutoCacheAds(bool autoCacheAds) {
            Debug.Log("Chartboost: auto-cache ads " + autoCacheAds);
        }

        public static void showInterstitial(CBLocation location) {
            Debug.Log("Chartboost: interstitial at " + location);
        }

        public static void showRewardedVideo(CBLocation location) {
            Debug.Log("Chartboost: rewarded video at " + location);
            if (didCompleteRewardedVideo != null) {
                didCompleteRewardedVideo(location, reward);
            }
        }
    }
}
