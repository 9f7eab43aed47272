/*
 * Starts loading the History scene asynchronously three seconds after Start.
 */
using UnityEngine;

public class SceneLoad : MonoBehaviour
{
    void Start()
    {
        Invoke("LoadScene", 3f);
    }

    private void LoadScene()
    {
        Application.LoadLevelAsync("History");
    }
}
