/*
 * Holds shared tuning values: hint prices, star pack sizes, time limits, game prices and the
 * rewarded-video reward. GAME_PRICE_OFFLINE has no initializer, so it is 0 until assigned at run
 * time.
 */
using UnityEngine;

[System.Serializable]
public static class CONST
{
	public static int GAME_PRICE_OFFLINE;
	public static int PRICE_HINT1 = 15;
	public static int PRICE_HINT2 = 10;
	public static int PRICE_HINT3 = 8;
	public static int STARS_SPACK0 = 300;
	public static int STARS_SPACK1 = 1200;
	public static int STARS_SPACK2 = 6000;
	public static int STARS_SPACK3 = 16000;
	public static int TIME_MAX = 15;
	public static int TIME_DISCONNECT = 10;
	public static int GAME_PRICE_ONLINE = 15;
	public static int REWARDED_VIDEO = 15;
}
