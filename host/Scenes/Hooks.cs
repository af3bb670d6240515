// Parts of the scenes built in their own files: each hook is declared here and written where its job's builder lives.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// Popups held by the persistent MainSystem (built in Persistent.cs, in SPLASH).
		static partial void BuildShopPopups(MainSystem ms, Transform root);	// shop, no-heart, gem, reward, ad balloon (Shop.cs)
		static partial void BuildThemePopups(MainSystem ms, Transform root);	// daily bonus, level select (ThemePopups.cs)
		static partial void BuildSystemPopups(MainSystem ms, Transform root);	// option pause, credits, exit, init, coming soon, pause, quests, gimmick, video error, loading (SystemPopups.cs)
		static partial void BuildGamePopups(MainSystem ms, Transform root);	// moves-up (GamePopups.cs)
		static partial void BuildNetworkPopups(NetworkManager nm, Transform root);	// network fail popup (NetworkPopups.cs)
		// The HUD that ThemeScene and GameScene both hold.
		static partial void BuildHeartHud(Transform parent);	// HeartSystem (Shop.cs)
		static partial void BuildOptionBar(Transform parent);	// MatchEarth_OPTION (SystemPopups.cs)
		// GameScene parts.
		static partial void BuildGameEndBoards(GameManager1 game, Transform root);	// success, fail, pause panel, shield (GameEnd.cs)
	}
}
