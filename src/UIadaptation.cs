using UnityEngine;

public class UIadaptation{

	/// <summary>
	/// return vector2.
	/// </summary>
	/// <returns>The x.</returns>
	public static Vector2 getXY(){
		// Compares the screen with a 640x960 reference; the side that is relatively larger gets 1.
		// Example: 1080x1920 gives (0.375, 1), and 1920x1080 gives (1, 0.84375).
		float h = 960;
		float w = 640;
		float wdW = w * (Screen.width);
		float wdH = h * (Screen.height);
		if (wdW == wdH) {
			return new Vector2 (1, 1);
		} else {
			float deltaW, deltaH;
			if (wdW >= wdH) {
				deltaW = 1;
				deltaH = wdH / wdW;
			} else{
				deltaH = 1;
				deltaW = wdW / wdH;
			}
			return new Vector2 (deltaW, deltaH);
		}
	}
	
	
	/// <summary>
	/// Returns the component of getXY that is not 1, or 1 when the ratios match.
	/// </summary>
	public static float getOnly(){
		float h = 960;
		float w = 640;
		float wdW = w * (Screen.width);
		float wdH = h * (Screen.height);
		float deltaW, deltaH;
		if (wdW >= wdH) {
			deltaW = 1;
			deltaH = wdH / wdW;
			return deltaH;
		}else{
			deltaH = 1;
			deltaW = wdW / wdH;
			return deltaW;
		}
	}

	public static float adW = 90;

	public static float waveW = 134;

    /// <summary>
    /// Gets a value indicating whether this <see cref="UIadaptation"/> is screen above 16:9.
    /// </summary>
    /// <value><c>true</c> if is screen above 16:9; otherwise, <c>false</c>.</value>
    public static bool IsScreenAbove16_9
    {
        get
        {
            double wd = Screen.width;
            double ht = Screen.height;

            // Cross-multiplying avoids a division. Exactly 16:9 returns false.
            if (wd * 9 > ht * 16)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// 返回屏幕宽高比
    /// </summary>
    /// <value>The screen rate.</value>
    public static float ScreenRate
    {
        get
        {
            float wd = Screen.width;
            float ht = Screen.height;
            return wd / ht;
        }
    }
    /// <summary>
    /// 设以16：9为基准的,屏幕的相对比例，通常用于对屏幕坐标偏移的计算
    /// </summary>
    /// <value>The screen scale_ base16 9.</value>
    public static  float ScreenScale_Base16_9
    {
        get
        {
            float wd = Screen.width;
            float ht = Screen.height;
            // Equals 1 at exactly 16:9. Example: 2400x1080 gives 2.222 / 1.778 = 1.25.
            return wd / ht / (16f / 9f);
        }
    }

    /// <summary>
    /// 设以4：3为基准的,屏幕的相对比例，通常用于对屏幕坐标偏移的计算
    /// </summary>
    /// <value>The screen scale_ base4 3.</value>
    public static  float ScreenScale_Base4_3
    {
        get
        {
            float wd = Screen.width;
            float ht = Screen.height;
            return wd / ht / (4f / 3f);
        }
    }

    /// <summary>
    /// 以横向而定,设屏幕的中心(坐标原点)为：(12.8f,7.2f)
    /// </summary>
    /// <value>The screen origin.</value>
    public static Vector2 ScreenOrigin
    {
        get
        {
            return new Vector2(12.8f, 7.2f);
        }
    }
}
