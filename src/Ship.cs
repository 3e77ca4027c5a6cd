using UnityEngine;

/// <summary>
/// TKC player's ship; red-eye pieces fly to it.
/// </summary>
public class Ship : MonoBehaviour {
	// 得到的红眼数量
	public int yhyNum;

	public void getYhy (GameObject yhy) {
		yhyNum++;
	}
}
