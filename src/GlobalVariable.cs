/// <summary>
/// Ad settings: the ad unit ids and the seconds between two full-screen ads.
/// </summary>
public class GlobalVariable
{
    public static string interadmob = "YOUR_ADMOB_INTERSTITIAL_ID";
    public static string rewardedvideo = "YOUR_ADMOB_REWARDED_VIDEO_ID";
    public static float timerad = 60f;
}
