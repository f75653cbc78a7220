// Stand-in for the AdMob interstitial plug-in, a host that is not rebuilt here: no network, it
// only counts the interstitial ads loaded and shown, so that the host and the tests can see them.
public class AdmobAd
{
    static readonly AdmobAd instance = new AdmobAd();
    public int Loaded, Shown;

    public static AdmobAd Instance() { return instance; }

    public void LoadInterstitialAd(bool flag) { Loaded++; }

    public void ShowInterstitialAd() { Shown++; }
}
