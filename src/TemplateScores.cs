/*
 * Counts numeric child parameters up from zero to their target values each time the menu is shown.
 * OnStart pairs each child TemplateParameter (the display) with the parameter of the same name
 * resolved from the parent (the source), and keeps only numeric sources. OnShown resets the
 * displays and restarts the animator. Update then writes animator output times the source value
 * into each display until playback ends, and finally writes the exact source values.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// TemplateScores - provides the tension in the points incrementation
/// </summary>
public class TemplateScores : TemplateMenu
{
	private List<KeyValuePair<TemplateParameter, TemplateParameter>> mParameters = new List<KeyValuePair<TemplateParameter, TemplateParameter>>();
	private UTAnimator mAnimator = new UTAnimator();
	
	public TemplateScores()
	{
	}
	
	/// <summary>
	/// Parse the template
	/// </summary>
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		var interpolation = tag.FindAttribute("interpolation");
		if (interpolation != null)
		{
			// The spline runs through (0,0) and (interpolation,1). The attribute value therefore
			// sets where the curve reaches its end.
			UTSplineInterpolator splineInterpolator = new UTSplineInterpolator();
			splineInterpolator.Add(0, 0);
			splineInterpolator.Add(interpolation.Value.AsFloat().Value, 1);
			mAnimator.Interpolator = splineInterpolator;
		}
		else
		{
			UTLinearInterpolator linearInterpolator = new UTLinearInterpolator();
			linearInterpolator.Add(0, 0);
			linearInterpolator.Add(1, 1);
			mAnimator.Interpolator = linearInterpolator;
		}
	}
	
	/// <summary>
	/// Setup animatable parameters
	/// </summary>
	public override void OnStart()
	{
		var templateParameters = this.GetChildrenTemplate<TemplateParameter>();
		
		foreach (var templateParameter in templateParameters)
		{
			// try to find parameter with the same name
			TemplateParameter parameter = Parent.ResolveTemplate<TemplateParameter>(templateParameter.name);
			
			// process parameter only if its value is integer/float
			if (parameter.IsFloat || parameter.IsInteger)
			{
				// Reset returns the same pair, so the display starts at zero before the first
				// show.
				mParameters.Add(Reset(new KeyValuePair<TemplateParameter, TemplateParameter>(parameter, templateParameter)));
			}
		}
	}
	
	/// <summary>
	/// Restart the animations
	/// </summary>
	public override void OnShown()
	{
		mParameters.ForEach(p =>
		                    {
		                    	Reset(p);
		                    });
		mAnimator.IsEnabled = true;
		mAnimator.Restart();
	}

	private void Update()
	{
		// Once playback has finished, the frame does nothing, and the final values stay as
		// written.
		if (!mAnimator.IsPlaing)
		{
			return;
		}
		mAnimator.Update(Time.deltaTime);

		// Checking again after the step catches the frame on which playback ends, and the else
		// branch then sets the exact targets.
		if (mAnimator.IsPlaing)
		{
			foreach (var parameters in mParameters)
			{
				if (parameters.Key.IsFloat)
				{
					parameters.Value.Value = mAnimator.Animate() * parameters.Key.ValueAsFloat;
				}
				else if (parameters.Key.IsInteger)
				{
					// Integer targets are rounded up: an animator output of 0.421 with a source of
					// 250 gives Ceil(105.25) = 106.
					parameters.Value.Value = Mathf.Ceil(mAnimator.Animate() * parameters.Key.ValueAsInteger);
				}
			}
		}
		else
		{
			foreach (var parameters in mParameters)
			{
				if (parameters.Key.IsFloat)
				{
					parameters.Value.Value = parameters.Key.ValueAsFloat;
				}
				else if (parameters.Key.IsInteger)
				{
					parameters.Value.Value = parameters.Key.ValueAsInteger;
				}
			}
		}
	}
	
	/// <summary>
	/// The pair holds references, so writing to Value changes the shared display parameter even
	/// though the pair itself is passed by value.
	/// </summary>
	private KeyValuePair<TemplateParameter, TemplateParameter> Reset(KeyValuePair<TemplateParameter, TemplateParameter> parameters)
	{
		if (parameters.Key.IsInteger)
		{
			parameters.Value.Value = 0;
		}
		else if (parameters.Value.IsInteger)
		{
			parameters.Value.Value = 0f;
		}
		
		return parameters;
	}
}
