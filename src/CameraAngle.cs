/*
 * One entry in CameraController's table of pitch per aspect threshold.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraAngle
{
    public float AngleX;

    public float CameraAspect;
}
