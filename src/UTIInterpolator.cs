/*
 * Contract for a curve that UTAnimator samples by time, up to Length.
 */
using UnityEngine;

public interface UTIInterpolator
{
    float Interpolatate(float position);
    float Length { get; }
}
