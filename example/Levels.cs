// The levels the walks reach, as their scenes would hold them.
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterLevels()
    {
    }
}
