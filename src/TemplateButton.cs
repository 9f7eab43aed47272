/*
 * Runs the onpress expression when OnPress(true) arrives and can lock the underlying button for a
 * delay afterwards. Setup reads the expression, the optional enable state and the delay, and wraps
 * whichever button component is present in an adapter. OnPress runs the expression and, if a delay
 * is set, disables the button until EnableButtonInvoke restores it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TemplateButton : TemplateBase
{
    private ButtonAdapterBase mButton;
	private IExpression mOnPress;
    private List<TemplateParameter> mParameters;
    /// <summary>
    /// Stays zero unless a delay attribute parses; a failed parse also leaves zero, so the button
    /// is never locked.
    /// </summary>
    private TimeSpan mDelay;
	
	public TemplateButton()
    {		
	}
	
	public override void OnSetup(UTXmlParser.Tag tag)
	{
        UTXmlParser.Attribute attributeOnPress = tag.FindAttribute("onpress");
		if (attributeOnPress != null)
		{			
            mOnPress = Expression.Create(this, attributeOnPress.Value);
		}

        UTXmlParser.Attribute attributeEnable = tag.FindAttribute("enable");
        if (attributeEnable != null && attributeEnable.Value.IsBoolean())
        {
            gameObject.SetActive(attributeEnable.Value.AsBoolean().Value);
        }

        UTXmlParser.Attribute attributeDelay = tag.FindAttribute("delay");
        // Uses the TimeSpan.TryParse format: "00:00:02" is two seconds, while a bare "2" means two
        // days.
        if (attributeDelay != null && !TimeSpan.TryParse(attributeDelay.Value, out mDelay))
        {
            Debug.LogError("TemplateButton - please specify correct 'delay' attribute");
        }
        
        // UIButton takes precedence if both components exist; with neither, the delay has no
        // effect.
        if (gameObject.HasComponent<UIButton>())
        {
            mButton = new ButtonAdapter(gameObject.GetComponent<UIButton>());
        }
        else if (gameObject.HasComponent<UIImageButton>())
        {
            mButton = new ImageButtonAdapter(gameObject.GetComponent<UIImageButton>());
        }
	}

	private void OnPress(bool isPressed)
	{
        // Acts only on press-down and only while this component is enabled; release calls are
        // ignored.
        if (enabled && isPressed)
        {
            if (mOnPress != null)
            {
                mOnPress.Execute();
            }

            if (mButton != null && mDelay.Ticks > 0)
            {
                // Example: a delay of 00:00:02 disables the button at the press and enables it
                // again two seconds later.
                mButton.IsEnabled = false;
                Invoke("EnableButtonInvoke", (float)mDelay.TotalSeconds);
            }
        }
	}

    private void EnableButtonInvoke()
    {
        if (mButton != null)
        {
            mButton.IsEnabled = true;
        }
    }

    abstract class ButtonAdapterBase
    {
        public abstract bool IsEnabled { get; set; }
    }

    class ImageButtonAdapter : ButtonAdapterBase
    {
        private UIImageButton mButton;
        public ImageButtonAdapter(UIImageButton button)
        {
            mButton = button;
        }

        public override bool IsEnabled
        {
            get
            {
                return mButton.isEnabled;

            }
            set
            {
                mButton.isEnabled = value;
            }
        }

    }

    class ButtonAdapter : ButtonAdapterBase
    {
        private UIButton mButton;

        public ButtonAdapter(UIButton button)
        {
            mButton = button;
        }

        public override bool IsEnabled
        {
            get
            {
                return mButton.isEnabled;

            }
            set
            {
                mButton.isEnabled = value;
            }
        }
    }
}
