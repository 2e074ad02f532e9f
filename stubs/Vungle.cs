// Stand-in for the Vungle mediation adapter of Google Mobile Ads (GoogleMobileAds.Api.Mediation.Vungle):
// the extras only keep the placement ids they are given for the ad-helper stand-in.
namespace GoogleMobileAds.Api.Mediation.Vungle
{
    public abstract class VungleMediationExtras
    {
        public string[] Placements { get; private set; }
        public void SetAllPlacements(string[] placements) => Placements = placements;
    }

    public class VungleInterstitialMediationExtras : VungleMediationExtras { }

    public class VungleRewardedVideoMediationExtras : VungleMediationExtras { }
}
