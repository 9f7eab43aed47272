/*
 * Disables HistoryCollider when the notifier named by NotifireCollider fires; nothing here turns
 * it back on, and the handler is removed on destroy.
 */
using UnityEngine;

public class OffColliderHistory : MonoBehaviour
{
    public BoxCollider HistoryCollider;
    private TemplateNotifier mNotifierColliderOff;
    public string NotifireCollider = "Gameplay.Collider.Off";

    void Start ()
    {
        mNotifierColliderOff = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(NotifireCollider);
        mNotifierColliderOff.OnNotify += OffCollider;
    }

    private void OffCollider(IParameter parameter)
    {
        HistoryCollider.enabled = false;
    }

    public void OnDestroy()
    {
        if (mNotifierColliderOff != null)
            mNotifierColliderOff.OnNotify -= OffCollider;
    }
}
