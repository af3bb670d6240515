using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Xunit;

// Rules of the add-on stand-ins that the game's jobs rest on.
public class AddOnRulesTests
{
	class Receiver : MonoBehaviour
	{
		public List<string> calls = new List<string>();
		void OnButton(tk2dUIItem item) { calls.Add("OnButton " + item.name); }
	}

	[Fact]
	public void TweenArrivesAndCompletesOnRealTimeWhenTimeIsStopped()
	{
		Engine.Init();
		var real = new GameObject("real");
		var scaled = new GameObject("scaled");
		bool done = false;
		Time.timeScale = 0;
		LeanTween.moveLocalX(real, 10, 0.5f).setUseEstimatedTime(true).setOnComplete(() => done = true);
		LeanTween.moveLocalX(scaled, 10, 0.5f);

		Engine.Run(0.25f);
		Assert.InRange(real.transform.localPosition.x, 4f, 6f);
		Assert.False(done);
		Assert.True(LeanTween.isTweening(real));

		Engine.Run(0.3f);
		Assert.Equal(10f, real.transform.localPosition.x);
		Assert.True(done);
		Assert.False(LeanTween.isTweening(real));
		Assert.Equal(0f, scaled.transform.localPosition.x);   // game time stood still
	}

	[Fact]
	public void ClickFiresEventsThenTheWiredMethod()
	{
		Engine.Init();
		var button = new GameObject("OK").AddComponent<tk2dUIItem>();
		var target = new GameObject("Popup").AddComponent<Receiver>();
		var calls = target.calls;
		button.OnDown += () => calls.Add("OnDown");
		button.OnClick += () => calls.Add("OnClick");
		button.OnClickUIItem += item => calls.Add("OnClickUIItem");
		button.OnReleaseUIItem += item => calls.Add("OnReleaseUIItem");
		button.sendMessageTarget = target.gameObject;
		button.SendMessageOnClickMethodName = "OnButton";

		Assert.True(button.Click());
		Assert.Equal(new[] { "OnDown", "OnClick", "OnClickUIItem", "OnButton OK", "OnReleaseUIItem" }, calls);

		calls.Clear();
		button.enabled = false;
		Assert.False(button.Click());
		button.enabled = true;
		button.gameObject.SetActive(false);
		Assert.False(button.Click());
		Assert.Empty(calls);
	}

	[Fact]
	public void SpineTrackEndsAfterItsDuration()
	{
		Engine.Init();
		var spine = new GameObject("fx").AddComponent<SkeletonAnimation>();
		spine.animationDurations["animation"] = 0.5f;
		int ended = 0;
		spine.state.End += entry => ended++;
		spine.state.SetAnimation(0, "animation", false);

		Engine.Run(0.4f);
		Assert.Equal(0, ended);
		Engine.Run(0.2f);
		Assert.Equal(1, ended);
		Engine.Run(1f);
		Assert.Equal(1, ended);
	}
}
