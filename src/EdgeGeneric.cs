/*
 * Component with an empty Start, giving its object no behaviour here.
 */
using UnityEngine;

public class EdgeGeneric : MonoBehaviour
{
    private void Start()
    {
    }
}
