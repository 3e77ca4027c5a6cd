/*
 * Static settings shared game-wide: sound toggles, game type, selected map and ship.
 */
using UnityEngine;

public class ExchangeTKC
{
	public static bool isBGSound = true;

	public static bool isEffect = true;

	public static GAMETYPE GT;

	public static int mapNum = 1;

	public static int shipNum = 1;

	public static float mapPosX;
}
