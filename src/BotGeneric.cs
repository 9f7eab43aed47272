/*
 * A base for bot components. It holds move and rotation speeds and a BotBehavior delegate field,
 * and offers empty virtual normal, fall and win hooks for subclasses to override.
 */
using UnityEngine;

public class BotGeneric : MonoBehaviour {

	protected float mMoveSpeed;
	protected float mRotateSpeed;

	protected BotBehaviorDelegate BotBehavior;
	protected delegate void BotBehaviorDelegate();

	#region virual Methods

	protected virtual void NormalBehavior(){

	}

	protected virtual void FallBehavior(){

	}
	
	protected virtual void WinBehavior(){

	}

	#endregion // virual Methods
}
