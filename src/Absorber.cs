/*
 * Defines a MonoBehaviour base whose six public virtual methods all have empty bodies, so calling
 * one on this class does nothing and a subclass overrides only the hooks it needs.
 */
using UnityEngine;

public class Absorber : MonoBehaviour
{

    public AudioSource au;
    public AudioClip ac_ab;
    public bool isSound;
    public float soundMax = 0.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public virtual void setWing(int state)
    {
    }

    public virtual void setActivity(bool isActivity)
    {
    }

    public virtual void onLjDestroy(GameObject laji)
    {
    }

    public virtual void onShipByBlackHole()
    {
    }

    public virtual void addForce()
    {
    }

    public virtual void normalForce()
    {
    }


}
