using UnityEngine;

/// <summary>
/// Has empty Start and Update methods, so adding it to an object has no effect.
/// </summary>
public class CoinsController : MonoBehaviour {

    void Start()
    {
        
    }

	// Update is called once per frame
	void Update () 
	{
	
	}
}
