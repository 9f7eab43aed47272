/*
 * One entry of a PauseControll timer queue: the callback, the absolute Timer time it falls due,
 * and the MonoBehaviour or GameObject owner that cancellation matches on.
 */
using System;

using UnityEngine;

public class InvokeObject 
{
    public Action InvokeBeviour;
    public float timer;
    public MonoBehaviour Mono;
    public GameObject GameObj;
    public bool IsUsed;
    public InvokeObject(MonoBehaviour mono, Action action, float time)
    {
        InvokeBeviour = action;
        timer = time;
        Mono = mono;
    }

    public InvokeObject(GameObject gameObj, Action action, float time)
    {
        InvokeBeviour = action;
        timer = time;
        GameObj = gameObj;
    }
}
