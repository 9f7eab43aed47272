/// <summary>
/// Ties an expression to a TemplateTimer and keeps an on/off flag for it in a TemplateStorage.
/// OnSetup finds the owning timer. It then uses the storage named by the "storage" attribute, or
/// else the timer's own storage. Next it builds the "action" expression and loads the flag. Run
/// executes the expression only while the flag is set, and a flag with no stored key starts as
/// active.
/// </summary>
public class TemplateTimerAction : TemplateBase
{
    TemplateTimer mTimer;
    TemplateStorage mStorage;
    IExpression mAction = null;
    bool mIsActive = false;

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        ResolveTimer();

        var paramStorage = Tag.FindAttribute("storage");
        if (paramStorage != null)
        {
            mStorage = TemplateRoot.Instance.FindTemplate<TemplateStorage>(paramStorage.Value);

            if (mStorage == null)
                UnityEngine.Debug.LogError("TemplateTimerAction - please specify correct parameter: storage");
        }
        else
        {
            mStorage = mTimer.Storage;
        }

        var paramAction = Tag.FindAttribute("action");
        if (paramAction != null)
        {
            mAction = Expression.Create(this, paramAction.Value);
        }
        else
        {
            UnityEngine.Debug.LogError("TemplateTimerAction - parameter reqired: action");
        }

        SetActive();
    }

    // Public

    public bool IsActive
    {
        get { return mIsActive; }
        // Writing the flag also saves it under StorageName: a timer storage name "bonus" and this
        // object named "spawn" give the key "bonus.spawn", which SetActive reads back.
        set { mIsActive = value; mStorage.SetValue(StorageName, value); }
    }

    public void Run()
    {
        if (IsActive)
        {
            mAction.Execute();
        }
    }

    // Private

    string StorageName
    {
        get
        {
            ResolveTimer();
            return string.Join(".", new string[] { mTimer.StorageName, name });
        }
    }

    void SetActive()
    {
        if (mStorage.HasKey(StorageName))
        {
            // The stored value is cast straight to bool, so whatever is saved under this key must
            // be a boolean.
            mIsActive = (bool)mStorage.GetValue(StorageName);
        }
        else
        {
            mIsActive = true;
        }
    }

    void ResolveTimer()
    {
        if (mTimer == null)
        {
            mTimer = ResolveTemplate<TemplateTimer>();
        }
    }
}
