using UnityEngine;

/// <summary>
/// TKC play panel. Garbage pieces sit two levels under it, so their messages reach it.
/// </summary>
public class PanelGameTKC : MonoBehaviour {
	// 地图大小
	public static float mapW = 30;
	public static float mapH = 30;
	// 获得的奖励船
	public static GameObject award;
	// 当前真实的船
	public GameObject currentRealShip;
	// 收集到的垃圾数量
	public int ljNum;

	void addLjNum () {
		ljNum++;
	}

	void onLjInVisible (GameObject laji) {
		laji.GetComponent<LjTKC> ().showArrow (currentRealShip);
	}

	void onLjVisible (GameObject laji) {
	}
}
