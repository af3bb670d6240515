// INITSCENE: the first scene; GoSplash sends the player on to SPLASH.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterInitScene()
		{
			Engine.RegisterScene("INITSCENE", () => Make("GoSplash").AddComponent<GoSplash>());
		}
	}
}
