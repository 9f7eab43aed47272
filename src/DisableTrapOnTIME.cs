/*
 * Waits TimeFlooding seconds after each enable, then slides the object downward for
 * TimeProcessFlooding seconds. It then snaps the object back to the position seen in Start and
 * deactivates it, so the next enable repeats the cycle.
 */
using UnityEngine;


public class DisableTrapOnTIME : MonoBehaviour {
    public float Speed;
    
    public float TimeFlooding = 10.0f;
    public float TimeProcessFlooding = 2.0f;
    
    public float PositionDawn = -3f;
    bool IsFlooding = false;

    Vector3 mStartPosition;

    void OnEnable() 
    {

        Invoke("PlayAnimationFlooding", TimeFlooding);

    }

    void Start () {
        mStartPosition = transform.position;
    }


    void PlayAnimationFlooding () {
        IsFlooding = true;

        Invoke("StopFlooding", TimeProcessFlooding);
    }

    void StopFlooding () {
        IsFlooding = false;
        transform.position = mStartPosition;

        gameObject.SetActive(false);
    }


    void Update() {
        if (IsFlooding) {
            // The target is recomputed each frame, so the object keeps sinking instead of
            // settling; with Speed 1 and PositionDawn -3 it moves about 3 units per second.
            Vector3 targetPosition = new Vector3(transform.position.x, transform.position.y + PositionDawn, transform.position.z);
            transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * Speed);
        }


    }

} 
