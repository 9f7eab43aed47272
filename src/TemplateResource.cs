using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// TemplateResource - class provides access to resources which are loaded via UTLoader.
/// </summary>
public class TemplateResource : TemplateBase
{
    /// <summary>
    /// Path to the resource file
    /// </summary>
    private string mResourceFile;

    /// <summary>
    /// True - is the cache actual
    /// </summary>
    private bool mIsUpdated;

    private AnimationClip mAnimation;
    private Texture2D    mTexture;
    private AudioClip    mAudio;
    private TextAsset    mText;

    public enum ResourceType
    {
        Unknown    = 0,
        Animation  = 1,
        Texture    = 2,
        Audio      = 3,
        Text       = 4,
    };

    /// <summary>
    /// Cache to find resources by name
    /// </summary>
	private static Dictionary<string, TemplateResource> mResourceCache = new Dictionary<string, TemplateResource>();

	public TemplateResource()
	{
	}

	/// <summary>
	/// Load specified resource
	/// </summary>
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		// get resource file path
		var file = Tag.FindAttribute("file");
		if (file != null) {
			// The path is the text before the first dot and the type comes from the text after the
			// last dot, so "ui.icon.png" loads "ui" as a texture.
			Type = ParseResourceType(file.Value, out mResourceFile);
			// save resource template to find by name
			mResourceCache[name] = this;
		}
	}

	/// <summary>
	/// Returns resource type
	/// </summary>
	public ResourceType Type{ get; private set; }

    /// <summary>
    /// Returns resource as animation clip
    /// </summary>
    public AnimationClip AsAnimation
    {
        get
        {
			UpdateChache();
            return mAnimation;
        }
    }

    /// <summary>
    /// Returns resource as texture
    /// </summary>
    public Texture2D AsTexture
    {
        get
        {
			UpdateChache();
            return mTexture;
        }
    }

    /// <summary>
    /// Returns resource as audio clip
    /// </summary>
    public AudioClip AsAudio
    {
        get
        {
			UpdateChache();
            return mAudio;
        }
    }

    /// <summary>
    /// Returns resource as text asset
    /// </summary>
    public TextAsset AsText
    {
        get
        {
			UpdateChache();
            return mText;
        }
    }
	
	/// <summary>
	/// Returns resource template by name
	/// </summary>
	public static TemplateResource FindResource(string name)
	{
		// A missing name logs an error and returns null, so callers chaining .AsAudio or similar
		// will throw.
		if(mResourceCache.ContainsKey(name))
		{
			return mResourceCache[name];
		}

		Debug.LogError(string.Format("ResourceTemplate - couldn't find resource: {0}", name));
		return null;
	}
	
	/// <summary>
	/// Returns resource type and path to the resource
	/// </summary>
	private ResourceType ParseResourceType(string file, out string resourceFileName)
	{
		// A file with no dot at all is logged and left as Unknown with an empty path.
		if(file.Contains('.'))
		{
			var values = file.Split(new string[]{"."}, StringSplitOptions.RemoveEmptyEntries);
			resourceFileName = values.First();
            // The extension match is case sensitive, so "PNG" falls through to Unknown.
            switch (values.Last())
			{
				  case "jpg" :
				  case "bmp":
				  case "png":
				  case "dds":
				  case "tga":
				  case "psd":
					return ResourceType.Texture;
				case "anim":
					return ResourceType.Animation;
				  case "mp3":
				  case "ogg":
				  case "wav":
					return ResourceType.Audio;
                case "txt":
					return ResourceType.Text;
                default:break;
			}
			Debug.LogError( string.Format("ResourceTemplate - unsupported resource extension {0} of the resource {1}", values.Last(),name) );
			return ResourceType.Unknown;
		}
		Debug.LogError( string.Format("ResourceTemplate - incorrect resource extension {0} of the resource {1}", file,name) );
		resourceFileName = string.Empty;
		return ResourceType.Unknown;
	}
	
	/// <summary>
	/// Checks if the cache is actual and load the resource
	/// </summary>
	private void UpdateChache()
	{
        // Loading happens once, on first access through any As* getter; later calls return the
        // cached object.
        if (mIsUpdated)
        {
            return;
        }

		// load resource depend on type
        switch (Type)
        {
            case ResourceType.Animation:
                mAnimation = UTLoader.Load<AnimationClip>(mResourceFile);
                mIsUpdated = true;
                break;
            case ResourceType.Texture:
                mTexture = UTLoader.Load<Texture2D>(mResourceFile);
                mIsUpdated = true;
                break;
            case ResourceType.Audio:
                mAudio = UTLoader.Load<AudioClip>(mResourceFile);
                mIsUpdated = true;
                break;
            case ResourceType.Text:
                mText = UTLoader.Load<TextAsset>(mResourceFile);
                mIsUpdated = true;
                break;
        };
	}
}
