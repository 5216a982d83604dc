/// <summary>
/// Ads through CrossPlatform; once ads are removed the banner and interstitials stay off, the
/// reward video stays.
/// </summary>
public static class ADManager
{
	public const string KEY_ADS_REMOVED = "KEY_ADS_REMOVED";

	public static void showBannerAD(bool isBottom)
	{
		if (GamePlayerPrefs.GetInt(KEY_ADS_REMOVED) == 0)
		{
			CrossPlatform.Instance.ShowBannerAD(isBottom);
		}
	}

	public static void HideBannerAd()
	{
		CrossPlatform.Instance.HideBannerAD();
	}

	public static void ShowScreenAD()
	{
		if (GamePlayerPrefs.GetInt(KEY_ADS_REMOVED) == 0)
		{
			CrossPlatform.Instance.ShowScreenAD();
		}
	}

	public static void ShowRewardAD()
	{
		CrossPlatform.Instance.ShowRewardAD();
	}

	public static bool HasRewardAD()
	{
		return CrossPlatform.Instance.HasRewardAD();
	}

	public static void CloseAllADForever()
	{
		GamePlayerPrefs.SetInt(KEY_ADS_REMOVED, 1);
		CrossPlatform.Instance.HideBannerAD();
	}
}
