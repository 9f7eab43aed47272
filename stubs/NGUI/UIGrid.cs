// Stand-in for the NGUI UI library: grid and scroll view. Nothing is laid out on screen; the grid
// counts its active children on each Reposition and the scroll view accumulates its scroll.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    /// <summary>Active children found by the last Reposition (the cells shown).</summary>
    public int cellCount;

    public void Reposition()
    {
        int count = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf) count++;
        }
        cellCount = count;
    }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Sum of every delta passed to Scroll.</summary>
    public float scrollPosition;

    public void Scroll(float delta)
    {
        scrollPosition += delta;
    }
}
