/*
 * Demonstrates the template API on Start. It looks up a notifier, command, parameter, music and
 * sound by dotted names through TemplateRoot, executes the command, reads and sets the parameter,
 * plays the audio and subscribes two empty callbacks. OnDestroy removes the subscriptions so the
 * templates stop calling a destroyed component.
 */
using UnityEngine;

public class TemplateExample : MonoBehaviour {
	// Template callback
	private TemplateNotifier mTemplateNotifier;
	
	// Template command
	private TemplateCommand mTemplateCommand;
	
	// Template parameter
	private TemplateParameter mTemplateParameter;
	
	// Template music
	private TemplateMusic mTemplateMusic;
	
	// Template sound
	private TemplateSound mTemplateSound;
	
	// Use this for initialization
	void Start () {
		//--------------------------
		// Templates.
		//--------------------------
		
		// Notifier.
		mTemplateNotifier = TemplateRoot.Instance.FindTemplate<TemplateNotifier>("Gameplay.Start");
		mTemplateNotifier.OnNotify += CalledWhenNotificationReceived;
		
		// Command.
		mTemplateCommand = TemplateRoot.Instance.FindTemplate<TemplateCommand>("Command.Menu.Scores.Win.Show");
		mTemplateCommand.Execute();
		
		// Parameter.
		mTemplateParameter = TemplateRoot.Instance.FindTemplate<TemplateParameter>("Parameter.Gameplay.Progress");
		float progress = mTemplateParameter.ValueAsFloat;
		// The value is set before subscribing, so this assignment does not reach
		// CalledWhenParameterChanged.
		mTemplateParameter.Value = 0.1f;
		mTemplateParameter.OnChange += CalledWhenParameterChanged;
		
		// Music.
		mTemplateMusic = TemplateRoot.Instance.FindTemplate<TemplateMusic>("Music.Menu");
		mTemplateMusic.Play();
		
		// Sound.
		mTemplateSound = TemplateRoot.Instance.FindTemplate<TemplateSound>("Sound.Tap");
		mTemplateSound.Play();
	}
	
	//-----------------------------
	// Callback functions.
	//-----------------------------
	
	// CalledWhenNotificationReceived.
	//
	private void CalledWhenNotificationReceived(IParameter parameter)
	{
	}
	
	// CalledWhenParameterChanged.
	//
	private void CalledWhenParameterChanged(IParameter parameter)
	{
	}
	
	//-----------------------------
	// MonoBehaviour functions.
	//-----------------------------
	
	// OnDestroy.
	//
	private void OnDestroy()
	{
		// Notifier.
		if (mTemplateNotifier != null) {
			// The null checks cover a Start that never ran or stopped before assigning the field.
			mTemplateNotifier.OnNotify -= CalledWhenNotificationReceived;
		}
		
		// Parameter.
		if (mTemplateParameter != null) {
			mTemplateParameter.OnChange -= CalledWhenParameterChanged;
		}
	}
}
