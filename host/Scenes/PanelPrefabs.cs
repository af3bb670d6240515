// The effects the board's launchers throw (Resources.Load by name, then Instantiate at the cell): HorizontalMouse and
// VerticalMouse (attack panels A-C), HorizontalMissile and VerticalMissile (attack panel D), FireMissileA-D (the fire
// launchers). Each is a one-shot Spine effect that plays its "animation" once and hides itself (SpineDisable).
using Spine.Unity;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterPanelPrefabs()
		{
			foreach (string name in new[] { "HorizontalMouse", "VerticalMouse", "HorizontalMissile", "VerticalMissile", "FireMissileA", "FireMissileB", "FireMissileC", "FireMissileD" })
			{
				string effect = name;
				Engine.RegisterPrefab(effect, () =>
				{
					var go = Make(effect);
					go.AddComponent<SkeletonAnimation>();
					go.AddComponent<SpineDisable>();
					return go;
				});
			}
		}
	}
}
