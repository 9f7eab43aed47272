/*
 * Spawns pooled step objects, picked by the hashes Step_Right or Step_Left, and places each one at
 * this object's current position and rotation.
 */
using UnityEngine;

public class SlowdownController : MonoBehaviour {

    public void RightStep () {
        StepController step = (StepController)PoolManagerSlowdown.Instance.GetObjectByHash("Step_Right");

        step.transform.rotation = transform.rotation;
        step.gameObject.transform.position = transform.position;
    }



    public void LeftStep () {
        StepController step = (StepController)PoolManagerSlowdown.Instance.GetObjectByHash("Step_Left");

        step.transform.rotation = transform.rotation;
        step.gameObject.transform.position = transform.position;
    }
}
