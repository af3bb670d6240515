/*
 * Drives one notice popup. Initialize fills it from a NoticeInfo and Open shows it. The Ok, check
 * and back handlers record the notice as checked when the box is ticked, then destroy the popup's
 * GameObject. _process makes sure only the first of those clicks acts.
 */
using UnityEngine;

public class NoticeBoardScript : MonoBehaviour {

	private GameObject _mainObject;
	private GameObject _checker;
	private GameObject _blackBack;

	private GameObject _imageContainer;
	private bool _process;

	private tk2dUIScrollableArea _scrollArea;

	private long _index;
	private RPGTextMesh _content;
	private NoticeManager.NoticeInfo _info;

	void Awake() {
		_mainObject = transform.Find("MainObject").gameObject;
		_mainObject.SetActive(false);
		_mainObject.transform.localScale = Vector3.zero;

		_imageContainer = _mainObject.transform.Find("Images").gameObject;
		_scrollArea = _mainObject.transform.Find("ScrollArea").GetComponent<tk2dUIScrollableArea>();

		_content = _mainObject.transform.Find("ScrollArea/Container/Content/NUTJOB_TEXT").GetComponent<RPGTextMesh>();
		_checker = _mainObject.transform.Find("CheckBox/Check").gameObject;
		_checker.SetActive(false);

		_blackBack = transform.Find("BlackBack").gameObject;
		_blackBack.SetActive(false);
	}

	public void Initialize(NoticeManager.NoticeInfo info) {
		_checker.SetActive(false);
		_info = info;
		_index = info.Index;

		_content.Text = info.Content;

		// Images are children named after the EventImage value; a value with no matching child
		// shows no image.
		Transform child = _imageContainer.transform.Find(info.EventImage.ToString());
		if(child != null) {
			child.gameObject.SetActive(true);
		}

		//루비이벤트면 체크버튼을 없엔다.
		if(info.IsRubyEvent) {
			transform.Find("MainObject/CheckBox").gameObject.SetActive(false);
		}

		//이전 버전의 체크박스가 체크되어 있었다면 또 볼 필요가 없다.
		if(NoticeManager.sharedInstance.Noticeshow) {
			transform.Find("MainObject/CheckBox").gameObject.SetActive(false);
		}

		//이벤트로 인하여 콘텐츠의 길이를 리사이즈 해주는 부분
		int size = Mathf.FloorToInt(_content.DrawSize.y);
		// The scroll length follows the laid-out text height, rounded down: a drawn height of 12.7
		// gives a ContentLength of 12.
		_scrollArea.ContentLength = 1f * size;
	}

	public void Show() {
		Open();
	}


	public void Open() {
		_blackBack.SetActive(true);
		_mainObject.SetActive(true);
		
		// Grows to 0.9 scale rather than 1 over 0.2 seconds, on real time so it also animates
		// during a pause.
		LTDescr desc = LeanTween.scale(_mainObject, Vector3.one * 0.9f, 0.2f);
		desc.setEase(LeanTweenType.easeOutBack);
		desc.setUseEstimatedTime(true);
	}

	public void Close() {
		Destroy(this.gameObject);
	}

	private void GetRubyDestroy(NetworkManager.NetworkProcess process) {
		Destroy(gameObject);
	}

	/// <summary>
	/// Marks the notice as checked and records its title as received in the ruby event data.
	/// </summary>
	private void RubyEventPopup() {
		_info.IsRubyEvent = false;
		NoticeManager.sharedInstance.AddChecked(_index);
		DataManager.sharedManager.RubyEvent.SetReceived(_info.Title);
	}
	#region OnClick

	private void OnCheckButtonClicked() {
		// Ticking the box also confirms at once, so one click on the checkbox both records the
		// notice and closes the popup.
		_checker.SetActive(!_checker.activeSelf);

		OnOkButtonClicked();
	}

	public void OnOkButtonClicked() {
		if(_process) { return; }
		_process = true;

		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);

		if(_checker.activeSelf) {
			NoticeManager.sharedInstance.AddChecked(_index);
			NoticeManager.sharedInstance.RemoveList(_index);
		}

		// Ok calls PopNoticeBoard; the back button does not, and it plays no click sound.
		NoticeManager.sharedInstance.PopNoticeBoard();

		if(_info.IsRubyEvent) {
			_info.IsRubyEvent = false;
			Close();
		}
		else {
			Close();
		}
	}
	
	public void BackButtonClicked() {
		if (_process)
		{
			return;
		}
		_process = true;

		if (_checker.activeSelf) {
			NoticeManager.sharedInstance.AddChecked(_index);
			NoticeManager.sharedInstance.RemoveList(_index);
		}
		Close();
	}
	

	public void OnSaveComplete(NetworkManager.NetworkProcess process) {
		Close();
	}

	#endregion

}
