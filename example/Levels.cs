// The levels the walks reach, as their scenes would hold them.
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterLevels()
    {
        Host.RegisterLevel("hdc_home", HdcHome);
        Host.RegisterLevel("hdc_map", HdcMap);
        Host.RegisterLevel("hdc_play1", HdcPlay1);
        Host.RegisterLevel("tkc_home", TkcHome);
    }
}
