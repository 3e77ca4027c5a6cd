// HDC's levels: home, boat and map choice, and the first map.
using UnityEngine;

public static partial class Scenes
{
    public static void HdcHome()
    {
    }

    public static void HdcMap()
    {
    }

    public static void HdcPlay1()
    {
    }
}
