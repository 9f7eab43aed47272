/*
 * A PauseControll timer queue published through the static Instance when Awake runs.
 */
using UnityEngine;

public class HelicopterPauseController : PauseControll {
    public static HelicopterPauseController Instance;
    void Awake()
    {
        Instance = this;
    }
    void Update()
    {

    }

}
