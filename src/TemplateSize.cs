/*
 * Resizes its game object by the percentage width and height from its tag through UTResize. The
 * resize happens once OnStart has run and the component is enabled, and again on every later
 * OnEnable; a missing attribute leaves that size at zero.
 */
using UnityEngine;

public class TemplateSize : TemplateBase
{
	private int mWidth;
	private int mHeight;

	private bool mIsEnabled;
	private bool mIsStarted;
	
	public TemplateSize()
	{
	}

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		var height = tag.FindAttribute("height");
		if (height != null)
		{
			mHeight = height.Value.AsInteger().Value;
		}

		var width = tag.FindAttribute("width");
		if (width != null)
		{
			mWidth = width.Value.AsInteger().Value;
		}
	}

	public override void OnStart()
	{
		mIsStarted = true;
		if (mIsEnabled && mIsStarted)
		{
			UTResize.ResizePercentage(gameObject.transform, mWidth, mHeight);
		}
	}

	private void OnEnable()
	{
		mIsEnabled = true;
		if (mIsEnabled && mIsStarted)
		{
			UTResize.ResizePercentage(gameObject.transform, mWidth, mHeight);
		}
	}
}
