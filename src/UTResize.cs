using UnityEngine;

/// <summary>
/// Sets a transform's scale from percentages, 100 being scale 1. A percentage of 0 (attribute left
/// out) keeps that axis as it is; z is never changed. The scale is set, not multiplied, so resizing
/// again gives the same result.
/// </summary>
public static class UTResize
{
    public static void ResizePercentage(Transform transform, int width, int height)
    {
        Vector3 scale = transform.localScale;
        if (width != 0)
            scale.x = width / 100f;
        if (height != 0)
            scale.y = height / 100f;
        transform.localScale = scale;
    }
}
