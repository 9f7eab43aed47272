/*
 * Sets the UITexture on its game object to the texture that UTLoader loads from the "image" path
 * at setup. A failed load logs an error and leaves the current texture unchanged.
 */
using UnityEngine;

public class TemplateTexture : TemplateBase
{
	/// <summary>
	/// UITexture reference
	/// </summary>
	private UITexture mTexture;

	public TemplateTexture()
	{
	}

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		mTexture = gameObject.GetComponent<UITexture>();

		// set image if image was set up
        var image = Tag.FindAttribute("image");
        if (image != null)
        {
            var texture = UTLoader.Load<Texture2D>(image.Value);
			if (texture != null)
			{
				mTexture.mainTexture = texture;
			}
			else
			{
				Debug.LogError(string.Format("TemplateTexture - couldn't load image '{0}' via template '{1}'", image.Value, name));
			}
        }
	}
}
