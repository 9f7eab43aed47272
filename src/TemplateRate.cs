/*
 * Repeatedly runs a rate-the-app expression until the app is marked rated. OnSetup reads the
 * onrate expression, the storage, an optional span and the TemplateIdentity, then schedules OnRate
 * for 3 seconds later. OnRate runs the expression once at least span has passed since the stored
 * date, stores today's date, and schedules itself again. Every storage key starts with the
 * identity's ProductIdNormalized.
 */
using UnityEngine;

public class TemplateRate : TemplateBase
{
    private const float FIRST_RATE_SECONDS = 3f;
    /// <summary>
    /// 150 seconds between checks.
    /// </summary>
    private const float UPDATE_RATE_SECONDS = 2.5f * 60f;

    /////////////////
    // Properties
    /////////////////

    // признак была ли оценка или нет
    public bool IsRated 
    { 
        get 
        { 
            // Setting this to true stops the schedule at the next OnRate; the setter saves storage
            // at once.
            return mStorage.GetValue(mTemplateIdentity.ProductIdNormalized + ".rate.israted").AsBoolean();
        }
        set
        {
            mStorage.SetValue(mTemplateIdentity.ProductIdNormalized + ".rate.israted", value);
            mStorage.Save();
        }
    } 

    // хранилище, где сохраняется дата последнего предложения оценки
    private IStorage mStorage;

    // если срабатыает, то отдает к скачиванию магазин
    private IExpression mOnRate;

    // кэш для того, чтобы получить ProductId
    private TemplateIdentity mTemplateIdentity;

    // минимальный интервал между предложениями оценки
    private System.TimeSpan mSpan = new System.TimeSpan(1, 0, 0, 0);

    // Use this for initialization
    public override void OnSetup(UTXmlParser.Tag tag)
    {
        var onrate = Tag.FindAttribute("onrate");
        if (onrate != null)
        {
            mOnRate = Expression.Create(this, onrate.Value);
            if (mOnRate == null)
            {
                Debug.LogError("TemplateRate - please specify correct parameter: onrate");
            }
        }
        else
        {
            Debug.LogError("TemplateRate - parameter reqired: onrate");
        }

        var storage = Tag.FindAttribute("storage");
        if (storage != null)
        {
            mStorage = TemplateRoot.Instance.FindTemplate<TemplateStorage>(storage.Value);
            if (mStorage == null)
            {
                Debug.LogError("TemplateRate - please specify correct parameter: storage");
            }
        }
        else
        {
            Debug.LogError("TemplateRate - parameter reqired: storage");
        }

        // The default is one day; the text is parsed by TimeSpan.TryParse, so "2.00:00:00" means
        // two days, and invalid text keeps the default.
        var span = Tag.FindAttribute("span");
        if (span != null)
        {
            System.TimeSpan parsedSpan = new System.TimeSpan();
            if (System.TimeSpan.TryParse(span.Value, out parsedSpan))
            {
                mSpan = parsedSpan;
            }
            else
            {
                Debug.LogError("TemplateRate - please specify correct parameter: span");
            }
        }

        mTemplateIdentity = Root.FindTemplate<TemplateIdentity>();
        if (mTemplateIdentity == null)
        {
            Debug.LogError("TemplateRate - TemplateIdentity required!");
        }

        Invoke("OnRate", FIRST_RATE_SECONDS);
    }

    void OnRate()
    {
        if (IsRated)
        {
            // This branch does not schedule again, so the checks end here.
            CancelInvoke("OnRate");
        }
        else
        {
            // The stored date has no time, so it means midnight. A date of yesterday checked at
            // 09:00 gives 33 hours, which meets a one-day span. On the first run the date is
            // initialized to today, so a one-day span cannot fire that day.
            var delta = System.DateTime.Now - LoadUpdateDate(mStorage);

            if (delta >= mSpan)
            {
                mOnRate.Execute();

                SaveUpdateDate(mStorage);
            }

            // Scheduled again whether or not the expression ran.
            Invoke("OnRate", UPDATE_RATE_SECONDS);
        }
    }

    /// <summary>
    /// Only the year, month and day are kept; the time of day is lost.
    /// </summary>
    private void SaveUpdateDate(IStorage storage)
    {
        System.DateTime now = System.DateTime.Now;

        storage.SetValue(mTemplateIdentity.ProductIdNormalized + ".rate.update.year", now.Year);
        storage.SetValue(mTemplateIdentity.ProductIdNormalized + ".rate.update.month", now.Month);
        storage.SetValue(mTemplateIdentity.ProductIdNormalized + ".rate.update.day", now.Day);

        storage.Save();
    }

    private System.DateTime LoadUpdateDate(IStorage storage)
    {
        // With no stored date yet, today is stored first so the reads below find values.
        if (!storage.HasKey(mTemplateIdentity.ProductIdNormalized + ".rate.update.year"))
        {
            SaveUpdateDate(storage);
        }

        int year = storage.GetValue(mTemplateIdentity.ProductIdNormalized + ".rate.update.year").AsInteger();
        int month = storage.GetValue(mTemplateIdentity.ProductIdNormalized + ".rate.update.month").AsInteger();
        int day = storage.GetValue(mTemplateIdentity.ProductIdNormalized + ".rate.update.day").AsInteger();

        return new System.DateTime(year, month, day);
    }
}
