/*
 * Drives the theme selection screen. Start builds one ThemeContents per theme button and hooks its
 * press and release events, preselects the highest-index theme whose SelectThemeInfo is non-zero,
 * and runs the welcome and daily bonus sequence. A short tap loads that theme's prefab and calls
 * SelectTheme, which redraws every button and stores ThemeData in MainSystem from a saved
 * PlayerPrefs string or a bundled JSON file. THEME_EVENT then swaps the preview model and shows
 * the start, unlock or clear button. Panel changes slide the TOP and BOTTOM children over one
 * second, and play spends a heart before GameScene loads asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using CustomRichText;

public class ThemeSystem : MonoSingleton<ThemeSystem>
{
	public tk2dUIScrollableArea THEME_SCROLL;

	public GameObject[] ThemeObject;
	/// <summary>
	/// Start replaces the inspector value with one entry per ThemeObject at the same index.
	/// </summary>
	public ThemeContents[] ThemeObjectInfo;
	public GameObject MissionBoard;
	public GameObject PreStart;
	public ParticleSystem SelectParticle;
	public ClampContentText TextThemeName;

	private int iLastThemeNum;
	private float fTouchDownTime = 0;

	public Transform THEME_TOP;                 
	public GameObject pf_ThemeCopyObject;
	public GameObject rc_ThemeCopyObject;

	public GameObject ThemeStartButton;
	public GameObject ThemeLockOpenButton;
	public GameObject ThemeClearButton;
	public GameObject ThemeOpenPopup;
	[HideInInspector]
	private string strCheatKey = string.Empty;
	int iFadeOutCount = 40;

	float fThemeDistance = 6f;
	Vector3 vThemeDownPos = Vector3.zero;

	/// <summary>
	/// Longest press, in real seconds, that ThemeUp still counts as a tap.
	/// </summary>
	float fTouchDelayTime = 0.2f;

	int ThemeNum;

	/// <summary>
	/// Set once the scene load starts, so later play requests neither load again nor spend another
	/// heart.
	/// </summary>
	Coroutine SceneChange;
	AsyncOperation async;

	public GameObject WelcomePopup;

	public Transform SPINE_BG_POS;

	public void SelectTheme(int _selectedThemeNum)
	{		
		if (_selectedThemeNum != 0)
		{
			strCheatKey += _selectedThemeNum.ToString();
			// The whole collected string is compared, so it matches only when these six digits are
			// the first since the last reset.
			if (strCheatKey.Equals("575757") == true)
			{
				MonoSingleton<MainSystem>.inst.LevelSelectOn();					
			}
		}
		else
		{
			strCheatKey = string.Empty;
		}		

		// SetTheme clears every button's selection and stops its spin before SelectedTheme marks
		// the chosen one, so only one marker spins.
		for (int i = 0; i < ThemeObject.Length; i++)
		{
			ThemeObjectInfo[i].SetTheme();
		}
        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
        SelectParticle.Stop();
		SelectParticle.transform.position = ThemeObject[_selectedThemeNum].transform.position.pZ(-1f);
		SelectParticle.Play();

		ThemeObjectInfo[_selectedThemeNum].SelectedTheme();
		
		// Keys are one-based: theme index 2 reads "theme3score".
		string key = "theme" + (_selectedThemeNum + 1) + "score";    
		string data = PlayerPrefs.GetString(key, string.Empty);

		if (data == string.Empty)
		{
			string sourceFileName = "theme_json/theme";
			sourceFileName += (_selectedThemeNum + 1);
			TextAsset themeAsset = Resources.Load<TextAsset>(sourceFileName);
            MonoSingleton<MainSystem>.inst.pThemeData = JsonUtility.FromJson<ThemeData>(themeAsset.ToString());
		}
		else
		{
			ThemeData jsonData = new ThemeData();
			jsonData.ThemeIndex = _selectedThemeNum + 1;
			// The saved form is a count followed by that many values, e.g. "3,1,0,2" gives
			// ObjectCount 3 and Objects [1,0,2]; fewer fields than the count throws.
			string[] fields = data.Split(',');				
			jsonData.ObjectCount = System.Convert.ToInt32(fields[0]);				
			jsonData.Objects = new int[jsonData.ObjectCount];
			for (int i = 0; i < jsonData.ObjectCount; i++)
			{
				jsonData.Objects[i] = System.Convert.ToInt32(fields[i + 1]);
			}
			MonoSingleton<MainSystem>.inst.pThemeData = jsonData;
		}
		Debug.Log("SelectTheme");
	}
	void Start ()
	{
		MonoSingleton<MainSystem>.inst.pf_LoadingObject.SetActive(false);
		ThemeObjectInfo = new ThemeContents[ThemeObject.Length];
		for (int i = 0; i < ThemeObject.Length; i++)
		{
			ThemeObjectInfo[i] = new ThemeContents();
			ThemeObjectInfo[i].InitTheme(ThemeObject[i].transform, i);

			ThemeObjectInfo[i].StartButtonItem.OnDown += ThemeDown;
			ThemeObjectInfo[i].StartButtonItem.OnReleaseUIItem += ThemeUp;
		}			

		// Scans from index 9 downward and stops at the first theme whose SelectThemeInfo is
		// non-zero, so the highest such theme starts selected; if there is none, nothing is
		// selected.
		for (int i = 9; i >= 0; i--)
		{
			if (MonoSingleton<MainSystem>.inst.SelectThemeInfo(i) != 0)
			{
				pf_ThemeCopyObject = Resources.Load(string.Format("THEME_{0}", i)) as GameObject;
				SelectTheme(i);
				if (i > 2)
				{
					// Integer division groups indices by three: i = 7 gives 7/3 = 2 and a Y of 2.6
					// + 6.4 = 9.0, while indices 0 to 2 use 0.
					THEME_SCROLL.contentContainer.transform.localPosition = THEME_SCROLL.contentContainer.transform.localPosition.sY(2.6f + (3.2f*(i/3)));                  
				}
				else
				{
					THEME_SCROLL.contentContainer.transform.localPosition = THEME_SCROLL.contentContainer.transform.localPosition.sY(0f);
				}
				TextThemeName.CheckTextFontSizeChange(MonoSingleton<MainSystem>.inst.pXmlManager.Get_XmlString(string.Format("THEME_{0}", i)));
				StartCoroutine("THEME_EVENT");
				break;
			}
		}
		StartCoroutine("ThemeSceneStartEvent");
		StartCoroutine(MonoSingleton<MainSystem>.inst.CheckVersion());
	}

	/// <summary>
	/// Shows the welcome popup on first launch and waits for it to close. Then it opens the daily
	/// bonus when no date is stored, or when the stored date is today or earlier in UTC, and waits
	/// for that to close.
	/// </summary>
	IEnumerator ThemeSceneStartEvent()
	{
		if (PlayerPrefs.GetInt("WelcomePopup", 0) == 0)
		{
			WelcomePopupOpen();
		}
		while (WelcomePopup.activeSelf)
		{
			yield return new WaitForEndOfFrame();
		}
		string _dailyDate = MonoSingleton<MainSystem>.inst.strDailyDate;
		if (_dailyDate.Length > 0)
		{
			// FromBinary reverses DateTime.ToBinary, so the stored string must be that Int64; a
			// non-numeric value makes Parse throw.
			System.DateTime dailyTime = System.DateTime.FromBinary(System.Int64.Parse(_dailyDate));
			if (dailyTime.Date <= System.DateTime.UtcNow.Date)
			{
				MonoSingleton<MainSystem>.inst.DailyBonusOn();
			}
		}
		else
		{
			MonoSingleton<MainSystem>.inst.DailyBonusOn();
		}
        while (MonoSingleton<MainSystem>.inst.DailyBonus.activeSelf)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Waits until the swipe velocity falls to 0.1 or below, then zeroes it so the content stops
	/// drifting.
	/// </summary>
	IEnumerator ContentsUP()
	{
		while (THEME_SCROLL.SwipeCurrentVelocity > 0.1f)
		{
			yield return new WaitForEndOfFrame();
		}
		THEME_SCROLL.SwipeCurrentVelocity = 0f;
	}

	void Update()
	{
		// Runs every frame so the CLEAR labels track the scroll position.
		for (int i = 0; i < ThemeObjectInfo.Length; i++)
		{
			ThemeObjectInfo[i].BuildClearTextPosCheck();
		}
	}

    void ThemeDown()
    {
        // The press position and real time are kept so ThemeUp can tell a tap from a scroll drag.
        vThemeDownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        fTouchDownTime = Time.realtimeSinceStartup;        
    }

    void ThemePopupOn()
    {
        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
        // Substring(6) reads the number after the six-character "THEME_" prefix of the loaded
        // prefab's name, e.g. "THEME_4" gives 4; a theme at or above ThemeLock shows the
        // coming-soon popup.
        if (MonoSingleton<MainSystem>.inst.ThemeLock <= int.Parse(pf_ThemeCopyObject.name.Substring(6)))
		{
			MonoSingleton<MainSystem>.inst.ComingSoonPopupOpen();
		}
		else 
		{		
			ThemeOpenPopup.SetActive(true);
		}		
    }
	void ThemeOpen()
	{
        
	}
	public void ThemePurchease()
	{
		// Unlocks theme ThemeNum through MainSystem, redraws its button, then resets ThemeNum to
		// 0.
		MonoSingleton<MainSystem>.inst.OpenTheme(ThemeNum);
		ThemeObjectInfo[ThemeNum].SetTheme();
		ThemeNum = 0;
	}	

	void ThemePopupClose()
	{
        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.EXIT);
        ThemeOpenPopup.SetActive(false);
	}

	public void OpenRmbAd()
	{
		QihooAdMgr.Inst.ShowAd("1");
	}

	public void OpenLoveAd()
	{
        QihooAdMgr.Inst.ShowAd("2");
    }

    void ThemeUp(tk2dUIItem _item)
    {
        Vector3 vThemeUpPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        vThemeDownPos = vThemeDownPos.sX(0f);
		vThemeUpPos = vThemeUpPos.sX(0f);
        float dragDistance = Vector2.Distance(vThemeUpPos, vThemeDownPos);        
        float fTouchUpTime = Time.realtimeSinceStartup;
        float TouchTime = fTouchUpTime - fTouchDownTime;
        // A press counts as a tap only if it moved less than 3 world units and lasted under
        // fTouchDelayTime. For example, 2 units in 0.15 s selects, while 0.3 s does nothing.
        if (dragDistance < 3f && TouchTime < fTouchDelayTime)
        {
            // The button's parent name doubles as the Resources prefab name and, after its first
            // six characters, the theme index.
            pf_ThemeCopyObject = Resources.Load(_item.transform.parent.name) as GameObject;
            SelectTheme(int.Parse(_item.transform.parent.name.Substring(6)));
			TextThemeName.CheckTextFontSizeChange(MonoSingleton<MainSystem>.inst.pXmlManager.Get_XmlString(_item.transform.parent.name));
            StartCoroutine("THEME_EVENT");
        }
        else
        {
        }
    }
    /// <summary>
    /// Hides all three action buttons and replaces any earlier preview under THEME_TOP with a fresh
    /// copy that grows from zero to 0.6 scale while spinning once. After that one-second tween it
    /// shows exactly one button.
    /// </summary>
    IEnumerator THEME_EVENT()
	{
		ThemeStartButton.SetActive(false);
		ThemeLockOpenButton.SetActive(false);
		ThemeClearButton.SetActive(false);
		if (rc_ThemeCopyObject == null)
		{
			rc_ThemeCopyObject = Instantiate(pf_ThemeCopyObject, THEME_TOP);
			rc_ThemeCopyObject.transform.localScale = Vector3.zero;
			rc_ThemeCopyObject.transform.Find("SHADOW").gameObject.SetActive(false);
			LeanTween.scale(rc_ThemeCopyObject, Vector3.one*0.6f, 1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine);
			LeanTween.rotateAroundLocal(rc_ThemeCopyObject, Vector3.up, 360f, 1f).setUseEstimatedTime(true);
		}
		else
		{
			Destroy(rc_ThemeCopyObject);
			rc_ThemeCopyObject = null;
			rc_ThemeCopyObject = Instantiate(pf_ThemeCopyObject, THEME_TOP);
			rc_ThemeCopyObject.transform.Find("SHADOW").gameObject.SetActive(false);
			rc_ThemeCopyObject.transform.localScale = Vector3.zero;
			LeanTween.scale(rc_ThemeCopyObject, Vector3.one*0.6f, 1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine);
			LeanTween.rotateAroundLocal(rc_ThemeCopyObject, Vector3.up, 360f, 1f).setUseEstimatedTime(true);
		}
        
        yield return new WaitForSeconds(1f);
        // A value of 1 shows clear if every object is built, otherwise unlock at or above
        // ThemeLock and start below it. A value of 2 shows clear, and any other value shows
        // unlock.
        if (MonoSingleton<MainSystem>.inst.SelectThemeInfo(int.Parse(pf_ThemeCopyObject.name.Substring(6))) == 1)
		{
            // pThemeData.ThemeIndex is one-based, so one is subtracted to index ThemeObjectInfo.
            if (ThemeObjectInfo[MonoSingleton<MainSystem>.inst.pThemeData.ThemeIndex-1].ClearCheck())
            {
                ThemeClearButton.SetActive(true);
                ThemeStartButton.SetActive(false);
            }
            else
            {
				Debug.Log("Theme Lock1 : " + MonoSingleton<MainSystem>.inst.ThemeLock);
				Debug.Log("Theme Lock2 : " + int.Parse(pf_ThemeCopyObject.name.Substring(6)));
				if (MonoSingleton<MainSystem>.inst.ThemeLock <= int.Parse(pf_ThemeCopyObject.name.Substring(6)))
				{
					ThemeLockOpenButton.SetActive(true);
				}
				else
				{
					ThemeStartButton.SetActive(true);
				}
			}
		}
		else if(MonoSingleton<MainSystem>.inst.SelectThemeInfo(int.Parse(pf_ThemeCopyObject.name.Substring(6))) == 2)
		{
			ThemeClearButton.SetActive(true);
			ThemeStartButton.SetActive(false);
		}
		else	
		{
			ThemeLockOpenButton.SetActive(true);			
		}
	}

	/// <summary>
	/// Slides the out panel away and, after the one second the tweens take, brings the in panel
	/// back.
	/// </summary>
	public IEnumerator SceneAnimation(GameObject _outPanel, GameObject _inPanel)
	{
		StartCoroutine(SceneAnimationOut(_outPanel));
		yield return new WaitForSeconds(1f);
		SceneAnimationIn(_inPanel);
	}

	private void SceneAnimationIn(GameObject _inPanel)
	{
		_inPanel.SetActive(true);
		// Each panel needs TOP, BOTTOM and BOTTOM/AdRoot children, or .gameObject throws on the
		// null Find result.
		GameObject _inpanelTop = _inPanel.transform.Find("TOP").gameObject;
		GameObject _inpanelBottom = _inPanel.transform.Find("BOTTOM").gameObject;

		// Tweens to Y 0, so a panel left at ±40 by SceneAnimationOut slides back from there.
		LeanTween.moveLocalY(_inpanelTop, 0f, 1f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);
		LeanTween.moveLocalY(_inpanelBottom, 0f, 1f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);
		_inPanel.transform.Find("BOTTOM/AdRoot").gameObject.SetActive(true);
	}

	private IEnumerator SceneAnimationOut(GameObject _outPanel)
	{
		GameObject _outpanelTop = _outPanel.transform.Find("TOP").gameObject;
		GameObject _outpanelBOTTOM = _outPanel.transform.Find("BOTTOM").gameObject;
		LeanTween.moveLocalY(_outpanelTop, 40f, 1f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);
		LeanTween.moveLocalY(_outpanelBOTTOM, -40f, 1f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);
		_outPanel.transform.Find("BOTTOM/AdRoot").gameObject.SetActive(false);
		yield return new WaitForSeconds(1f);
		// Deactivated only after the one-second slide, so the panel stays visible while it moves.
		_outPanel.SetActive(false);
	}


	private IEnumerator PlayGame()
	{
		StartCoroutine(SceneAnimationOut(PreStart));
		yield return new WaitForSeconds(1f);
		if (SceneChange == null)
		{
			SceneChange = StartCoroutine("StartLoading", "GameScene");
		}
	}
	private IEnumerator PlayGameStart()
	{
		// Blocks play when no hearts remain, unless HeartLimitedCheck returns true.
		if(HeartSystem.HeartNum() <= 0 && !HeartSystem.HeartLimitedCheck())
		{
			MonoSingleton<MainSystem>.inst.NoHeartPopupOpen();
			yield break;
		}
        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
        StartCoroutine(SceneAnimationOut(this.THEME_SCROLL.gameObject));
		yield return new WaitForSeconds(1f);
		// A second press during the wait finds SceneChange set, so only the first press spends a
		// heart and starts the load.
		if (SceneChange == null)
		{
			HeartSystem.HeartMinus();
            SceneChange = StartCoroutine("StartLoading", "GameScene");
		}
	}
	private IEnumerator StartLoading(string Scene)
	{
		MonoSingleton<MainSystem>.inst.LoadingOn();
		// Collects garbage before the async load, then yields until the load completes.
		System.GC.Collect();
		async = Application.LoadLevelAsync(Scene);
		yield return async;
	}
	public void PreStartPopupOn()
	{
		StartCoroutine(SceneAnimation(MissionBoard, PreStart));
	}

	private IEnumerator BackButtonClick()
	{
        StartCoroutine(SceneAnimationOut(PreStart));
		yield return new WaitForSeconds(1f);
		THEME_SCROLL.gameObject.SetActive(true);
	}

	private void WelcomePopupOpen()
	{
		WelcomePopup.SetActive(true);
	}

	private void WelcomePopupClose()
	{
		// Storing 1 stops ThemeSceneStartEvent from opening the popup again; Save writes it at
		// once.
		PlayerPrefs.SetInt("WelcomePopup", 1);
		PlayerPrefs.Save();

        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
        WelcomePopup.SetActive(false);
	}

	/// <summary>
	/// Holds one theme button's child references and progress counts; _iThemeNum is the zero-based
	/// index used for MainSystem lookups and sprite names.
	/// </summary>
	public class ThemeContents
	{
		int _iThemeNum;

		tk2dUIItem StartButton;
		tk2dTextMesh BUILD_COUNT;
		GameObject BUILD_CLEAR_TXT;
		tk2dSprite THEME_ICON;
		GameObject LOCK_ICON;
		GameObject SelectImg;
		GameObject SelectEffect;

		int _iClearObject;
		int _MaxObjectCount;

		public tk2dUIItem StartButtonItem
		{
			get { return this.StartButton; }
		}
		public void InitTheme(Transform tThemeObject, int themeNum)
		{
			_iThemeNum = themeNum;
			StartButton = tThemeObject.Find("StartButton").GetComponent<tk2dUIItem>();
			BUILD_COUNT = StartButton.transform.Find("TextMesh").GetComponent<tk2dTextMesh>();
			BUILD_CLEAR_TXT = StartButton.transform.Find("CLEAR").gameObject;
			THEME_ICON = tThemeObject.GetComponent<tk2dSprite>();
			LOCK_ICON = tThemeObject.Find("Lock").gameObject;
			SelectImg  = tThemeObject.Find("Select").gameObject;
			SelectEffect = SelectImg.transform.Find("Mark").gameObject;

			string key = "theme"+(_iThemeNum+1)+"score";
            string settingThemedata = PlayerPrefs.GetString(key, string.Empty);
			ThemeData themeData;

            if (settingThemedata == string.Empty)
			{
				string sourceFileName = "theme_json/theme";
				sourceFileName += (_iThemeNum + 1);
				TextAsset themeAsset = Resources.Load<TextAsset>(sourceFileName);
                themeData = JsonUtility.FromJson<ThemeData>(themeAsset.ToString());

			}
			else
			{
				themeData = new ThemeData();
				themeData.ThemeIndex = _iThemeNum + 1;
				string[] fields = settingThemedata.Split(',');
				// Only the count field is read here, as the progress total.
				themeData.ObjectCount = System.Convert.ToInt32(fields[0]);
			}
            
            // Both counts are read once here; SetTheme and ClearCheck reuse them without
            // reloading.
            _iClearObject = (MonoSingleton<MainSystem>.inst.pThemeIndex.GetThemeIndex(_iThemeNum));
            _MaxObjectCount = themeData.ObjectCount;

			SetTheme();
		}

		public void SetTheme()
		{
			// A value of 0 means locked: the closed icon and lock show and the count is hidden.
			// Icon names use two-digit one-based numbers, e.g. index 0 gives "t_01_1".
			if (MonoSingleton<MainSystem>.inst.SelectThemeInfo(_iThemeNum) == 0)
			{
				THEME_ICON.spriteId = THEME_ICON.GetSpriteIdByName(string.Format("t_{0:00}_1", _iThemeNum+1));
				tk2dSprite _Lock = LOCK_ICON.GetComponent<tk2dSprite>();
				_Lock.spriteId = _Lock.GetSpriteIdByName("t_lock");
				LOCK_ICON.SetActive(true);
				BUILD_COUNT.gameObject.SetActive(false);
			}
			else
			{
				LOCK_ICON.SetActive(false);
				THEME_ICON.spriteId = THEME_ICON.GetSpriteIdByName(string.Format("t_{0:00}_open", _iThemeNum+1));
				
				if (ClearCheck())
				{
					BUILD_COUNT.SetText(string.Empty);
					BUILD_CLEAR_TXT.SetActive(true);
				}
				else
				{
					BUILD_CLEAR_TXT.SetActive(false);
					// For example, 3 of 8 objects built shows "3/8".
					BUILD_COUNT.SetText(string.Format("{0}/{1}", _iClearObject,_MaxObjectCount));
				}
			}
			// Always clears the selection, cancels the endless spin that SelectedTheme starts and
			// resets its rotation.
			SelectImg.SetActive(false);
			LeanTween.cancel(SelectEffect);
			SelectEffect.transform.localRotation = Quaternion.identity;
		}
		public bool ClearCheck()
		{
			if (_iClearObject == _MaxObjectCount)
			{
				return true;
			}
			return false;
		}

		public void SelectedTheme()
		{
			// A locked theme switches the lock sprite to "t_open" while selected; SetTheme
			// restores "t_lock".
			if (MonoSingleton<MainSystem>.inst.SelectThemeInfo(_iThemeNum) == 0)
			{
				LOCK_ICON.SetActive(true);
				tk2dSprite _Lock = LOCK_ICON.GetComponent<tk2dSprite>();
				_Lock.spriteId = _Lock.GetSpriteIdByName("t_open");
			}
			else
			{
				LOCK_ICON.SetActive(false);
			}
			SelectImg.SetActive(true);
			// setRepeat(-1) repeats without end, so only the cancel in SetTheme stops it.
			LeanTween.rotateAroundLocal(SelectEffect, Vector3.back, 360f, 1f).setUseEstimatedTime(true).setRepeat(-1);
		}

		public void BuildClearTextPosCheck()
		{
			// Hides the CLEAR label when its world Y leaves the range -6 to 5.2; inside that range
			// it shows only for a cleared theme.
			if (BUILD_CLEAR_TXT.transform.position.y > 5.2f || BUILD_CLEAR_TXT.transform.position.y < -6f)
			{
				if (BUILD_CLEAR_TXT.activeSelf)
				{
					BUILD_CLEAR_TXT.SetActive(false);
				}
			}
			else
			{
				if (ClearCheck())
				{
					BUILD_CLEAR_TXT.SetActive(true);
				}
				else
				{
					BUILD_CLEAR_TXT.SetActive(false);
				}
			}
		}
	}
}
