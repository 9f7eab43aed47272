using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Delayed actions on Timer's game clock, which stops while paused, unlike Unity's Invoke.
/// </summary>
public class PauseControll : MonoBehaviour
{
	GameObject[] PausableObject;

	[HideInInspector]
	public LinkedList <InvokeObject> invokeObj = new LinkedList <InvokeObject>();


	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Space)) 
		{
			Timer.Instance.SetPause(false);
		}

		if (Input.GetKeyDown (KeyCode.AltGr)) 
		{
			Timer.Instance.SetPause(true);
		}

        // Only removes entries keyed on this controller itself.
        if (Input.GetKeyDown (KeyCode.X)) 
		{
            CancelInvokeTimer(this);
		}
	}

	void FixedUpdate()
	{
		if (Timer.Instance.Pause) 
		{
			return;
		}
        LinkedListNode<InvokeObject> nextNode = invokeObj.First;
        while (nextNode != null)
        {
            LinkedListNode<InvokeObject> node = nextNode;
            // Next is read before the callback, which may add or remove entries; an entry removed
            // by an earlier callback is no longer in the list and ends this step's scan.
            nextNode = nextNode.Next;
            if (node.List == null)
            {
                break;
            }
            // The list is sorted by time, so the first entry not yet due ends the scan.
            if (node.Value.timer > Timer.Instance.time) 
			{
				break;
			}
            if (node.Value.InvokeBeviour == null)
            {
                invokeObj.Remove(node.Value);
            } else 
            {
                node.Value.InvokeBeviour();
                invokeObj.Remove(node.Value);
            }

        }
	}
    // добавление в sorted linked list
    public void InvokeTimer(MonoBehaviour mono, Action action, float timeToWait)
    {
		float timeToExcute = timeToWait + GetTime();
		// Вставляем в таймер с конца
		for (LinkedListNode<InvokeObject> node = invokeObj.Last; node != null; node = node.Previous) 
		{
			// Searches from the end, since new deadlines are usually latest; equal times go after
			// existing ones, so order of scheduling is kept.
			if (node.Value.timer < timeToExcute) 
			{
			    //  если список непустой и новое значение > 
			    // вставляем новый узел после элемента prev
				invokeObj.AddAfter (node, new InvokeObject (mono, action, timeToExcute));
				return;
			}
		}
		invokeObj.AddFirst (new InvokeObject (mono, action, timeToExcute));
    }

    public void InvokeTimer(GameObject gameObj, Action action, float timeToWait)
    {
		float timeToExcute = timeToWait + GetTime();
		// Вставляем в таймер с конца
		for (LinkedListNode<InvokeObject> node = invokeObj.Last; node != null; node = node.Previous) 
		{
			if (node.Value.timer < timeToExcute) 
			{
				//  если список непустой и новое значение > 
				// вставляем новый узел после элемента prev
				invokeObj.AddAfter (node, new InvokeObject (gameObj, action, timeToExcute));
				return;
			}
		}
		invokeObj.AddFirst (new InvokeObject (gameObj, action, timeToExcute));
    }

    public void CancelInvokeTimer(MonoBehaviour mono)
    {
        LinkedListNode<InvokeObject> nextNode = invokeObj.First;
        while (nextNode != null)
        {
            LinkedListNode<InvokeObject> node = nextNode;
            nextNode = nextNode.Next;
            // Only entries registered with the MonoBehaviour overload carry Mono, so this never
            // removes GameObject-keyed entries, and vice versa.
            if (node.Value.Mono == mono)
            {
                invokeObj.Remove(node);
            }
        }
    }

    public void CancelInvokeTimer(GameObject gameObj)
    {
        LinkedListNode<InvokeObject> nextNode = invokeObj.First;
        while (nextNode != null)
        {
            LinkedListNode<InvokeObject> node = nextNode;
            nextNode = nextNode.Next;
            if (node.Value.GameObj == gameObj)
            {
                invokeObj.Remove(node);
            }
        }
    }

    public void CancelInvokeTimer()
	{
		invokeObj.Clear ();
	}

    public float GetTime()
    {
        return Timer.Instance.time;
    }
}
