// Stands in for 2D Toolkit's tk2dUIItem: a button; the host's `click PATH` presses and releases it with Click(),
// a drag presses it, moves the mouse over frames, then releases it.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnClick;
	public event Action<tk2dUIItem> OnClickUIItem;
	public event Action<tk2dUIItem> OnReleaseUIItem;

	// Wired in the scene (the host's builders): each method is sent to sendMessageTarget with this item.
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnClickMethodName = "";
	public string SendMessageOnReleaseMethodName = "";

	// A tap on the button, in tk2d's order: press, then on release the click (events, then the wired method),
	// then the release events. A disabled item or an inactive object ignores it; returns whether it was taken.
	public bool Click()
	{
		return Press() && Release();
	}

	// The finger goes down on the button.
	public bool Press()
	{
		if (!enabled || !gameObject.activeInHierarchy) return false;
		try
		{
			if (OnDown != null) OnDown();
			Wired(SendMessageOnDownMethodName);
		}
		catch (Exception e) { Engine.LogException(e); }
		return true;
	}

	// The finger lifts over the button: the click, then the release.
	public bool Release()
	{
		if (!enabled || !gameObject.activeInHierarchy) return false;
		try
		{
			if (OnClick != null) OnClick();
			if (OnClickUIItem != null) OnClickUIItem(this);
			Wired(SendMessageOnClickMethodName);
			if (OnReleaseUIItem != null) OnReleaseUIItem(this);
			Wired(SendMessageOnReleaseMethodName);
		}
		catch (Exception e) { Engine.LogException(e); }   // as in Unity: logged, the rest of the tap is skipped
		return true;
	}

	void Wired(string method)
	{
		if (sendMessageTarget != null && method.Length > 0 && !Messages.Send(sendMessageTarget, method, this))
			Engine.LogError("SendMessage " + method + " has no receiver!");
	}
}
