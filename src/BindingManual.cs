/*
 * Pairs a primary and a secondary parameter without subscribing to their change events. Values
 * move only when ApplyPrimary copies primary into secondary or ApplySecondary copies the other
 * way.
 */
using System;
using UnityEngine;

public class BindingManual : IDisposable, IBinding
{
	private IParameter mPrimary;
	private IParameter mSecondary;
	
	public BindingManual(IParameter primary, IParameter secondary)
	{
		// Only the references are stored; the parameters' events are not touched.
		mPrimary = primary;
		mSecondary = secondary;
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
		// This is a one-way copy; nothing flows back into the primary afterwards.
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
	}
	
	//----------------------------------------
	// Destructor.
	//----------------------------------------
	
	// Finalizer.
	//
	~BindingManual()
	{
		Dispose();
	}
}
