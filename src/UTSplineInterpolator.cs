using System.Collections.Generic;

// Spline interpolator: a cubic Hermite curve between two added points, flat at both, so it gives an
// ease-in-out.
//
//    Interpolator.Add(0, 0);
//    Interpolator.Add(1, 1);
//
//    Interpolator.Interpolatate(0.25); // result 0.15625 (linear would give 0.25)
public class UTSplineInterpolator : UTIInterpolator
{
    List<float> Positions = new List<float>();
    List<float> Heights = new List<float>();

    // Public

    public UTSplineInterpolator()
    {
    }

    /// <summary>
    /// Two points are expected, the first at the lower position.
    /// </summary>
    public void Add(float position, float height)
    {
        Positions.Add(position);
        Heights.Add(height);
    }

    // UTIInterpolator impl

    public float Interpolatate(float position)
    {
        // Positions outside the two points clamp to those points' heights.
        if (position <= Positions[0])
            return Heights[0];

        if (position >= Positions[1])
            return Heights[1];

        float t = (position - Positions[0]) / (Positions[1] - Positions[0]);
        float t2 = t * t;
        float t3 = t2 * t;

        return (2 * t3 - 3 * t2 + 1) * Heights[0] + (-2 * t3 + 3 * t2) * Heights[1];
    }

    /// <summary>
    /// The last position.
    /// </summary>
    public float Length
    {
        get { return Positions[1]; }
    }
}
