/*
 * Identifiers passed to CrossPlatform: the app id for rating, one leaderboard per mode, the
 * remove-ads product id that StartSceneUI matches, and the share link and image.
 */
using UnityEngine;

public static class PlatformConstants
{   
	public const string app_id = "com.example.snakevortex";

	public const string leaderboard_id = "YOUR_VORTEX_LEADERBOARD_ID";
	public const string leaderboard_spiral_id = "YOUR_SPIRAL_LEADERBOARD_ID";

	public const string item_id_remove_ad = "com.example.snakevortex.removeads";

    public const string share_thumbimg = "share_thumbimg.jpg";

	public const string share_url = "market://details?id=com.example.snakevortex";
	public const string my_web_view_url = "http://wwww.baidu.com";
}
