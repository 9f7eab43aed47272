/*
 * A PauseControll kept as one instance across scene loads. Instance finds it lazily, and Awake
 * keeps the first copy and destroys the GameObject of any other.
 */
using UnityEngine;

public class PerksPauseController : PauseControll 
{
    static PerksPauseController instance;
    public static PerksPauseController Instance
    {
        get
        {
            if (instance == null)
            {
                // The first read before any Awake falls back to a scene search.
                instance = FindObjectOfType<PerksPauseController>();
            }

            return instance;
        }
    }

    void Awake()
    {
        // Instance may already have found this one before its Awake.
        if (instance == null || instance == this)
        {
            instance = this;
            // Passing the component keeps its whole GameObject across scene loads.
            DontDestroyOnLoad(this);
        }
        else if (this != instance)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {

    }

}
