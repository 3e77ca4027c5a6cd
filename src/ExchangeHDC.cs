/*
 * Holds static game state shared across scenes: sound toggles, map, ship.
 */
using UnityEngine;

public class ExchangeHDC {

	public static GAMETYPE GT;
	
	public static GameObject ship;
	
	public static bool isBGSound=true,isEffect=true;

	public static float mapPosX;
	
	public static int mapNum = 1,shipNum = 1;
}
