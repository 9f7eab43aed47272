/*
 * Shakes the camera by rolling it around its z axis a set number of times, one roll every
 * DelayRotate through OtherPauseController.
 */
using System;
using UnityEngine;

public class CameraCatchingController : MonoBehaviour
{
    public static CameraCatchingController Instance;

    public float rote;

    public float DelayRotate;

    public int CountTurns = 1;

    private int mCountTurns;

    private void Awake()
    {
        CameraCatchingController.Instance = this;
    }

    public void RotateCamera()
    {
        // An odd count is lowered by one so rolls alternate sign and cancel, leaving the original
        // roll; 3 becomes 2, and CountTurns keeps the new value.
        if (this.CountTurns % 2 != 0)
        {
            this.CountTurns--;
        }
        this.mCountTurns = this.CountTurns;
        this.Rotate();
    }

    private void Rotate()
    {
        // Ends the chain when the turns run out.
        if (this.mCountTurns == 0)
        {
            return;
        }
        // Flips the sign before each roll, so the first roll goes opposite to rote's starting
        // sign.
        this.rote *= -1f;
        this.mCountTurns--;
        Vector3 eulerAngles = base.transform.rotation.eulerAngles;
        base.transform.rotation = Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z + this.rote);
        OtherPauseController.Instance.InvokeTimer(base.gameObject, new Action(this.Rotate), this.DelayRotate);
    }
}
