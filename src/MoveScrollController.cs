/*
 * Scrolls a UIScrollView by a fixed Offset when the market's left or right button notifier fires,
 * subscribing in Start and unsubscribing on destroy.
 */
using UnityEngine;

public class MoveScrollController : MonoBehaviour
{
	public UIScrollView View;
	public float Offset = 2.4f;

    private TemplateNotifier mButtonLeft;
    private TemplateNotifier mButtonRight;
    public string NotifierButtonLeft = "Gameplay.Market.ButtonLeft";
    public string NotifierButtonRight = "Gameplay.Market.ButtonRight";
  

	void Start ()
	{
		Init();
	}

	void Init()
	{
		mButtonLeft = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(NotifierButtonLeft);
		mButtonLeft.OnNotify += ChangePositionScrollLeft;
		mButtonRight = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(NotifierButtonRight);
		mButtonRight.OnNotify += ChangePositionScrollRight;
	}

	void ChangePositionScrollLeft(IParameter parameter)
	{
		// Left scrolls by the negated Offset, -2.4 by default, and right by +2.4.
		View.Scroll(- Offset);
	}

	void ChangePositionScrollRight(IParameter parameter)
	{
        View.Scroll(Offset);
	}

	void OnDestroy()
	{
		// Guards against destruction before Start has assigned the notifiers.
		if(mButtonLeft != null)
		{
			mButtonLeft.OnNotify -= ChangePositionScrollLeft;
		}
	
		if(mButtonRight != null)
		{
			mButtonRight.OnNotify -= ChangePositionScrollRight;
		}
	}
}
