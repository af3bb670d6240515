// Stands in for 2D Toolkit's tk2dUIItem: a button; the host's `click PATH` presses and releases it with Click().
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnRelease;
	public event Action OnClick;
	public event Action<tk2dUIItem> OnClickUIItem;
	public event Action<tk2dUIItem> OnReleaseUIItem;

	// Wired in the scene (the host's builders): the method is sent to sendMessageTarget with this item.
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	// A tap on the button, in tk2d's order: press, then on release the click (events, then the wired method),
	// then the release events. A disabled item or an inactive object ignores it; returns whether it was taken.
	public bool Click()
	{
		if (!enabled || !gameObject.activeInHierarchy) return false;
		try
		{
			if (OnDown != null) OnDown();
			if (OnClick != null) OnClick();
			if (OnClickUIItem != null) OnClickUIItem(this);
			if (sendMessageTarget != null && SendMessageOnClickMethodName.Length > 0
				&& !Messages.Send(sendMessageTarget, SendMessageOnClickMethodName, this))
				Engine.LogError("SendMessage " + SendMessageOnClickMethodName + " has no receiver!");
			if (OnRelease != null) OnRelease();
			if (OnReleaseUIItem != null) OnReleaseUIItem(this);
		}
		catch (Exception e) { Engine.LogException(e); }   // as in Unity: logged, the rest of the tap is skipped
		return true;
	}
}
