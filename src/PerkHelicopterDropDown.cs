/*
 * A perk that sends a drop-down helicopter to a touched front node. Touch down records the
 * NodeFront under the touch as mTarget. Touch up activates the perk if that node is still valid,
 * so the node picked at press time is the one used. Activate unsubscribes both handlers, marks the
 * slot used, sets up a pooled HelicopterDropDownController on the node, asks Perks to reset and
 * destroys the perk.
 */
using UnityEngine;

public class PerkHelicopterDropDown : PerkGeneric {
	public override void Init(PerkSlot slot)
    {
        mType = PerksTypes.Target;
		State = PerksStates.Init;
		mTarget = null;
        this.slot = slot;
		Wait();
	}
    public override void SetTarget()
    {
        State = PerksStates.SetTarget;
        InputController.Instance.OnTouchDown += OnTouchDown;
        InputController.Instance.OnTouchUp += OnTouchUp;
	}
	
    
    public override void Activate()
    {
        AchievementsController.Instance.UpParameterUsedThePerksHit();

        InputController.Instance.OnTouchDown -= OnTouchDown;
        InputController.Instance.OnTouchUp -= OnTouchUp;
        slot.SetUsingState();
        State = PerksStates.Activate;
        // Init, the pressed node and the dropping state are applied in that order.
        HelicopterDropDownController helicopter = PoolManagerHelicopter.Instance.GetObject<HelicopterDropDownController>();
        helicopter.SetInitState();
        helicopter.SetPressedNode((NodeFront)mTarget);
        helicopter.SetDroppingState();
		Perks.Instance.InvokeResetPerk();
        Destroy();
    }

	void OnDisable()
	{
        // Detaches both handlers on any deactivation, including the one Destroy causes.
        InputController.Instance.OnTouchDown -= OnTouchDown;
        InputController.Instance.OnTouchUp -= OnTouchUp;
	}

    void OnTouchDown()
    {
        mTarget = GetNodeObject(InputController.ActiveObjects);
        if (!IsNodeValide((NodeFront)mTarget))
        {
            return;
        }

        
    }
	void OnTouchUp()
	{
        // A missing or invalid node leaves the perk waiting for another press and release.
        if (!IsNodeValide((NodeFront)mTarget))
        {
            return;
        }
        Activate();
    }

    NodeFront GetNodeObject(GameObject[] objectsArray)
    {
        foreach (GameObject touchedObject in objectsArray)
        {
            // The first touched object that carries a NodeFront wins, and objects without one are
            // skipped. No match returns null.
            NodeFront node = touchedObject.GetComponent<Collider>().gameObject.GetComponent<NodeFront>();
            if (node != null)
            {
                return node;
            }
        }
        return null;
    }

    bool IsNodeValide(NodeFront currentObject)
    {
        // A node counts only if it exists, its Index passes NodeFront.IsNodeValid and it is in the
        // normal state.
        if (currentObject == null || NodeFront.IsNodeValid(currentObject.Index) == false || !currentObject.IsNormalState())
        {
            return false;
        }
        return true;
    }
}
