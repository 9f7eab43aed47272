using System.Collections.Generic;

// Spline interpolator: a cubic Hermite curve through the added points. The curve is flat at the
// first and last points and at every turning point, so two points give an ease-in-out.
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
    /// Points are expected in ascending order of position.
    /// </summary>
    public void Add(float position, float height)
    {
        Positions.Add(position);
        Heights.Add(height);
    }

    // UTIInterpolator impl

    public float Interpolatate(float position)
    {
        int count = Positions.Count;
        if (count == 0)
            return 0;

        // Positions outside the first and last points clamp to those points' heights.
        if (position <= Positions[0])
            return Heights[0];

        if (position >= Positions[count - 1])
            return Heights[count - 1];

        int from = 0;
        while (position > Positions[from + 1])
            from++;

        int to = from + 1;
        float dx = Positions[to] - Positions[from];
        float t = (position - Positions[from]) / dx;
        float t2 = t * t;
        float t3 = t2 * t;

        return (2 * t3 - 3 * t2 + 1) * Heights[from]
             + (t3 - 2 * t2 + t) * dx * Tangent(from)
             + (-2 * t3 + 3 * t2) * Heights[to]
             + (t3 - t2) * dx * Tangent(to);
    }

    /// <summary>
    /// The last position.
    /// </summary>
    public float Length
    {
        get { return Positions.Count == 0 ? 0 : Positions[Positions.Count - 1]; }
    }

    // Private

    float Slope(int index)
    {
        return (Heights[index + 1] - Heights[index]) / (Positions[index + 1] - Positions[index]);
    }

    /// <summary>
    /// Zero at the ends and at turning points, else the harmonic mean of the neighbouring slopes,
    /// which keeps the curve from overshooting between points.
    /// </summary>
    float Tangent(int index)
    {
        if (index == 0 || index == Positions.Count - 1)
            return 0;

        float before = Slope(index - 1);
        float after = Slope(index);
        if (before * after <= 0)
            return 0;

        return 2 * before * after / (before + after);
    }
}
