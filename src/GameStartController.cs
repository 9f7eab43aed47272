/*
 * Holds a scene-wide Instance and pauses or resumes the "Number" clip of the object's Animation
 * through its playback speed, and forwards tutorial display to TutorialsController.
 */
using UnityEngine;

public class GameStartController : MonoBehaviour
{
	public static GameStartController Instance;
    private Animation anim;

    public void ShowTutorial()
    {
        TutorialsController.Instance.TutorialPanicAnimalsOrSmashDownTheIce();
    }

    void Start()
    {
        anim = gameObject.GetComponent<Animation>();
    }

    void Awake()
    {
        Instance = this;
    }

    public void SetPauseReadyStadyGo(bool value)
    {
        if (value)
        {
            // Speed 0 holds the clip on its current frame, and 1 resumes normal playback.
            anim["Number"].speed = 0.0f;
        }
        else
        {
            anim["Number"].speed = 1.0f;
        }
    }
}
