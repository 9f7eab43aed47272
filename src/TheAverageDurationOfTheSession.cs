/*
 * ProcessSaveTimeSession writes Time.time as a string under Key in PlayerPrefs, then reschedules
 * itself every TimeSaveSession seconds.
 */
using UnityEngine;

public class TheAverageDurationOfTheSession : MonoBehaviour
{
    public string Key = "SessionTime";

    public float TimeSaveSession = 2f;

    void ProcessSaveTimeSession()
    {
        PlayerPrefs.SetString(Key, Time.time.ToString());

        Invoke("ProcessSaveTimeSession", TimeSaveSession);
    }
}
