using UnityEngine;

public class Preload:MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Forces user data to load before other scenes need it; the object then survives scene
        // changes.
        UserData.getInstance();
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {

    }

}
