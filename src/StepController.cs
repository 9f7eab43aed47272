/*
 * Pooled step that plays its animation on enable and checks its grid node every 0.1 s. Once the
 * node is destroyed it switches to 20 times animation speed and stops checking; disabling also
 * stops the checks.
 */
using UnityEngine;

public class StepController : MonoBehaviour {

    void OnEnable () {
        // Clears any check left over from an earlier use, so only one check loop runs.
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().speed = 1f;

        CheckDestroy();
    }


    void OnDisable () {
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
    }



    void CheckDestroy () {
        NodeIndex index = SurfaceGenerator.Instance.GetNodeIndexByPosition(transform.position);

        if(SurfaceGenerator.Instance.NodesMapFront[index.i, index.j].IsDestroyed) {
            GetComponent<Animator>().speed = 20f;
        } else {
            OtherPauseController.Instance.InvokeTimer(gameObject, CheckDestroy, 0.1f);
        }

    }


    void DestroyStep () {
        gameObject.SetActive(false);
    }

}
