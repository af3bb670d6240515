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
			Sprite(popup, "NetworkFailPopup");
			popup.transform.localScale = Vector3.zero;
			Transform retry = Button("RetryButton", popup.transform, nm.gameObject, "NetworkFailPopupRetryClicked").transform;
			Sprite(retry.gameObject, "RetryButton");
			retry.localPosition = new Vector3(-4f, 0, 0);
			Transform ok = Button("OkButton", popup.transform, nm.gameObject, "NetworkFailPopupOkClicked").transform;
			Sprite(ok.gameObject, "OkButton");
			ok.localPosition = new Vector3(4f, 0, 0);
			popup.SetActive(false);
			Make("BlackBack", root).SetActive(false);

			// The version board lives in the same scene (SPLASH), as its own root (Notices.cs).
			BuildNewVersionBoard();
		}
	}
}
