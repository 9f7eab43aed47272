/*
 * A piecewise-linear curve through points added in order with Add; the positions must ascend for
 * the segment search to work. Outside the first and last positions the end heights are held, and
 * Length is the last position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// Linear interpolator
//    Y
//  2 +   /·
//    |  / ·
//  1 | /  ·· 
//    |/___·__·_ X
//    
//    +1   2 
//
//    Interpolator.Add(0, 0);
//    Interpolator.Add(1, 1);
//    Interpolator.Add(2, 2);
//
//    Interpolator.Interpolatate(1.5); // result 1.5
public class UTLinearInterpolator : UTIInterpolator
{
    List<float> Positions = new List<float>();
    List<float> Heights = new List<float>();

    // Public

    public UTLinearInterpolator()
    {
    }

    public void Add(float position, float height)
    {
        Positions.Add(position);
        Heights.Add(height);
    }

    // UTIInterpolator impl

    public float Interpolatate(float position)
    {
        // With no points, First and Last both return 0, so every position yields 0 here.
        if (position <= First(Positions))
        {
            return First(Heights);
        }

        if (position >= Last(Positions))
        {
            return Last(Heights);
        }

        int from = 0;
        // With ascending positions, the ends already handled above make sure a segment matches
        // before index + 1 passes the end of the list.
        for (int index = 0; index < Positions.Count; index++)
        {
            if (Positions[index] < position && position <= Positions[index + 1])
            {
                from = index;
                break;
            }
        }

        int to = from + 1;
        float dx = Positions[to] - Positions[from];
        float dy = Heights[to] - Heights[from];

        // navigate by Y
        float ky = dy / dx;
        // For points (0,0), (1,1), (2,4) and position 1.5, the segment is 1 to 2, ky = 3 and y = 3
        // × 0.5 + 1 = 2.5.
        float y = ((ky) * (position - Positions[from])) + Heights[from];

        return y;
    }

    public float Length
    {
        get 
        {
            if (Positions == null)
                return 0;

            if (Positions.Count == 0)
                return 0;

            // A single point gives its own position as the length.
            if (Positions.Count == 1)
                return Positions[0];

            // Returns the last position, where the curve ends.
            return Positions[Positions.Count - 1];
         }
    }

    // Properties

    public bool IsInitialized { get { return Length > 0; } }

    // Private

    float First(List<float> l)
    {
        if (l.Count > 0)
            return l[0];
        return 0;
    }

    float Last(List<float> l)
    {
        if (l.Count > 0)
            return l[l.Count - 1];
        return 0;
    }
}
