using UnityEngine;

/// <summary>
/// The scenes before the game: the preloader, "Prehistory", "History" and "LoadImage". Each builds
/// what its scene holds: the controller, its animations (with the events that move the chain on)
/// and the collider the player presses.
/// </summary>
public static class IntroScenes
{
    public const string First = "PreLoading";

    /// <summary>The preloader plays its show animation, whose events sound and move on.</summary>
    public static void PreLoading()
    {
        GameObject go = Build.Node("PreLoadingScreen");
        PreLoadingScreenController controller = Build.Add<PreLoadingScreenController>(go);
        controller.anim = Build.Legacy(go, "AnimationShowPreloader", 3f, 0.5f, "PlaySound", 3f, "NextScene");
        Build.Legacy(go, "AnimationHidePreloader", 1f);
        controller.anim.playAutomatically = true;
        controller.Sound = Build.Add<AudioSource>(go);
        controller.Sound.playOnAwake = false;
        controller.Sound.clip = Resources.Load<AudioClip>("Sounds/Preloader");
    }

    public static void Prehistory()
    {
        Build.Add<SceneLoad>("SceneLoad");
    }

    /// <summary>The story picture; a press on its collider hides it and loads "LoadImage".</summary>
    public static void History()
    {
        GameObject root = Build.Node("UI Root");
        TemplateRoot templates = Build.Add<TemplateRoot>(root);
        templates.Configuration = Resources.Load<TextAsset>("History");

        GameObject background = Build.Node("Background", root.transform);
        Build.Add<HistoryController>(background).AnimBackground = Build.Legacy(background, "BackgroundAnimationHide", 1f);

        GameObject camera = Build.Node("Camera", root.transform);
        Build.Add<Camera>(camera).orthographic = true;
        camera.GetComponent<Camera>().orthographicSize = 1f;
        camera.transform.position = new Vector3(0, 0, -10);
        Build.Add<UICamera>(camera);

        // The press anywhere on the picture reaches this collider, which covers the screen.
        GameObject button = Build.Node("ButtonHistory", root.transform);
        BoxCollider collider = Build.Box(button, new Vector3(4, 2, 1));
        Build.Add<ButtonHistory>(button);
        Build.Add<OffColliderHistory>(button).HistoryCollider = collider;
    }

    /// <summary>The loading picture; the end of its show animation loads the game scene.</summary>
    public static void LoadImage()
    {
        GameObject go = Build.Node("LoadingImage");
        GameObject picture = Build.Node("LoadingPicture", go.transform);
        LoadingImageController controller = Build.Add<LoadingImageController>(go);
        controller.MainObjectLoadingImage = picture;
        controller.animationBack = Build.Legacy(go, "AnimBackSpriteShow", 2f, 1.9f, "DestroyObjectLoedingScene", 2f, "LoadingScenes");
    }
}
