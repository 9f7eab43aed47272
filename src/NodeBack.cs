/*
 * Back node whose KillFunction turns on in WaterColliderUp and off 0.2 seconds later.
 */
using UnityEngine;

public class NodeBack : NodeGeneric
{
    public bool KillFunction = true;

    protected override void InitSpecific()
    {
    }

    public void WaterColliderUp()
    {
        this.KillFunction = true;
        base.Invoke("OffKillFunction", 0.2f);
    }

    private void OffKillFunction()
    {
        this.KillFunction = false;
    }
}
