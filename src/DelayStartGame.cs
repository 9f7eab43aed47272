/*
 * Enables ColliderButtonGeneral DelayOnCollider seconds after Start, through an Invoke that calls
 * OnCollider by name.
 */
using UnityEngine;

public class DelayStartGame : MonoBehaviour {

    public float DelayOnCollider;

    public BoxCollider ColliderButtonGeneral;  

    public void Start()
    {
        Invoke("OnCollider", DelayOnCollider);
    }

    private void OnCollider()
    {
        ColliderButtonGeneral.enabled = true;

    }
    
}
