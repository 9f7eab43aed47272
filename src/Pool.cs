/*
 * Inspector-serialized pool: a lookup Hash, a target Count, prefab variants and the instances made
 * from them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Pool
{
    public string Hash;
    [HideInInspector]
    public int Count;
    public GameObject[] Prefabs;
    [HideInInspector]
    public List<MonoBehaviour> Objects;
}
