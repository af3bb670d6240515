// The economy's objects: MainSystem's shop, no-heart, gem and reward popups, the reward balloon and gift box,
// and the heart HUD (HeartSystem) that ThemeScene and GameScene hold.
using Spine.Unity;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void BuildShopPopups(MainSystem ms, Transform root)
		{
			GameObject target = ms.gameObject;

			// Shop: MainObject/TAP_BUTTON is the tab group MainSystem.Awake reads; the pages hold the buttons whose
			// names ShopSystem reads (heart "0"-"3", item "ITEMn/0-2", package "0"-"4", "4" being No-Ads).
			GameObject shopGo = Make("SHOP_POPUP", root);
			ShopSystem shop = shopGo.AddComponent<ShopSystem>();
			Transform main = Make("MainObject", shopGo.transform).transform;
			Transform tabs = Make("TAP_BUTTON", main).transform;
			tk2dUIToggleButtonGroup group = tabs.gameObject.AddComponent<tk2dUIToggleButtonGroup>();
			Button("CLOSE", main, target, "ShopClose");
			Transform hearts = Make("HEART", main).transform;
			shop.Heart_Inapp = new tk2dUIItem[4];
			for (int i = 0; i < 4; i++) shop.Heart_Inapp[i] = Button(i.ToString(), hearts, null, null);
			Transform items = Make("ITEM", main).transform;
			for (int row = 0; row < 8; row++)
			{
				Transform line = Make("ITEM" + row, items).transform;
				for (int col = 0; col < 3; col++)
					Button(col.ToString(), line, shopGo, "InappBuyItem").SendMessageOnDownMethodName = "InappBuyItemDown";
			}
			Transform packages = Make("PACKAGE", main).transform;
			for (int i = 0; i < 5; i++) Button(i.ToString(), packages, shopGo, "InappBuyPackage");
			shop.NOAD_BUTTON = packages.Find("4").gameObject;
			// One tab a page, in ShopTapType's order; a tab's on-state is its page.
			string[] pages = { "HEART", "ITEM", "PACKAGE" };
			group.toggleBtns = new tk2dUIToggleButton[pages.Length];
			for (int i = 0; i < pages.Length; i++)
			{
				group.toggleBtns[i] = Button(pages[i] + "_TAB", tabs, null, null).gameObject.AddComponent<tk2dUIToggleButton>();
				group.toggleBtns[i].onStateGO = main.Find(pages[i]).gameObject;
			}
			shopGo.SetActive(false);
			ms.ShopObject = shopGo;

			GameObject noHeart = ShopPopup("NOHEART_POPUP", root);
			Button("SHOP", noHeart.transform.GetChild(0), target, "HeartShopOpen");
			Button("AD", noHeart.transform.GetChild(0), target, "SeeHeartAd");
			Button("CLOSE", noHeart.transform.GetChild(0), target, "NoHeartPopupClose");
			ms.NoHeartPopup = noHeart;

			GameObject gem = ShopPopup("GEM_POPUP", root);
			Button("OK", gem.transform.GetChild(0), target, "GemPopupOk");
			Button("CLOSE", gem.transform.GetChild(0), target, "GemPopupClose");
			ms.GemPopup = gem;

			// What an ad gave: a heart (ad "2") or gems (ad "1").
			GameObject reward = ShopPopup("REWARD_POPUP", root);
			ms.RwardHeardObj = Make("HEART", reward.transform.GetChild(0));
			ms.RwardRmbObj = Make("GEM", reward.transform.GetChild(0));
			Button("OK", reward.transform.GetChild(0), target, "RwardOpenPopupClose");
			ms.RwardOpenPopup = reward;

			// The in-game balloon asks whether to watch a video; the video's reward is the gift box.
			ms.pADBALLOON = Button("ADBALLOON", root, target, "ADBalloonCLICK").gameObject;
			ms.pADBALLOON.SetActive(false);
			GameObject video = ShopPopup("REWARD_VIDEO_POPUP", root);
			Button("PLAY", video.transform.GetChild(0), target, "RewardVideoPlay");
			Button("CLOSE", video.transform.GetChild(0), target, "RewardVideoPopupClose");
			ms.REWARD_VIDEO_POPUP = video;

			GameObject box = Make("REWARDSYSTEM_POPUP", root);
			RewardSystem gift = box.AddComponent<RewardSystem>();
			gift.REWARD = Make("REWARD", box.transform);
			gift.ITEMBOX_CLOSE = Make("ITEMBOX_CLOSE", box.transform);
			gift.ITEMBOX_CLOSE_TOUCH = Button("ITEMBOX_CLOSE_TOUCH", box.transform, box, "BOX_OPEN").gameObject;
			gift.ITEMBOX_OPEN = Make("ITEMBOX_OPEN", box.transform);
			foreach (string kind in new[] { "HEART", "SHUFFLE", "MOVEPLUS" }) Make(kind, gift.ITEMBOX_OPEN.transform);
			gift.ITEMBOX_CAP = Make("ITEMBOX_CAP", box.transform);
			gift.PaperParticle = Make("PaperParticle", box.transform).AddComponent<SkeletonAnimation>();
			gift.PaperParticle.gameObject.SetActive(false);
			box.SetActive(false);
			ms.REWARDSYSTEM_POPUP = box;

			ms.GoogleInapp = Make("GoogleInapp", root);
			ms.GoogleInapp.SetActive(false);
		}

		static partial void BuildHeartHud(Transform parent)
		{
			// Tuning values HeartSystem reads (refill interval, heart limit), as set in the scene.
			Make("ProjectParameters", parent).AddComponent<ProjectParameters>();
			GameObject heart = Make("HEART", parent);
			heart.AddComponent<tk2dUIItem>();
			HeartSystem hud = heart.AddComponent<HeartSystem>();
			hud.HeartCountText = Make("HeartCount", heart.transform).AddComponent<tk2dTextMesh>();
			hud.HeartUnlimitedImg = Make("HeartUnlimited", heart.transform);
			hud.HeartUnlimitedImg.SetActive(false);
			hud.HeartCoolTimeBoard = Make("CoolTimeBoard", heart.transform);
			hud.HeartCoolTimeText = Make("CoolTime", hud.HeartCoolTimeBoard.transform).AddComponent<RPGTextMesh>();
			hud.HeartCoolTimeBoard.SetActive(false);
			// The gem counter; tapping it opens the shop.
			GameObject gem = Make("GEM", parent);
			gem.AddComponent<tk2dUIItem>();
			gem.AddComponent<ShopOpen>();
			hud.gemCount = Make("GemCount", gem.transform).AddComponent<tk2dTextMesh>();
		}

		// A popup as PopupTweenEvent opens it: inactive, its content under MainObject.
		static GameObject ShopPopup(string name, Transform root)
		{
			GameObject go = Make(name, root);
			Make("MainObject", go.transform);
			go.SetActive(false);
			return go;
		}
	}
}
