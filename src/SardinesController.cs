/*
 * Sardine visual that turns its Animator back on at each activation, can deactivate itself, and
 * moves to a given x and z while keeping its own height.
 */
using UnityEngine;

public class SardinesController : MonoBehaviour 
{
    private void OnEnable ()
    {
        GetComponent<Animator> ().enabled = true;
    }

    private void DisabledObject ()
    {
        gameObject.SetActive (false);
    }

    public void SetPosition (Vector3 position)
    {
        gameObject.transform.position = new Vector3 (position.x, transform.position.y, position.z);
    }
}
