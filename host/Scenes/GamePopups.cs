// MainSystem's popup of GameScene: the moves-up offer (MovesUpSystem) when the moves run out. OK spends a stocked
// move-up, AD asks for an ad, NO gives the level up; the count board shows the stock.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void BuildGamePopups(MainSystem ms, Transform root)
		{
			GameObject popup = Make("MOVESUP_POPUP", root);
			MovesUpSystem moves = popup.AddComponent<MovesUpSystem>();
			Transform main = Make("MainObject", popup.transform).transform;
			moves.OK_Btn = Button("OK", main, popup, "OKButtonClick").gameObject;
			moves.AD_Btn = Button("AD", main, popup, "ADButtonClick").gameObject;
			Button("NO", main, popup, "NOButtonClick");
			moves.CountBoard = Make("COUNT", main);
			moves.CountText = Make("CountText", moves.CountBoard.transform).AddComponent<tk2dTextMesh>();
			popup.SetActive(false);
			ms.MovesUpPopup = popup;
		}
	}
}
