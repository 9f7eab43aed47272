/*
 * Plays an audio clip through NGUITools.PlaySound at a volume taken from its tag. OnSetup fetches
 * the clip from the TemplateResource cache by name. It takes the volume from a literal float or
 * integer, or from a TemplateParameter found through the root. The overload is chosen from the
 * volume's type at each Play, so a bound parameter's current value is used.
 */
using UnityEngine;

/// <summary>
/// TemplateSound - provides access to NGUI sound component
/// </summary>
public class TemplateSound : TemplateBase
{
    /// <summary>
    /// Audio clip
    /// </summary>
    private AudioClip mAudioClip;

    /// <summary>
    /// Volume
    /// </summary>
    private IParameter mVolume = new ParameterBase() { Value = 1f };

    public TemplateSound()
    {
    }

    /// <summary>
    /// Initialize template
    /// </summary>
    public override void OnSetup(UTXmlParser.Tag tag)
    {
        // get audio clip
        var audioclip = tag.FindAttribute("audioclip");
        if (audioclip != null)
        {
            // AsAudio loads the clip through UTLoader on first access and caches it.
            mAudioClip = TemplateResource.FindResource(audioclip.Value).AsAudio;
        }

        // get volume
        var parameterOrValue = tag.FindAttribute("volume");
        if (parameterOrValue != null)
        {
            // volume is value
            if (parameterOrValue.Value.IsFloat())
            {
                // Literal volumes become fixed parameters; "0.5" is float and "1" is integer.
                mVolume = new ParameterBase() { Value = parameterOrValue.Value.AsFloat() };
            }
            else if (parameterOrValue.Value.IsInteger())
            {
                mVolume = new ParameterBase() { Value = parameterOrValue.Value.AsInteger() };
            }
            else // volume is parameter
            {
                // Text that is neither number is treated as a template name.
                mVolume = TemplateRoot.Instance.FindTemplate<TemplateParameter>(parameterOrValue.Value);
            }
        }

        // parameter
        var parameter = tag.FindAttribute("parameter");
        // Read after "volume", so a "parameter" attribute overrides it.
        if (parameter != null)
        {
			// find parameter
            mVolume = TemplateRoot.Instance.FindTemplate<TemplateParameter>(parameter.Value);
        }
    }

    /// <summary>
    /// Play NGUI sound
    /// </summary>
    public void Play()
    {
        if (mAudioClip == null)
        {
            var audioclip = Tag.FindAttribute("audioclip");
            Debug.LogError(string.Format("TemplateSound: couldn't found audioclip '{0}'", audioclip != null ? audioclip.Value : name));
        }

		// Without either attribute, the default float volume of 1 is used.
		if (mVolume.IsInteger)
		{
			NGUITools.PlaySound(mAudioClip, mVolume.ValueAsInteger);
		}
		else if (mVolume.IsFloat)
		{
			NGUITools.PlaySound(mAudioClip, mVolume.ValueAsFloat);
		}
		else
		{
			Debug.LogError(string.Format("TemplateSound: volume parameter has incorrect type '{0}'", Tag.FindAttribute("volume").Value));
		}
	}
}
