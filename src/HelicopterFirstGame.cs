/*
 * Flies a helicopter from wherever it was placed toward a fixed point at the board's right edge,
 * gaining speed on each physics step, with a shadow that tracks its x and z. Init must run before
 * the first FixedUpdate, because it creates the shadow and fetches the Animator. A polled check
 * removes both objects once the helicopter passes EndPoint's x.
 */
using UnityEngine;

public class HelicopterFirstGame : MonoBehaviour
{
    public GameObject Shadow;
    private GameObject mShadow;
    private Animator mAnimator;
    private Vector3 EndPoint;
    private float mAcceleration = 3f;
    private float mSpeed = 1f;
    private Vector3 mDirection = new Vector3();

    void Destroy()
    {
        Destroy(mShadow);
        Destroy(gameObject);
    }

    public void Init()
    {
        mShadow = Instantiate(Shadow);
        var width = SurfaceGenerator.Instance.NodeSize * SurfaceGenerator.Instance.NodesCountX;
        // StartX is the full board width, computed the same way as in HelicopterController.
        var StartX = width / 2 + width / 2;
        EndPoint = new Vector3(StartX, 9, 0);
        // The direction is fixed here, and only the rotation keeps turning toward EndPoint.
        mDirection = (EndPoint - transform.position).normalized;
        CheckEndProcess();
        mAnimator = GetComponent<Animator>();
        mAnimator.SetTrigger("Move");
    }

    void FixedUpdate()
    {
        if (Timer.Instance.Pause)
        {
            // Disabling the Animator while paused freezes its animation, and movement stops as
            // well.
            mAnimator.enabled = false;
            return;
        }

        mAnimator.enabled = true;
        var rotationAngle = Quaternion.LookRotation(EndPoint - transform.position);
        transform.rotation = Quaternion.Lerp(transform.rotation, rotationAngle, Time.deltaTime * 2);
        mSpeed = mSpeed + mAcceleration * Time.deltaTime;
        transform.position = transform.position + mDirection * mSpeed * Time.deltaTime;
        mShadow.transform.position = new Vector3(transform.position.x, mShadow.transform.position.y, transform.position.z);
    }

    private void CheckEndProcess()
    {
        if (EndPoint.x < transform.position.x)
        {
            HelicopterPauseController.Instance.CancelInvokeTimer(gameObject);
            Destroy();
        }
        else
        {
            HelicopterPauseController.Instance.InvokeTimer(gameObject, CheckEndProcess, Lib.RandomizeTimer(0.01f));
        }
    }

    private void HelicopterFlightAudioPlay()
    {
        AudioController.Instance.PlayAudio("HelicopterFlight");
    }
}
