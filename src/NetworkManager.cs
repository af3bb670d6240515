/*
 * Sends encrypted form posts to the game server and handles failures with a shared popup. Callers
 * build a NetworkProcess and pass it to StartProcess, which runs ProcessPost as a coroutine. When
 * the reply's result is true, the process's callback receives it. A first timeout retries once
 * silently. Later timeouts, transport errors and failed results open the popup, whose buttons
 * either resend _lastProcess or return to the splash scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GalsafenUtils;

public class NetworkManager : MonoSingleton<NetworkManager> {
    /// <summary>
    /// Describes one request: payload, endpoint, response, retry state and callback. A payload,
    /// when present, is always encrypted; _encrypted controls only whether the reply is decrypted.
    /// ProcessPost overwrites _timeOut, so the 10 set here never applies.
    /// </summary>
    public class NetworkProcess {


        public enum eError {
            NotReachableNetwork,
            WWW,
            Result,
            TimeOut
        }
        public Hashtable _json = null;
        public Hashtable _responseJson = null;
        public string _url = string.Empty;
        public float _timeOut = 10f;
        public int _autoRetryCount = 0;
        public bool _encrypted = true;
        public NetworkProcessCallback _callback = null;
        public Action<eError> _errorCallback = null;

        public NetworkProcess(string url, Hashtable json, NetworkProcessCallback callback = null, Action<eError> errorCallback = null) {
            _url = url;
            _json = json;
            _callback = callback;
            _errorCallback = errorCallback;
        }
    }

    public delegate void Callback();

    public delegate void NetworkProcessCallback(NetworkProcess process);

    private NetworkProcess _lastProcess = null;

    protected Callback cRetryCallback_ = null;
    protected Callback cOkCallback_ = null;

    protected GameObject cRetryButton_;
    protected GameObject cOkButton_;

    protected GameObject cNetworkFailPopup_ = null;
    protected GameObject cBlackBack_ = null;

	/// <summary>
	/// Starts a request body holding the request type, the local user's id and the device
	/// identifier; callers add their own fields to the returned table.
	/// </summary>
	public static Hashtable CreatePacket(string type) {
		Hashtable packet = new Hashtable();
		packet.Add("type", type);
		packet.Add("KakaoID", Social.localUser.id);
		packet.Add("KakaoToken", "ziotest");
		packet.Add("UDID", SystemInfo.deviceUniqueIdentifier);
		return packet;
	}

    void Awake() {
        // Kept across scene loads and recorded in the keep list, which GoToSplash clears before
        // reloading.
        DontDestroyOnLoad(this.gameObject);
        Utils.AddKeepList(this.gameObject);
        // Requires children named NetworkFailPopup and BlackBack, with RetryButton and OkButton
        // under the popup; if one is missing, Find returns null and the .gameObject access throws.
        cNetworkFailPopup_ = transform.Find("NetworkFailPopup").gameObject;
        cBlackBack_ = transform.Find("BlackBack").gameObject;
        cRetryButton_ = cNetworkFailPopup_.transform.Find("RetryButton").gameObject;
        cOkButton_ = cNetworkFailPopup_.transform.Find("OkButton").gameObject;
    }

    void Start() {
    }

    public void StartProcess(NetworkProcess process) {
        StartCoroutine("ProcessPost", process);
    }

    public bool IsRetryPopupOpen()
    {
        return cNetworkFailPopup_.activeSelf;
    }

    IEnumerator ProcessPost(NetworkProcess process) {
        _lastProcess = process;

        // The timeout depends on the attempt: 2 seconds at first, 5 seconds once the silent retry
        // has begun. A server that never answers gets a 2-second try, then a 5-second try, and the
        // popup opens about 7 seconds in.
        if (process._autoRetryCount == 0)
        {
            process._timeOut = 2f;
        }
        else
        {
            process._timeOut = 5f;
        }
        string url = Utils.GetServerURL(process._url);
        WWWForm form = new WWWForm();

        if (process._json != null)
        {
            // The JSON text is AES-encrypted by Utils and sent as the single form field data; a
            // null payload posts an empty form.
            string param = Utils.EncryptAES(JSON.JsonEncode(process._json), true);
            form.AddField("data", param);
        }

        WWW request = new WWW(url, form);
        // tick adds up scaled frame time, so the timeout never fires while Time.timeScale is 0.
        float tick = 0;
        while (true)
        {
            if (request.isDone)
            {
                // Stored again, as another request may have replaced or cleared it meanwhile.
                _lastProcess = process;
                // A transport error offers retry or return to splash, as a failed result does.
                if (string.IsNullOrEmpty(request.error) == false)
                {
                    Debug.Log(request.error);
                    OpenNetworkFailPopup(RetrySend, GoToSplash);
                }
                else
                {
                    string result = string.Empty;
                    if (process._encrypted)
                    {
                        result = Utils.DecryptAES(request.text);
                    }
                    else
                    {
                        result = request.text;
                    }
                    Debug.Log(string.Format("Update Result : {0}", result));
                    process._responseJson = JSON.JsonDecode(result) as Hashtable ?? new Hashtable();

                    // Expects "result" in the response; a reply without it, or text that does not
                    // decode to a table, counts as a failure.
                    if (Convert.ToBoolean(process._responseJson["result"]) == false)
                    {
                        string failreason = Convert.ToString(process._responseJson["failreason"]);

                        Debug.Log(string.Format("SendToServer return failed. {0}", failreason));
                        // This reason gets an Ok-only popup that leads back to the splash scene,
                        // with no retry.
                        if (failreason == "rejoin block period")
                        {
                            // Parsed only for its check: a missing or unreadable quitdate throws here.
                            DateTime.Parse(process._responseJson["quitdate"].ToString());

                            OpenWithdrawDurationPopup(GoToSplash);
                        }
                        else
                        {
                            OpenNetworkFailPopup(RetrySend, GoToSplash);
                        }
                    }
                    else
                    {
                        // Cleared on success; while a request is pending or has failed, it holds
                        // that request.
                        _lastProcess = null;
                        if (process._callback != null)
                        {
                            process._callback(process);
                        }
                    }
                }
                break;
            }

            tick += Time.deltaTime;
            if (tick >= process._timeOut)
            {
                Debug.Log(string.Format("Network process timeout : {0}", tick));
                _lastProcess = process;
                // Only the first timeout retries silently. The count becomes 1, which also raises
                // the next attempt's timeout to 5 seconds, and this coroutine ends so the new one
                // owns the request.
                if (process._autoRetryCount == 0)
                {
                    process._autoRetryCount++;
                    Debug.Log("Retry network process autoRetryCount " + process._autoRetryCount);
                    RetrySend();
                    yield break;
                }
                OpenNetworkFailPopup(RetrySend, GoToSplash);
                break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Resends whatever _lastProcess holds, so with overlapping requests the retry goes to the one
    /// stored most recently.
    /// </summary>
    private void RetrySend()
    {
        StartProcess(_lastProcess);
    }

    private void GoToSplash() {
        Utils.ClearKeepList();
        Application.LoadLevel("splash");
    }

    public bool IsActive() {
        if (cNetworkFailPopup_.activeSelf) {
            return true;

        }
        return false;
    }

    public void BackButtonClicked() {
    }

    public void OnKakaoLogoutComplete() {
        OpenWithdrawDurationPopup(GoToSplash);
    }

    public void OnKakaoLogoutFailed(string status, string message) {
        OpenWithdrawDurationPopup(GoToSplash);
    }
    #region [ NetworkFail Popup ]
    /// <summary>
    /// Ok-only variant: the retry button is hidden, Ok is moved to the centre, and no retry
    /// callback is stored.
    /// </summary>
    public void OpenWithdrawDurationPopup(Callback cOkCallback)
    {
        cRetryCallback_ = null;
        cOkCallback_ = cOkCallback;

        cOkButton_.transform.localPosition = cOkButton_.transform.localPosition.sX(0);
        cRetryButton_.SetActive(false);
        cOkButton_.SetActive(true);
        OpenNetworkFailPopup();
    }
    /// <summary>
    /// 네트워크 실패 팝업의 콜백을 설정하고 팝업을 연다.
    /// </summary>
    public void OpenNetworkFailPopup(Callback cRetryCallback, Callback cOkCallback)
    {
        Debug.Log("OpenNetworkFailPopup Callback");
        // Resetting the count means a retry the user chooses starts again with the 2-second
        // timeout and one silent retry.
        if (_lastProcess != null)
        {
            _lastProcess._autoRetryCount = 0;
        }
        cRetryCallback_ = cRetryCallback;
        cOkCallback_ = cOkCallback;
        OpenNetworkFailPopup();
    }

    private void NetworkFailPopupRetryClicked() {
        CloseNetworkFailPopup(cRetryCallback_);
    }

    private void NetworkFailPopupOkClicked() {
        CloseNetworkFailPopup(cOkCallback_);
    }

    /// <summary>
    /// 네트워크 실패 팝업을 연다.
    /// </summary>
    private void OpenNetworkFailPopup() {
        cBlackBack_.SetActive(true);
        cNetworkFailPopup_.SetActive(true);

        // setUseEstimatedTime runs the tween on real time, so the popup still animates while the
        // game is paused with timeScale 0.
        LTDescr desc = LeanTween.scale(cNetworkFailPopup_, Vector3.one, 0.3f);
        desc.setEase(LeanTweenType.easeOutBack);
        desc.setUseEstimatedTime(true);
    }

    /// <summary>
    /// 네트워크 실패 팝업을 닫는다.
    /// </summary>
    /// <param name="cCallback">팝업이 닫기고 호출되는 콜백</param>
    private void CloseNetworkFailPopup(Callback cCallback) {
        LTDescr desc = LeanTween.scale(cNetworkFailPopup_, Vector3.zero, 0.3f);
        desc.setEase(LeanTweenType.easeInBack);
        desc.setUseEstimatedTime(true);
        // The popup hides and the chosen callback runs only after the 0.3-second shrink completes;
        // a null callback just closes it.
        desc.onComplete += () => {
            cBlackBack_.SetActive(false);
            cNetworkFailPopup_.SetActive(false);
            if (cCallback != null) {
                cCallback();
            }
        };
    }
    #endregion
}
