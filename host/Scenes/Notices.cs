// The notice board prefab "NoticeTemplate" (NoticeManager.ShowNotice instantiates one per notice; NoticeBoardScript's
// Awake finds its parts) and the new-version board of SPLASH (NewVersionBoard's Awake finds its parts).
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterNotices()
		{
			Engine.RegisterPrefab("NoticeTemplate", () =>
			{
				GameObject board = Make("NoticeTemplate");
				Transform main = Sprite(Make("MainObject", board.transform), "MainObject").transform;
				Make("Images", main);
				GameObject area = Make("ScrollArea", main);
				tk2dUIScrollableArea scroll = area.AddComponent<tk2dUIScrollableArea>();
				scroll.contentContainer = Make("Container", area.transform);
				Make("NUTJOB_TEXT", Make("Content", scroll.contentContainer.transform).transform).AddComponent<RPGTextMesh>();
				Transform check = Button("CheckBox", main, board, "OnCheckButtonClicked").transform;
				Sprite(check.gameObject, "CheckBox");
				Sprite(Make("Check", check), "Check");
				Sprite(Button("OkButton", main, board, "OnOkButtonClicked").gameObject, "OkButton");
				Make("BlackBack", board.transform);
				board.AddComponent<NoticeBoardScript>();
				return board;
			});
		}

		// Called while SPLASH is built (from the persistent objects' hook in NetworkPopups.cs). OK and Cancel both close it.
		static void BuildNewVersionBoard()
		{
			GameObject board = Make("NewVersionBoard");
			Transform main = Sprite(Make("MainObject", board.transform), "MainObject").transform;
			GameObject text = Make("NUTJOB_TEXT", Make("Message", main).transform);
			text.AddComponent<RPGTextMesh>();
			text.AddComponent<MeshRenderer>();
			text.AddComponent<ClampContentText>();
			Sprite(Button("OkButton", main, board, "CloseBoard").gameObject, "OkButton");
			Sprite(Button("CancelButton", main, board, "CloseBoard").gameObject, "CancelButton");
			Make("BlackBack", board.transform);
			board.AddComponent<NewVersionBoard>();
		}
	}
}
