/*
 * Holds a reference to an EllipsoidParticleEmitter and exposes SnowstormOn and SnowstormOff entry
 * points.
 */
using UnityEngine;

public class SnowController : MonoBehaviour 
{
    public EllipsoidParticleEmitter particle;

    private void Start ()
    {
        
    }

    public void SnowstormOn ()
    {

    }

    public void SnowstormOff ()
    {

    }
}
