// TKC's home level.
using UnityEngine;

public static partial class Scenes
{
    public static void TkcHome()
    {
    }
}
