/*
 * Shows a popup while Android permission to read external storage is missing. Awake checks the
 * status and, if the permission is not granted, requests it and shows the popup. The permission
 * callback shows a toast on denial and an extra panel for never-ask-again, and it hides the popup
 * once a fresh status query reports the permission granted. OKButton sends the request again.
 */
using UnityEngine;
using System.Collections.Generic;
using Signalphire;
using Signalphire.AndroidBuddyPermissions;

public class PermissionPopupManager : MonoBehaviour 
{
	public GameObject Mainobject;

	public GameObject BlackBack;

	public GameObject PermissionNeverCheck;

	private int PermissionOk;

	private System.Action<List<AndroidPermissionRequestResult>> PermissionCallback;

	void CheckPermissions()
	{
		StatusResponse storageStatus = AndroidBuddy.Instance.GetAndroidPermissionStatus("android.permission.READ_EXTERNAL_STORAGE");

		// The status and the permission enum are different types, so both are compared as ints.
		if ( (int)storageStatus == (int)NativeAndroidPermissionStatus.PERMISSION_GRANTED)
		{
			Mainobject.SetActive(false);
			BlackBack.SetActive(false);
		}
		else
		{
			AndroidBuddy.Instance.RequestAndroidPermissions(new string[] { "android.permission.READ_EXTERNAL_STORAGE" });

			Mainobject.SetActive(true);
			BlackBack.SetActive(true);
		}
	}

	private void Awake()
	{
		CheckPermissions();

		// The handler is added after the first check, so a result that arrives synchronously
		// during CheckPermissions would be missed. OnDestroy removes it.
		AndroidBuddy.OnAndroidPermissionCallback += PermissionCallback = delegate(List<AndroidPermissionRequestResult> requestResult) 
		{
			foreach (AndroidPermissionRequestResult current in requestResult)
			{
				if (current.Status == NativeAndroidPermissionStatus.PERMISSION_DENIED)
				{
					if (current.Permission == "android.permission.READ_EXTERNAL_STORAGE")
					{
						AndroidBuddy.Instance.ShowToast(ZioUtils.Lang.Get("Sys_Info_Txt_02"), AndroidBuddy.ToastDuration.SHORT);
					}
					if (current.NeverAskAgain)
					{
						PermissionNeverCheck.SetActive(true);
					}

					Mainobject.SetActive(true);
					BlackBack.SetActive(true);
				}
			}

			// The status is read again after the loop, so the popup closes only when the
			// permission is actually granted, whatever results arrived.
			StatusResponse storageStatus = AndroidBuddy.Instance.GetAndroidPermissionStatus("android.permission.READ_EXTERNAL_STORAGE");

			if ((int)storageStatus == (int)NativeAndroidPermissionStatus.PERMISSION_GRANTED)
			{
				Mainobject.SetActive(false);
				BlackBack.SetActive(false);
			}
		};
	}

	private void OnDestroy()
	{
		AndroidBuddy.OnAndroidPermissionCallback -= PermissionCallback;
	}

	void OKButton()
	{
		AndroidBuddy.Instance.RequestAndroidPermissions(new string[] { "android.permission.READ_EXTERNAL_STORAGE" });
	}

	/// <summary>
	/// The PermissionTest methods toggle the panels directly and make no permission request.
	/// </summary>
	public void PermissionTest()
	{
		Mainobject.SetActive(true);
		BlackBack.SetActive(true);
	}

	public void PermissionTest2()
	{
		PermissionNeverCheck.SetActive(true);
	}

	public void PermissionTest3()
	{
		PermissionNeverCheck.SetActive(false);
	}

	public void PermissionTest4()
	{
		Mainobject.SetActive(false);
		BlackBack.SetActive(false);
	}
}
