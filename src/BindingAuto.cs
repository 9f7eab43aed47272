/*
 * Links a primary and a secondary parameter both ways through their change events, as Binding
 * does. Dispose removes both change handlers, and the finalizer calls Dispose. The link therefore
 * ends once the object is disposed or finalized.
 */
using System;
using UnityEngine;

public class BindingAuto : IDisposable, IBinding
{
	private IParameter mPrimary;
	private IParameter mSecondary;
	
	public BindingAuto(IParameter primary, IParameter secondary)
	{
		mPrimary = primary;
		mPrimary.OnChange += OnPrimaryChanged;
		
		mSecondary = secondary;
		mSecondary.OnChange += OnSecondaryChanged;
	}
	
	//---------------------------------
	// Properties.
	//---------------------------------
	
	// Primary.
	//
	public IParameter Primary
	{
		get { return mPrimary; }
	}
	
	// Secondary.
	//
	public IParameter Secondary
	{
		get { return mSecondary; }
	}
	
	//------------------------------
	// Self functions.
	//------------------------------
	
	// ApplyPrimary.
	//
	public void ApplyPrimary()
	{
		Secondary.Value = Primary.Value;
	}
	
	// ApplySecondary.
	//
	public void ApplySecondary()
	{
		Primary.Value = Secondary.Value;
	}
	
	// Dispose.
	//
	public void Dispose()
	{
		// After both handlers are removed, a change to either parameter is no longer copied to the
		// other. ApplyPrimary and ApplySecondary still copy on request.
		mPrimary.OnChange -= OnPrimaryChanged;
		mSecondary.OnChange -= OnSecondaryChanged;
	}
	
	//--------------------------------------
	// Callback functions.
	//-------------------------------------
	
	// OnPrimaryChanged.
	//
	private void OnPrimaryChanged(IParameter parameter)
	{
		// This is the same guard as in Binding: writing only on a difference ends the
		// back-and-forth between the two handlers.
		if (mSecondary.Value != parameter.Value) {
			mSecondary.Value = parameter.Value;
		}
	}
	
	// OnSecondaryChanged.
	//
	private void OnSecondaryChanged(IParameter parameter)
	{
		if (mPrimary.Value != parameter.Value) {
			mPrimary.Value = parameter.Value;
		}
	}
	
	//----------------------------------------
	// Destructor.
	//----------------------------------------
	
	// Finalizer.
	//
	~BindingAuto()
	{
		Dispose();
	}
}
