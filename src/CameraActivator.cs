/*
 * Publishes this component as Instance so other code can reach camera2D.
 */
using UnityEngine;

public class CameraActivator : MonoBehaviour {

    public Camera camera2D;
    public static CameraActivator Instance;

    void Awake()
    {
        Instance = this;
    
    }

    
	
}
