/*
 * Moves a collectible pickup through init, emersion, normal and obtaining phases, and each phase
 * setter leaves exactly one of four flags true. Enabling the pickup runs SetInitState, which binds
 * the matching PerkManager and the 2D camera, subscribes to touch-down and starts the emersion
 * animation. A touch on this pickup either sends a heart toward the lives display or claims a perk
 * slot and flies the pickup there. Each FixedUpdate runs the current behaviour delegate unless the
 * timer is paused, and reaching the target deactivates the object.
 */
using UnityEngine;

public class Bonus : MonoBehaviour {

    public float HeightAppearance = 0.5f;
    public bool IsEmersion;
    public bool IsNormal;
    public bool IsObtaining;
    public bool IsInit;

    private string mTrigger = "Init";
    /// <summary>
    /// Current per-step behaviour run by FixedUpdate: Stay, FlyToSlot or MoveUp.
    /// </summary>
    private System.Action BonusBehaviour;
    private float mMoveSpeed = 4.5f;

    public GameObject MeshBonus;
    private Animator mAnimator;

    public GameObject ParticleSystem;
    private PerkManager mPerkManager;
    private PerkSlot mSlot;
    public ManagerType TypeOfPerk;
    public string HashOfPerk;
    private Camera Camera2D;
    private Vector3 NeedPosition;
    private Vector3 Direction;
    /// <summary>
    /// Stop threshold for FlyToSlot, set to the gap between the overshot target and the real slot,
    /// which is normally 2 units.
    /// </summary>
    private float mDistantionFromSlot;


    void OnDisable () {
		// Shifts the mesh 10 units down in Y on each disable.
		MeshBonus.transform.position = new Vector3(
		MeshBonus.transform.position.x,
		MeshBonus.transform.position.y-10,
		MeshBonus.transform.position.z);
        // Pairs with the subscription in SetInitState so an inactive pickup stops reacting to
        // touches.
        InputController.Instance.OnTouchDown -= SetObtainingState;
    }


    void OnEnable () {
        SetInitState();
    }


    public void SetPosition (Vector3 offset) {
        transform.position = new Vector3(offset.x, offset.y + HeightAppearance, offset.z);
    }

    public void SetInitState () {
        BonusBehaviour = Stay;
        mAnimator = gameObject.GetComponent<Animator>();
        mAnimator.enabled = true;
        // If several managers share TypeOfPerk, the last one in the returned array is kept.
        PerkManager[] perkManagers = FindObjectsOfType<PerkManager>();

        for (int i = 0; i < perkManagers.Length; i++) {
            if(perkManagers[i].TypeOfManager == TypeOfPerk)
                mPerkManager = perkManagers[i];
        }

        Camera2D = GameObject.Find("Camera").GetComponent<Camera>();

        mTrigger = "Init";
        InputController.Instance.OnTouchDown += SetObtainingState;

        IsEmersion = false;
        IsNormal = false;
        IsObtaining = false;
        IsInit = true;

        SetEmersionState();
    }


    public void SetEmersionState () {
        if (IsNormal || IsObtaining || IsEmersion || !IsInit)
            return;

        IsEmersion = true;
        IsNormal = false;
        IsObtaining = false;
        IsInit = false;

        ChangeAnimation("Emersion");
    }


    public void SetNormalState () {
        if (IsNormal || IsObtaining || !IsEmersion || IsInit)
            return;

        IsEmersion = false;
        IsNormal = true;
        IsObtaining = false;
        IsInit = false;

        PerkActiv();

        ParticleSystem.SetActive(false);
    }



    public void SetObtainingState () {
        bool isTouched = false;
        // The touch event is global; only touches whose hit list includes this object go further.
        foreach (GameObject touchedObject in InputController.ActiveObjects) {
            if (touchedObject == gameObject)
                isTouched = true;
        }
        if (!isTouched)
            return;

        if (IsObtaining)
            return;
        if(HashOfPerk == "Heart") {
            TakeHeart();
            return;
        }

        // GetEmptySlot may return null; a slot already full by count also plays the error sound.
        GameObject slot = mPerkManager.GetEmptySlot(HashOfPerk);

        if(slot != null)
            mSlot = slot.GetComponent<PerkSlot>();

        if(slot != null && mSlot.Count < mSlot.MaxCount) {
            NeedPosition = SlotPosition();

            Direction = NeedPosition - transform.position;

            // Overshoots 2 units past the slot: Lerp only approaches its target, so aiming beyond
            // the slot lets FlyToSlot cross its stop threshold near the slot itself.
            NeedPosition = NeedPosition + Direction.normalized * 2;


            mDistantionFromSlot = Vector3.Distance(NeedPosition, SlotPosition());

            BonusBehaviour = FlyToSlot;


            mSlot.AddPerk(HashOfPerk);
            PerksSaveController.Instance.RecordPerkInMemory(HashOfPerk);

            IsEmersion = false;
            IsNormal = false;
            IsObtaining = true;
            IsInit = false;
        } else {
            PlayErrorMusic();
        }
    }

    private void PlayErrorMusic () {
        AudioController.Instance.PlayAudio("ButtonClick3");
    }

    private Vector3 SlotPosition () {
        Vector3 slotPosition = mSlot.gameObject.transform.position;
        // Depth is half the vertical gap to the main camera, e.g. camera y 20 and pickup y 2 give
        // z 9; the 2D camera turns the slot into a screen point, which the main camera re-projects
        // at that depth.
        Vector3 slotAtDepth = new Vector3(slotPosition.x, slotPosition.y, (Camera.main.transform.position.y-transform.position.y)/2);
        Vector3 camPoint = mPerkManager.Camera2D.WorldToScreenPoint(slotAtDepth);
        return Camera.main.ScreenToWorldPoint(camPoint);
    }

    void Stay () { }

    void FlyToSlot () {
        float distantion = Vector3.Distance(transform.position, NeedPosition);

        // Inside FixedUpdate deltaTime is the fixed step, so at 0.02 s each step covers 9% of the
        // remaining distance (0.02 × 4.5).
        transform.position = Vector3.Lerp(transform.position, NeedPosition, Time.deltaTime * mMoveSpeed);

        if(distantion < mDistantionFromSlot) {
            BonusBehaviour = Stay;

            if(HashOfPerk == "Heart") {
                GUIController.Instance.UpLive();
            } else {
                mSlot.SetFullState();
            }

            gameObject.SetActive(false);
        }
    }

    void FixedUpdate() {
        if(Timer.Instance.Pause)
            return;

        BonusBehaviour();
    }

    void ChangeAnimation (string nameTrigger) {
        // Re-firing the current trigger is skipped, and the previous trigger is reset so it cannot
        // fire later.
        if (nameTrigger == mTrigger)
            return;
        if (mTrigger != string.Empty)
            mAnimator.ResetTrigger(mTrigger);
        mAnimator.SetTrigger(nameTrigger);
        mTrigger = nameTrigger;
    }

    void MoveUp () {

        float distantion = Vector3.Distance(transform.position, NeedPosition);

        transform.position = Vector3.Lerp(transform.position, NeedPosition, Time.deltaTime * mMoveSpeed);

        // Fixed 2.5-unit threshold: with the 2-unit overshoot from TakeHeart, the flight ends
        // about 0.5 units before the heart icon.
        if(distantion < 2.5f) {
            BonusBehaviour = Stay;
            GUIController.Instance.UpLive();
            gameObject.SetActive(false);
        }
    }

    void TakeHeart () {
        // A heart is taken only when fewer than one life remains; otherwise the error sound plays
        // and the pickup stays where it is.
        if(GUIController.Instance.GetLives() < 1) {

            LivesPosition livesPosition= FindObjectOfType<LivesPosition>();
            Vector3 heartPosition = livesPosition.transform.position;
            Vector3 heartAtDepth = new Vector3(heartPosition.x, heartPosition.y, (Camera.main.transform.position.y-transform.position.y)/2);
            Vector3 camPoint = mPerkManager.Camera2D.WorldToScreenPoint(heartAtDepth);
            Vector3 heartWorldPosition = Camera.main.ScreenToWorldPoint(camPoint);

            NeedPosition = heartWorldPosition;

            Direction = NeedPosition - transform.position;
            NeedPosition = NeedPosition + Direction.normalized * 2;

            mDistantionFromSlot = Vector3.Distance(transform.position, heartWorldPosition);

            BonusBehaviour = MoveUp;
        } else {
            PlayErrorMusic();
        }
    }

    //ЗВУК ПОЯВЛЕНИЯ ПЕРКА
    void AppearancePerk () {
        AudioController.Instance.PlayAudio("AppearancePerk");
    }

    //ЗВУК ПЕРКА 
    void PerkActiv () {
        AudioController.Instance.PlayAudio("PerkNormalState");
    }
}
