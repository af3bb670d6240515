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
				Transform main = NoticeArt("MainObject", board.transform).transform;
				Make("Images", main);
				GameObject area = Make("ScrollArea", main);
				tk2dUIScrollableArea scroll = area.AddComponent<tk2dUIScrollableArea>();
				scroll.contentContainer = Make("Container", area.transform);
				Make("NUTJOB_TEXT", Make("Content", scroll.contentContainer.transform).transform).AddComponent<RPGTextMesh>();
				GameObject check = NoticeButton("CheckBox", main, board, "OnCheckButtonClicked");
				NoticeArt("Check", check.transform);
				NoticeButton("OkButton", main, board, "OnOkButtonClicked");
				Make("BlackBack", board.transform);
				board.AddComponent<NoticeBoardScript>();
				return board;
			});
		}

		// Called while SPLASH is built (from the persistent objects' hook in NetworkPopups.cs). OK and Cancel both close it.
		static void BuildNewVersionBoard()
		{
			GameObject board = Make("NewVersionBoard");
			Transform main = NoticeArt("MainObject", board.transform).transform;
			GameObject text = Make("NUTJOB_TEXT", Make("Message", main).transform);
			text.AddComponent<RPGTextMesh>();
			text.AddComponent<MeshRenderer>();
			text.AddComponent<ClampContentText>();
			NoticeButton("OkButton", main, board, "CloseBoard");
			NoticeButton("CancelButton", main, board, "CloseBoard");
			Make("BlackBack", board.transform);
			board.AddComponent<NewVersionBoard>();
		}

		static GameObject NoticeArt(string name, Transform parent)
		{
			GameObject go = Make(name, parent);
			Sprite(go, name);
			return go;
		}

		static GameObject NoticeButton(string name, Transform parent, GameObject target, string method)
		{
			GameObject go = NoticeArt(name, parent);
			tk2dUIItem item = go.AddComponent<tk2dUIItem>();
			item.sendMessageTarget = target;
			item.SendMessageOnClickMethodName = method;
			return go;
		}
	}
}
