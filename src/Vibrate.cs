/*
 * Lets Lua scripts make the device vibrate through a static call.
 */
using UnityEngine;

[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class Vibrate
{
	/**震动*/
	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public static void VibrateFunc()
	{
		Handheld.Vibrate();
	}
}
