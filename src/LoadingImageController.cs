/*
 * Plays AnimBackSpriteShow on animationBack when the component starts. LoadingScenes loads the
 * Screen scene synchronously, and DestroyObjectLoedingScene destroys MainObjectLoadingImage's
 * GameObject.
 */
using UnityEngine;

public class LoadingImageController : MonoBehaviour {

    public static LoadingImageController Instance;

	public Animation animationBack;

	public GameObject MainObjectLoadingImage;


    void Awake()
    {
        Instance = this;
       
    }


    public void ShowLoadingImage()
    {
        animationBack.Play("AnimBackSpriteShow");
    
    }

    private void LoadingScenes()
    {
        Application.LoadLevel("Screen");
    }

    private void DestroyObjectLoedingScene()
    {
       Destroy(MainObjectLoadingImage.gameObject);
    }

    void Start()
    {
        ShowLoadingImage();
    }
    
}
