using UnityEngine;
/// <summary>
/// Base for map scenery. The map calls init once its orientation is known, and onTrigger when the
/// ship touches an item.
/// </summary>
public class MapItemBaseHDC : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public virtual void init(Collider2D shipCollider) {

    }
     public virtual void onTrigger (GameObject item, ShipHDC ship)
     {

     }
}
