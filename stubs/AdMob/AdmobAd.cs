// Stand-in for the AdMob plug-in's AdmobAd: shows no ad and prints one line per interstitial shown.
public class AdmobAd
{
	static AdmobAd _instance;

	public static AdmobAd Instance ()
	{
		return _instance ?? (_instance = new AdmobAd ());
	}

	public void LoadInterstitialAd ()
	{
	}

	public void ShowInterstitialAd ()
	{
		System.Console.WriteLine ("AdMob: interstitial shown");
	}
}
