/*
 * Fades the scene between day and night by stepping the directional light's color and
 * RenderSettings.reflectionIntensity by a fixed amount per tick. ChangeTimesOfDay picks day for
 * odd levels and night for even ones, cancels the opposite loop, runs the first step and plays the
 * matching music. Each OnDay or OnNight step reschedules itself with Invoke every speedInvoke
 * seconds until both light and reflection reach their targets.
 */
using UnityEngine;

public class DayAndNightController : MonoBehaviour {

    public static DayAndNightController Instance;

    public Light DirectionalLight;

    /// <summary>
    /// Only the light's red channel is compared with these targets; green and blue move by the same
    /// step but are never checked.
    /// </summary>
    [Range(0f,1f)]
    public float ColorRGBDay = 1f;

    [Range(0f, 1f)]
    public float ColorRGBNight = 0.1f;

    [Range(0f, 1f)]
    public float ReflectionIntensityNight = 0.35f;

    [Range(0f, 1f)]
    public float ReflectionIntensityDay = 0.5f;

    /// <summary>
    /// Added to or subtracted from each of r, g and b per tick; going from 0.1 to 1 at 0.1 per step
    /// takes about nine ticks.
    /// </summary>
    public float SpeedChangeColor = 0.1f;

    public float SpeedChangeReflectionIntencivity = 0.1f;

    public float speedInvoke = 0.02f;

    void Awake()
    {
        Instance = this;
    
    }

    public void ChangeTimesOfDay()
    {
        
        // Level 3 gives day and level 4 gives night; level 0 counts as even and gives night.
        var level = GUIWrapper.Instance.ParameterLevel.ValueAsInteger;

        if (level % 2 ==1)
        {
            CancelInvoke("OnNight");
            OnDay();
            GUIWrapper.Instance.MusicGP_1.Play();
            
        }
        else 
        {
            CancelInvoke("OnDay");
            OnNight();
            GUIWrapper.Instance.MusicGP_2.Play();
            
        }
    
    }

    private void OnDay()
    {
        // Each tick adds a full step with no clamp, so r can end above ColorRGBDay, for example
        // 0.95 + 0.1 = 1.05.
        if (DirectionalLight.color.r < ColorRGBDay)
        {
          DirectionalLight.color = (new Color(DirectionalLight.color.r + SpeedChangeColor, DirectionalLight.color.g + SpeedChangeColor, DirectionalLight.color.b + SpeedChangeColor));
        
        }

        if (RenderSettings.reflectionIntensity < ReflectionIntensityDay)
        {
            RenderSettings.reflectionIntensity += SpeedChangeReflectionIntencivity;
           
        }


        // The loop stops only when both targets are met; if either is still short, another tick is
        // scheduled.
        if (DirectionalLight.color.r >= ColorRGBDay && RenderSettings.reflectionIntensity >= ReflectionIntensityDay)
        {
            
            CancelInvoke("OnDay");
        }
        else Invoke("OnDay", speedInvoke);
    }

    /// <summary>
    /// The mirror of OnDay. ChangeTimesOfDay cancels the other loop first, so the two never fight.
    /// </summary>
    private void OnNight()
    {
        if (DirectionalLight.color.r > ColorRGBNight)
        {

            DirectionalLight.color = (new Color(DirectionalLight.color.r - SpeedChangeColor, DirectionalLight.color.g - SpeedChangeColor, DirectionalLight.color.b - SpeedChangeColor));
        }

        if (RenderSettings.reflectionIntensity > ReflectionIntensityNight)
        {
            RenderSettings.reflectionIntensity -= SpeedChangeReflectionIntencivity;

        }

        // Same two-part stop test as OnDay, with the comparisons reversed.
        if (DirectionalLight.color.r <= ColorRGBNight && RenderSettings.reflectionIntensity <= ReflectionIntensityNight)
        {
            CancelInvoke("OnNight");
        }
        else Invoke("OnNight", speedInvoke);
    }

    

  }
