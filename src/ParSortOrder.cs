/*
 * Copies sortingOrder to the ParticleRenderer each time the object is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class ParSortOrder : MonoBehaviour {

	public int sortingOrder;

	void OnEnable () {
		GetComponent<ParticleRenderer>().sortingOrder=sortingOrder;
	}
	void Start () {

	}
}
