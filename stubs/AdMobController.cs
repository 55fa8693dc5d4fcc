// Stand-in for the AdMob banner controller, an ad service that can't run here: it logs when the banner is
// shown or hidden.
public static class AdMobController
{
	internal static bool shown;

	public static void ShowBanner ()
	{
		if (!shown)
			UnityEngine.Engine.Log ("banner shown");
		shown = true;
	}

	public static void HideBanner ()
	{
		if (shown)
			UnityEngine.Engine.Log ("banner hidden");
		shown = false;
	}
}
