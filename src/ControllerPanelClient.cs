/*
 * Holds references to the client panel and its Animation, reachable through the Instance set in
 * Awake.
 */
using UnityEngine;

public class ControllerPanelClient : MonoBehaviour 
{
    public static ControllerPanelClient Instance;

    public GameObject PanelClient;

    public Animation AnimationPanelClient;

    void Awake()
    {
        Instance = this;
    }

    public void DisabledPanelClient() 
    {
      

    
    }




}
