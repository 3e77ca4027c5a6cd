using UnityEngine;
/// <summary>
/// 这个是音量调节数据交换
/// </summary>
public class Exchange{
    /// <summary>
    /// Shared static settings read from anywhere; they live for the process.
    /// </summary>
    public static GAMETYPE GT;
    public static bool isBGSound = true;//是否开启背景音乐
    public static bool isEffect = true;
}
