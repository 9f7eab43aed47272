/*
 * Enables ColliderButtonPlay for TimeBlockButtonPlay seconds through BlockColliderOnPlay, after
 * which an Invoke of OffBlock disables it again.
 */
using UnityEngine;

public class BlockButtons : MonoBehaviour {

    public BoxCollider ColliderButtonGeneral;
    
    public BoxCollider ColliderButtonPlay;

    public float TimeBlockButtonPlay = 1f;

    public static BlockButtons Instance;

	// Use this for initialization
    void Awake()
    {
        Instance = this;

       
    }

    public void BlockColliderOnPlay()
    {
        ColliderButtonPlay.enabled = true;

        Invoke("OffBlock", TimeBlockButtonPlay);
    
    }

    private void OffBlock()
    {
        ColliderButtonPlay.enabled = false;
    }
}
