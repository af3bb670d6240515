/*
 * Boots the game, then checks SPLASH is loaded half a second later.
 */
using UnityEngine;
using Xunit;

// Boot (J01).
public class EngineBootTests
{
	[Fact]
	public void Boot_GoSplash_asks_for_SPLASH()
	{
		Play.Start();
		Play.Wait(0.5f);
		Assert.Equal("SPLASH", Application.loadedLevelName);
	}
}
