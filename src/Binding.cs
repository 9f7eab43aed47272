/*
 * Keeps two parameters in step. Each parameter's change event copies its new value into the other.
 * ApplyPrimary and ApplySecondary force a one-way copy on demand.
 */
using UnityEngine;

public class Binding
{
	private IParameter mPrimary;
	private IParameter mSecondary;
	
	public Binding(IParameter primary, IParameter secondary)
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
	
	//--------------------------------------
	// Callback functions.
	//-------------------------------------
	
	// OnPrimaryChanged.
	//
	private void OnPrimaryChanged(IParameter parameter)
	{
		// The inequality test writes only when the values differ. If setting Value raises
		// OnChange, the copy back from the other side then finds them equal, and the exchange
		// stops after one round.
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
}
