/*
 * Single-instance popup for a new version. Awake hides it at scale zero. OpenBoard picks a
 * one-button or two-button layout, shows the dark backdrop and grows the board in, and CloseBoard
 * shrinks it away.
 */
using UnityEngine;

public class NewVersionBoard : MonoSingleton<NewVersionBoard> {

	private GameObject _mainObject;
	private GameObject _blackBack;

	private ClampContentText _message;
	private GameObject _okButton;
	private GameObject _cancelButton;


	/// <summary>
	/// Declaring Awake here replaces the base singleton's Awake, so duplicate removal does not run
	/// for this class and the instance is found through inst.
	/// </summary>
	private void Awake() {
		_mainObject = transform.Find("MainObject").gameObject;
		_mainObject.SetActive(false);
		_mainObject.transform.localScale = Vector3.zero;

		_blackBack = transform.Find("BlackBack").gameObject;
		_blackBack.SetActive(false);

		_message = _mainObject.transform.Find("Message/NUTJOB_TEXT").GetComponent<ClampContentText>();
		_okButton = _mainObject.transform.Find("OkButton").gameObject;
		_cancelButton = _mainObject.transform.Find("CancelButton").gameObject;

	}


	public void OpenBoard(bool isNeedToUpdate, string message) {

		// When an update is required, only Ok shows, centred at x 0; otherwise Ok and Cancel sit
		// at x -4 and 4.
		if(isNeedToUpdate) {
			_message.CheckTextFontSizeChange(GalsafenUtils.Lang.Get("Sys_Info_Txt_10"));
			_okButton.SetActive(true);
			_cancelButton.SetActive(false);
			_okButton.transform.localPosition = _okButton.transform.localPosition.sX(0f);
		} else {
			_message.CheckTextFontSizeChange(GalsafenUtils.Lang.Get("Sys_Info_Txt_10"));
			_okButton.SetActive(true);
			_cancelButton.SetActive(true);
			_okButton.transform.localPosition = _okButton.transform.localPosition.sX(-4f);
			_cancelButton.transform.localPosition = _cancelButton.transform.localPosition.sX(4f);
		}


		_blackBack.SetActive(true);
		_mainObject.SetActive(true);
		
		LTDescr desc = LeanTween.scale(_mainObject, Vector3.one, 0.3f);
		desc.setEase(LeanTweenType.easeOutBack);
		desc.setUseEstimatedTime(true);
		
	}
	
	public void CloseBoard() {
		_blackBack.SetActive(false);
		
		// After the shrink, the board stays active at scale zero; only the backdrop is switched
		// off.
		LTDescr desc = LeanTween.scale(_mainObject, Vector3.zero, 0.3f);
		desc.setEase(LeanTweenType.easeInBack);
		desc.setUseEstimatedTime(true);
	}

}
