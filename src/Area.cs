/*
 * Plain data holder pairing an element count with a small signed key.
 */
using UnityEngine;

public class Area  {

    public int ElementCount;
    public sbyte ElementsKey;

}
