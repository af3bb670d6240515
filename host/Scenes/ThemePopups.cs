// MainSystem's popups of the theme screen: the daily bonus cards and the level-select box.
using Spine.Unity;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void BuildThemePopups(MainSystem ms, Transform root)
		{
			GameObject target = ms.gameObject;

			// Four face-down cards; a card's name is the index of its reward (SelectCard reads it).
			var daily = Make("DAILY_BONUS", root);
			Transform main = Make("MainObject", daily.transform).transform;
			ThemeText("RewardText", main, 12f, 1.5f);
			for (int i = 0; i < 4; i++)
			{
				var card = Button(i.ToString(), main, target, "SelectCard");
				card.transform.localPosition = new Vector3(-6.3f + 4.2f * i, 0f, -1f);
				ms.DailyCard[i] = card.transform;
			}
			ms.CardSelectText = Make("CARD_SELECT", main);
			ThemeText("NUTJOB_TEXT", ms.CardSelectText.transform, 10f, 1.5f);
			ms.DailyBonusOKBtn = Button("OKButton", main, target, "DailyClose").gameObject;
			Button("CloseButton", main, target, "DailyClose");
			ms.DailySpineParticle = Make("DailySpineParticle", daily.transform).AddComponent<SkeletonAnimation>();
			ms.DailySpineParticle.gameObject.SetActive(false);
			daily.SetActive(false);
			ms.DailyBonus = daily;

			// The level-select box: LEVELSELECT lays its text field over InputBox.
			var box = Make("LEVEL_SELECT", root);
			var select = box.AddComponent<LEVELSELECT>();
			var input = Make("InputBox", box.transform);
			input.transform.localScale = new Vector3(8f, 1.5f, 1f);
			select.cInputFrameBox_ = input.AddComponent<BoxCollider2D>();
			Button("OKButton", box.transform, box, "OnInputOkBtnClicked");
			Button("CloseButton", box.transform, box, "PopupClose");
			box.SetActive(false);
			ms.LevelSelect = box;
		}
	}
}
