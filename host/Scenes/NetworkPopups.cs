// NetworkManager's fail popup (its Awake finds NetworkFailPopup, BlackBack and the popup's RetryButton and OkButton):
// hidden at zero scale until a request fails; the buttons call NetworkFailPopupRetryClicked / NetworkFailPopupOkClicked.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void BuildNetworkPopups(NetworkManager nm, Transform root)
		{
			GameObject popup = Make("NetworkFailPopup", root);
			popup.AddComponent<tk2dSprite>().Collection.spriteNames.Add("NetworkFailPopup");
			popup.transform.localScale = Vector3.zero;
			NetworkButton("RetryButton", popup.transform, -4f, nm.gameObject, "NetworkFailPopupRetryClicked");
			NetworkButton("OkButton", popup.transform, 4f, nm.gameObject, "NetworkFailPopupOkClicked");
			popup.SetActive(false);
			Make("BlackBack", root).SetActive(false);

			// The version board lives in the same scene (SPLASH), as its own root (Notices.cs).
			BuildNewVersionBoard();
		}

		static void NetworkButton(string name, Transform parent, float x, GameObject target, string method)
		{
			GameObject go = Make(name, parent);
			go.transform.localPosition = new Vector3(x, 0, 0);
			go.AddComponent<tk2dSprite>().Collection.spriteNames.Add(name);
			tk2dUIItem item = go.AddComponent<tk2dUIItem>();
			item.sendMessageTarget = target;
			item.SendMessageOnClickMethodName = method;
		}
	}
}
