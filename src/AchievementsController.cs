/*
 * Turns nine game counters into achievement reports. Init looks up each counter as a
 * TemplateParameter on TemplateRoot by the Parameter URL strings. It subscribes one handler per
 * counter to OnChange, then zeroes every counter when RestartParametersAchievements is set. Each
 * handler checks its counter against five level thresholds through CheckAchievement, which reports
 * a level's market URL when the count equals the threshold. The Up methods add one to a counter,
 * and OnDestroy removes the subscriptions. Init must run before any Up or reset call, because
 * those use the fields it fills.
 */
using UnityEngine;

public class AchievementsController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to this component, so if several exist the last one to wake is the one callers
    /// reach.
    /// </summary>
    static public AchievementsController Instance;

    /// <summary>
    /// Read only in Init; when true, every counter is set to 0 after the handlers are attached, so
    /// achievement progress starts over.
    /// </summary>
    public bool RestartParametersAchievements;

    /// <summary>
    /// Each achievement level pairs a market URL, passed to Report, with a threshold count;
    /// Defender levels follow the DeathPoachers counter. All thresholds default to 10 and can be
    /// changed in the Inspector. CheckAchievement tests equality, so levels that share a threshold
    /// are reported together: with the defaults, all five Defender levels are reported at the
    /// moment the counter reaches 10.
    /// </summary>
    public string URLMarketAchievementDefenderlevel1 = "Defender.level.1";
    public int СonditionMarketAchievementDefenderlevel1 = 10;
    public string URLMarketAchievementDefenderlevel2 = "Defender.level.2";
    public int СonditionMarketAchievementDefenderlevel2 = 10;
    public string URLMarketAchievementDefenderlevel3 = "Defender.level.3";
    public int СonditionMarketAchievementDefenderlevel3 = 10;
    public string URLMarketAchievementDefenderlevel4 = "Defender.level.4";
    public int СonditionMarketAchievementDefenderlevel4 = 10;
    public string URLMarketAchievementDefenderlevel5 = "Defender.level.5";
    public int СonditionMarketAchievementDefenderlevel5 = 10;

    /// <summary>
    /// Savior levels are checked against the RescuedAnimals counter.
    /// </summary>
    public string URLMarketAchievementSaviorlevel1 = "Savior.level.1";
    public int СonditionMarketAchievementSaviorlevel1 = 10;
    public string URLMarketAchievementSaviorlevel2 = "Savior.level.2";
    public int СonditionMarketAchievementSaviorlevel2 = 10;
    public string URLMarketAchievementSaviorlevel3 = "Savior.level.3";
    public int СonditionMarketAchievementSaviorlevel3 = 10;
    public string URLMarketAchievementSaviorlevel4 = "Savior.level.4";
    public int СonditionMarketAchievementSaviorlevel4 = 10;
    public string URLMarketAchievementSaviorlevel5 = "Savior.level.5";
    public int СonditionMarketAchievementSaviorlevel5 = 10;

    /// <summary>
    /// Resistant levels are checked against the LivedDays counter, which this class writes only in
    /// ResetParameterAchivements.
    /// </summary>
    public string URLMarketAchievementResistantlevel1 = "Resistant.level.1";
    public int СonditionMarketAchievementResistantlevel1 = 10;
    public string URLMarketAchievementResistantlevel2 = "Resistant.level.2";
    public int СonditionMarketAchievementResistantlevel2 = 10;
    public string URLMarketAchievementResistantlevel3 = "Resistant.level.3";
    public int СonditionMarketAchievementResistantlevel3 = 10;
    public string URLMarketAchievementResistantlevel4 = "Resistant.level.4";
    public int СonditionMarketAchievementResistantlevel4 = 10;
    public string URLMarketAchievementResistantlevel5 = "Resistant.level.5";
    public int СonditionMarketAchievementResistantlevel5 = 10;

    /// <summary>
    /// Sociable levels are checked against the ForPosts counter.
    /// </summary>
    public string URLMarketAchievementSociablelevel1 = "Sociable.level.1";
    public int СonditionMarketAchievementSociablelevel1 = 10;
    public string URLMarketAchievementSociablelevel2 = "Sociable.level.2";
    public int СonditionMarketAchievementSociablelevel2 = 10;
    public string URLMarketAchievementSociablelevel3 = "Sociable.level.3";
    public int СonditionMarketAchievementSociablelevel3 = 10;
    public string URLMarketAchievementSociablelevel4 = "Sociable.level.4";
    public int СonditionMarketAchievementSociablelevel4 = 10;
    public string URLMarketAchievementSociablelevel5 = "Sociable.level.5";
    public int СonditionMarketAchievementSociablelevel5 = 10;

    /// <summary>
    /// PerkDevert levels are checked against the UsedThePerksDivert counter.
    /// </summary>
    public string URLMarketAchievementPerkDevertlevel1 = "Perk.Devert.level.1";
    public int СonditionMarketAchievementPerkDevertlevel1 = 10;
    public string URLMarketAchievementPerkDevertlevel2 = "Perk.Devert.level.2";
    public int СonditionMarketAchievementPerkDevertlevel2 = 10;
    public string URLMarketAchievementPerkDevertlevel3 = "Perk.Devert.level.3";
    public int СonditionMarketAchievementPerkDevertlevel3 = 10;
    public string URLMarketAchievementPerkDevertlevel4 = "Perk.Devert.level.4";
    public int СonditionMarketAchievementPerkDevertlevel4 = 10;
    public string URLMarketAchievementPerkDevertlevel5 = "Perk.Devert.level.5";
    public int СonditionMarketAchievementPerkDevertlevel5 = 10;

    /// <summary>
    /// PerkHit levels are checked against the UsedThePerksHit counter.
    /// </summary>
    public string URLMarketAchievementPerkHitlevel1 = "Perk.Hit.level.1";
    public int СonditionMarketAchievementPerkHitlevel1 = 10;
    public string URLMarketAchievementPerkHitlevel2 = "Perk.Hit.level.2";
    public int СonditionMarketAchievementPerkHitlevel2 = 10;
    public string URLMarketAchievementPerkHitlevel3 = "Perk.Hit.level.3";
    public int СonditionMarketAchievementPerkHitlevel3 = 10;
    public string URLMarketAchievementPerkHitlevel4 = "Perk.Hit.level.4";
    public int СonditionMarketAchievementPerkHitlevel4 = 10;
    public string URLMarketAchievementPerkHitlevel5 = "Perk.Hit.level.5";
    public int СonditionMarketAchievementPerkHitlevel5 = 10;

    /// <summary>
    /// PerkKey levels are checked against the UsedThePerksKey counter.
    /// </summary>
    public string URLMarketAchievementPerkKeylevel1 = "Perk.Key.level.1";
    public int СonditionMarketAchievementPerkKeylevel1 = 10;
    public string URLMarketAchievementPerkKeylevel2 = "Perk.Key.level.2";
    public int СonditionMarketAchievementPerkKeylevel2 = 10;
    public string URLMarketAchievementPerkKeylevel3 = "Perk.Key.level.3";
    public int СonditionMarketAchievementPerkKeylevel3 = 10;
    public string URLMarketAchievementPerkKeylevel4 = "Perk.Key.level.4";
    public int СonditionMarketAchievementPerkKeylevel4 = 10;
    public string URLMarketAchievementPerkKeylevel5 = "Perk.Key.level.5";
    public int СonditionMarketAchievementPerkKeylevel5 = 10;

    /// <summary>
    /// PerkBlizzard levels are checked against the UsedThePerksBlizzard counter.
    /// </summary>
    public string URLMarketAchievementPerkBlizzardlevel1 = "Perk.Blizzard.level.1";
    public int СonditionMarketAchievementPerkBlizzardlevel1 = 10;
    public string URLMarketAchievementPerkBlizzardlevel2 = "Perk.Blizzard.level.2";
    public int СonditionMarketAchievementPerkBlizzardlevel2 = 10;
    public string URLMarketAchievementPerkBlizzardlevel3 = "Perk.Blizzard.level.3";
    public int СonditionMarketAchievementPerkBlizzardlevel3 = 10;
    public string URLMarketAchievementPerkBlizzardlevel4 = "Perk.Blizzard.level.4";
    public int СonditionMarketAchievementPerkBlizzardlevel4 = 10;
    public string URLMarketAchievementPerkBlizzardlevel5 = "Perk.Blizzard.level.5";
    public int СonditionMarketAchievementPerkBlizzardlevel5 = 10;

    /// <summary>
    /// PerkHelp levels are checked against the UsedThePerksHelp counter.
    /// </summary>
    public string URLMarketAchievementPerkHelplevel1 = "Perk.Help.level.1";
    public int СonditionMarketAchievementPerkHelplevel1 = 10;
    public string URLMarketAchievementPerkHelplevel2 = "Perk.Help.level.2";
    public int СonditionMarketAchievementPerkHelplevel2 = 10;
    public string URLMarketAchievementPerkHelplevel3 = "Perk.Help.level.3";
    public int СonditionMarketAchievementPerkHelplevel3 = 10;
    public string URLMarketAchievementPerkHelplevel4 = "Perk.Help.level.4";
    public int СonditionMarketAchievementPerkHelplevel4 = 10;
    public string URLMarketAchievementPerkHelplevel5 = "Perk.Help.level.5";
    public int СonditionMarketAchievementPerkHelplevel5 = 10;

    /// <summary>
    /// Hidden from the Inspector and assigned by InitParameters from TemplateRoot. The handlers,
    /// the Up methods and the reset all go through these fields, so each of them depends on Init
    /// having run.
    /// </summary>
    [HideInInspector]
    public TemplateParameter ParameterDeathPoachers;
    [HideInInspector]
    public TemplateParameter ParameterRescuedAnimals;
    [HideInInspector]
    public TemplateParameter ParameterLivedDays;
    [HideInInspector]
    public TemplateParameter ParameterUsedThePerksDivert;
    [HideInInspector]
    public TemplateParameter ParameterUsedThePerksHit;
    [HideInInspector]
    public TemplateParameter ParameterUsedThePerksKey;
    [HideInInspector]
    public TemplateParameter ParameterUsedThePerksBlizzard;
    [HideInInspector]
    public TemplateParameter ParameterUsedThePerksHelp;
    [HideInInspector]
    public TemplateParameter ParameterForPosts;

    /// <summary>
    /// Only publishes Instance; the counter lookups wait for Init, so Awake never touches
    /// TemplateRoot.
    /// </summary>
    void Awake()
    {
        Instance = this;
        
    }

    /// <summary>
    /// Must be called from outside, since Awake does not call it. The order is required:
    /// InitParameters assigns the fields that ResetParameterAchivements writes, so the reset cannot
    /// come first.
    /// </summary>
    public void Init()
    {
        InitParameters();
        
        // The reset comes after subscription. If writing Value raises OnChange, each handler runs
        // with 0, which matches none of the default thresholds of 10 and reports nothing.
        if (RestartParametersAchievements)
        {
            ResetParameterAchivements();
        }

        // Sent once the counters are looked up and any reset is done.
        TemplateMarket.OutMessage("init");


    }

    /// <summary>
    /// Looks up each counter by its URLParameter string and subscribes its handler in the same
    /// step. FindTemplate's result is used without a null check, so if a lookup returns null the
    /// following += throws and the counters after it stay unassigned. A second call would add each
    /// handler again, so one change would be checked, and possibly reported, twice.
    /// </summary>
    private void InitParameters()
    {
        ParameterDeathPoachers = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterDeathPoachers);
        ParameterDeathPoachers.OnChange += ChangeParameterDeathPoachers;
        ParameterRescuedAnimals = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterRescuedAnimals);
        ParameterRescuedAnimals.OnChange += ChangeParameterRescuedAnimals;
        ParameterLivedDays = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterLivedDays);
        ParameterLivedDays.OnChange += ChangeParameterLivedDays;
        ParameterUsedThePerksDivert = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterUsedThePerksDivert);
        ParameterUsedThePerksDivert.OnChange += ChangeParameterUsedThePerksDivert;
        ParameterUsedThePerksHit = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterUsedThePerksHit);
        ParameterUsedThePerksHit.OnChange += ChangeParameterUsedThePerksHit;
        ParameterUsedThePerksKey = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterUsedThePerksKey);
        ParameterUsedThePerksKey.OnChange += ChangeParameterUsedThePerksKey;
        ParameterUsedThePerksBlizzard = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterUsedThePerksBlizzard);
        ParameterUsedThePerksBlizzard.OnChange += ChangeParameterUsedThePerksBlizzard;
        ParameterUsedThePerksHelp = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterUsedThePerksHelp);
        ParameterUsedThePerksHelp.OnChange += ChangeParameterUsedThePerksHelp;
        ParameterForPosts = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterForPosts);
        ParameterForPosts.OnChange += ChangeParameterForPosts;
    }

    /// <summary>
    /// Removes the nine handlers added by InitParameters, so the parameters stop calling into this
    /// component. The null checks let a component destroyed before Init skip fields that were never
    /// assigned.
    /// </summary>
    public void OnDestroy()
    {
        if (ParameterDeathPoachers != null) ParameterDeathPoachers.OnChange -= ChangeParameterDeathPoachers;
        if (ParameterRescuedAnimals != null) ParameterRescuedAnimals.OnChange -= ChangeParameterRescuedAnimals;
        if (ParameterLivedDays != null) ParameterLivedDays.OnChange -= ChangeParameterLivedDays;
        if (ParameterUsedThePerksDivert != null) ParameterUsedThePerksDivert.OnChange -= ChangeParameterUsedThePerksDivert;
        if (ParameterUsedThePerksHit != null) ParameterUsedThePerksHit.OnChange -= ChangeParameterUsedThePerksHit;
        if (ParameterUsedThePerksKey != null) ParameterUsedThePerksKey.OnChange -= ChangeParameterUsedThePerksKey;
        if (ParameterUsedThePerksBlizzard != null) ParameterUsedThePerksBlizzard.OnChange -= ChangeParameterUsedThePerksBlizzard;
        if (ParameterUsedThePerksHelp != null) ParameterUsedThePerksHelp.OnChange -= ChangeParameterUsedThePerksHelp;        
        if (ParameterForPosts != null) ParameterForPosts.OnChange -= ChangeParameterForPosts;
    }

    /// <summary>
    /// Reports URL with 100f only when value equals condition exactly. With condition 10, a value
    /// of 10 reports while 9 or 11 do nothing, and a counter set straight from 9 to 12 skips the
    /// level. A counter that is reset and climbs back to the threshold reports again. The market
    /// component is looked up by type on every call rather than kept in a field.
    /// </summary>
    private void CheckAchievement(int value, string URL, int condition)
    {
        var market = TemplateRoot.Instance.FindTemplate<TemplateMarketAchievements>();
        if (value == condition) market.Report(URL, 100f);
    }

    /// <summary>
    /// Ignores its argument and reads the field it was subscribed on, then tests that one count
    /// against all five Defender thresholds in order.
    /// </summary>
    private void ChangeParameterDeathPoachers(IParameter parameter)
    {
        var count = ParameterDeathPoachers.ValueAsInteger;
        CheckAchievement(count, URLMarketAchievementDefenderlevel1, СonditionMarketAchievementDefenderlevel1);
        CheckAchievement(count, URLMarketAchievementDefenderlevel2, СonditionMarketAchievementDefenderlevel2);
        CheckAchievement(count, URLMarketAchievementDefenderlevel3, СonditionMarketAchievementDefenderlevel3);
        CheckAchievement(count, URLMarketAchievementDefenderlevel4, СonditionMarketAchievementDefenderlevel4);
        CheckAchievement(count, URLMarketAchievementDefenderlevel5, СonditionMarketAchievementDefenderlevel5);
    }

    /// <summary>
    /// Same pattern for rescued animals and the Savior levels.
    /// </summary>
    private void ChangeParameterRescuedAnimals(IParameter parameter)
    {
        var count = ParameterRescuedAnimals.ValueAsInteger;
        CheckAchievement(count, URLMarketAchievementSaviorlevel1, СonditionMarketAchievementSaviorlevel1);
        CheckAchievement(count, URLMarketAchievementSaviorlevel2, СonditionMarketAchievementSaviorlevel2);
        CheckAchievement(count, URLMarketAchievementSaviorlevel3, СonditionMarketAchievementSaviorlevel3);
        CheckAchievement(count, URLMarketAchievementSaviorlevel4, СonditionMarketAchievementSaviorlevel4);
        CheckAchievement(count, URLMarketAchievementSaviorlevel5, СonditionMarketAchievementSaviorlevel5);
    }

    /// <summary>
    /// Same pattern for lived days and the Resistant levels.
    /// </summary>
    private void ChangeParameterLivedDays(IParameter parameter)
    {
        var count = ParameterLivedDays.ValueAsInteger;
        CheckAchievement(count, URLMarketAchievementResistantlevel1, СonditionMarketAchievementResistantlevel1);
        CheckAchievement(count, URLMarketAchievementResistantlevel2, СonditionMarketAchievementResistantlevel2);
        CheckAchievement(count, URLMarketAchievementResistantlevel3, СonditionMarketAchievementResistantlevel3);
        CheckAchievement(count, URLMarketAchievementResistantlevel4, СonditionMarketAchievementResistantlevel4);
        CheckAchievement(count, URLMarketAchievementResistantlevel5, СonditionMarketAchievementResistantlevel5);
    }

    /// <summary>
    /// Same pattern for the ForPosts counter and the Sociable levels.
    /// </summary>
    void ChangeParameterForPosts(IParameter parameter)
    {
        var count = ParameterForPosts.ValueAsInteger;
        CheckAchievement(count, URLMarketAchievementSociablelevel1, СonditionMarketAchievementSociablelevel1);
        CheckAchievement(count, URLMarketAchievementSociablelevel2, СonditionMarketAchievementSociablelevel2);
        CheckAchievement(count, URLMarketAchievementSociablelevel3, СonditionMarketAchievementSociablelevel3);
        CheckAchievement(count, URLMarketAchievementSociablelevel4, СonditionMarketAchievementSociablelevel4);
        CheckAchievement(count, URLMarketAchievementSociablelevel5, СonditionMarketAchievementSociablelevel5);
    }

    /// <summary>
    /// Same pattern for the Divert perk counter and the PerkDevert levels.
    /// </summary>
    private void ChangeParameterUsedThePerksDivert(IParameter parameter)
    {
        var count = ParameterUsedThePerksDivert.ValueAsInteger;
        CheckAchievement(count, URLMarketAchievementPerkDevertlevel1, СonditionMarketAchievementPerkDevertlevel1);
        CheckAchievement(count, URLMarketAchievementPerkDevertlevel2, СonditionMarketAchievementPerkDevertlevel2);
        CheckAchievement(count, URLMarketAchievementPerkDevertlevel3, СonditionMarketAchievementPerkDevertlevel3);
        CheckAchievement(count, URLMarketAchievementPerkDevertlevel4, СonditionMarketAchievementPerkDevertlevel4);
        CheckAchievement(count, URLMarketAchievementPerkDevertlevel5, СonditionMarketAchievementPerkDevertlevel5);
    }

    /// <summary>
    /// Same pattern for the Hit perk counter and the PerkHit levels.
    /// </summary>
    private void ChangeParameterUsedThePerksHit(IParameter parameter)
    {
        var count = ParameterUsedThePerksHit.ValueAsInteger;
        CheckAchievement(count, URLMarketAchievementPerkHitlevel1, СonditionMarketAchievementPerkHitlevel1);
        CheckAchievement(count, URLMarketAchievementPerkHitlevel2, СonditionMarketAchievementPerkHitlevel2);
        CheckAchievement(count, URLMarketAchievementPerkHitlevel3, СonditionMarketAchievementPerkHitlevel3);
        CheckAchievement(count, URLMarketAchievementPerkHitlevel4, СonditionMarketAchievementPerkHitlevel4);
        CheckAchievement(count, URLMarketAchievementPerkHitlevel5, СonditionMarketAchievementPerkHitlevel5);
    }

    /// <summary>
    /// Same pattern for the Key perk counter and the PerkKey levels.
    /// </summary>
    private void ChangeParameterUsedThePerksKey(IParameter parameter)
    {
        var count = ParameterUsedThePerksKey.ValueAsInteger;
        CheckAchievement(count, URLMarketAchievementPerkKeylevel1, СonditionMarketAchievementPerkKeylevel1);
        CheckAchievement(count, URLMarketAchievementPerkKeylevel2, СonditionMarketAchievementPerkKeylevel2);
        CheckAchievement(count, URLMarketAchievementPerkKeylevel3, СonditionMarketAchievementPerkKeylevel3);
        CheckAchievement(count, URLMarketAchievementPerkKeylevel4, СonditionMarketAchievementPerkKeylevel4);
        CheckAchievement(count, URLMarketAchievementPerkKeylevel5, СonditionMarketAchievementPerkKeylevel5);
    }

    /// <summary>
    /// Same pattern for the Blizzard perk counter and the PerkBlizzard levels.
    /// </summary>
    private void ChangeParameterUsedThePerksBlizzard(IParameter parameter)
    {
        var count = ParameterUsedThePerksBlizzard.ValueAsInteger;
        CheckAchievement(count, URLMarketAchievementPerkBlizzardlevel1, СonditionMarketAchievementPerkBlizzardlevel1);
        CheckAchievement(count, URLMarketAchievementPerkBlizzardlevel2, СonditionMarketAchievementPerkBlizzardlevel2);
        CheckAchievement(count, URLMarketAchievementPerkBlizzardlevel3, СonditionMarketAchievementPerkBlizzardlevel3);
        CheckAchievement(count, URLMarketAchievementPerkBlizzardlevel4, СonditionMarketAchievementPerkBlizzardlevel4);
        CheckAchievement(count, URLMarketAchievementPerkBlizzardlevel5, СonditionMarketAchievementPerkBlizzardlevel5);
    }

    /// <summary>
    /// Same pattern for the Help perk counter and the PerkHelp levels.
    /// </summary>
    private void ChangeParameterUsedThePerksHelp(IParameter parameter)
    {
        var count = ParameterUsedThePerksHelp.ValueAsInteger;
        CheckAchievement(count, URLMarketAchievementPerkHelplevel1, СonditionMarketAchievementPerkHelplevel1);
        CheckAchievement(count, URLMarketAchievementPerkHelplevel2, СonditionMarketAchievementPerkHelplevel2);
        CheckAchievement(count, URLMarketAchievementPerkHelplevel3, СonditionMarketAchievementPerkHelplevel3);
        CheckAchievement(count, URLMarketAchievementPerkHelplevel4, СonditionMarketAchievementPerkHelplevel4);
        CheckAchievement(count, URLMarketAchievementPerkHelplevel5, СonditionMarketAchievementPerkHelplevel5);
    }


    /// <summary>
    /// Reads the current integer and writes back one more: 9 becomes 10, the count at which the
    /// default thresholds match. If Init has not assigned the field, this access fails.
    /// </summary>
    public void UpParameterDeathPoachers()
    {
        ParameterDeathPoachers.Value = ParameterDeathPoachers.ValueAsInteger +1;
    }

    /// <summary>
    /// Same increment for rescued animals; the remaining Up methods follow this shape for their own
    /// counters.
    /// </summary>
    public void UpParameterRescuedAnimals()
    {
        ParameterRescuedAnimals.Value = ParameterRescuedAnimals.ValueAsInteger + 1;
    }

    public void UpParameterUsedThePerksDivert()
    {
        ParameterUsedThePerksDivert.Value = ParameterUsedThePerksDivert.ValueAsInteger + 1;
    }

    public void UpParameterUsedThePerksHit()
    {
        ParameterUsedThePerksHit.Value = ParameterUsedThePerksHit.ValueAsInteger + 1;
    }

    public void UpParameterUsedThePerksKey()
    {
        ParameterUsedThePerksKey.Value = ParameterUsedThePerksKey.ValueAsInteger + 1;
    }

    public void UpParameterUsedThePerksBlizzard()
    {
        ParameterUsedThePerksBlizzard.Value = ParameterUsedThePerksBlizzard.ValueAsInteger + 1;
    }

    public void UpParameterUsedThePerksHelp()
    {
        ParameterUsedThePerksHelp.Value = ParameterUsedThePerksHelp.ValueAsInteger + 1;
    }

    public void UpParameterForPosts()
    {
        ParameterForPosts.Value = ParameterForPosts.ValueAsInteger + 1;
    }

    /// <summary>
    /// Writes 0 to all nine counters. Init calls it when RestartParametersAchievements is true, and
    /// it is public for other callers. After a reset, every threshold can be matched again as the
    /// counters climb.
    /// </summary>
    public void ResetParameterAchivements()
    {
        ParameterDeathPoachers.Value = 0;
        ParameterRescuedAnimals.Value = 0;
        ParameterLivedDays.Value = 0;
        ParameterUsedThePerksDivert.Value = 0;
        ParameterUsedThePerksHit.Value = 0;
        ParameterUsedThePerksKey.Value = 0;
        ParameterUsedThePerksBlizzard.Value = 0;
        ParameterUsedThePerksHelp.Value = 0;
        ParameterForPosts.Value = 0;
    }

    /// <summary>
    /// Lookup keys for InitParameters. Although they are declared last, their initializers run when
    /// the component is created, before Awake or Init, so the lookups see them. Inspector values
    /// replace these defaults.
    /// </summary>
    public string URLParameterDeathPoachers = "Parameter.DeathPoachers";
    public string URLParameterRescuedAnimals = "Parameter.RescuedAnimals";
    public string URLParameterLivedDays = "Parameter.LivedDays";
    public string URLParameterUsedThePerksDivert = "Parameter.UsedThePerksDivert";
    public string URLParameterUsedThePerksHit = "Parameter.UsedThePerksHit";
    public string URLParameterUsedThePerksKey = "Parameter.UsedThePerksKey";
    public string URLParameterUsedThePerksBlizzard = "Parameter.UsedThePerksBlizzard";
    public string URLParameterUsedThePerksHelp = "Parameter.UsedThePerksHelp";
    public string URLParameterForPosts = "Parameter.ForPosts";
}
