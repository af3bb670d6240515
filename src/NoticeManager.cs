/*
 * Holds the server notice feed. Parse turns a JSON "notice" array into NoticeInfo entries, each of
 * which also applies any settings encoded in its title. It keeps the entries whose title starts
 * with the current language prefix and whose index was not dismissed today, sorted by index.
 * ShowNotice creates one board per kept notice and pushes it on a stack that BackButtonClicked and
 * PopNoticeBoard unwind. Dismissed indices are saved with a day code under the "Notice" preference
 * key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using UnityEngine;

public class NoticeManager : ScriptableObject
{
	/// <summary>
	/// One decoded notice; title and content stay empty until Parse fills them.
	/// </summary>
	public class NoticeInfo
	{
		private long _index;

		private bool _showEventImage;

		private int _eventImage;

		private string _title = string.Empty;
		private string _content = string.Empty;

		public bool IsRubyEvent
		{
			get;
			set;
		}

		public bool IsNeedToShow
		{
			get;
			private set;
		}

		public long Index
		{
			get
			{
				return this._index;
			}
		}

		public string Title
		{
			get
			{
				return this._title;
			}
		}

		public string Content
		{
			get
			{
				return this._content;
			}
		}

		public bool ShowEvent
		{
			get
			{
				return this._showEventImage;
			}
		}

		public int EventImage
		{
			get
			{
				return this._eventImage;
			}
		}

		/// <summary>
		/// Reads "seq" as the index, an optional "event" number, and the Base64Url-encoded UTF-8
		/// "title" and "message". A missing "seq", "title" or "message" throws, because ToString is
		/// called on null. A title with a known prefix also writes settings to MainSystem or
		/// PlayerPrefs; the checks run in order and only the first matching prefix applies.
		/// </summary>
		public void Parse(Hashtable json)
		{
			this.IsNeedToShow = true;
			this._index = Convert.ToInt64(json["seq"].ToString());
			if (json["event"] != null)
			{
				this._eventImage = Convert.ToInt32(json["event"].ToString());
			}
			this._title = Encoding.UTF8.GetString(ZioUtils.Utils.Base64UrlDecode(json["title"].ToString()));
			this._content = Encoding.UTF8.GetString(ZioUtils.Utils.Base64UrlDecode(json["message"].ToString()));
			// The list after the 11-character prefix gives one flag per theme, and any nonzero
			// number opens that theme. Example: "theme_open:1,0,1" gives [true, false, true] and
			// ThemeLock 2, which is also saved as "themelock".
			if (this._title.StartsWith("theme_open:"))
			{
				string[] themeFlags = this._title.Substring(11).Split(new char[]
				{
					','
				});
				MonoSingleton<MainSystem>.inst.bThemeOpen = new bool[themeFlags.Length];
				MonoSingleton<MainSystem>.inst.ThemeLock = 0;
				for (int i = 0; i < themeFlags.Length; i++)
				{
					MonoSingleton<MainSystem>.inst.bThemeOpen[i] = Convert.ToBoolean(Convert.ToInt32(themeFlags[i]));
					if (MonoSingleton<MainSystem>.inst.bThemeOpen[i])
					{
						MonoSingleton<MainSystem>.inst.ThemeLock++;
					}
				}
				PlayerPrefs.SetInt("themelock", MonoSingleton<MainSystem>.inst.ThemeLock);
			}
			else if (this._title.StartsWith("ads_order:"))
			{
				// Only the one character after the prefix is read, so "ads_order:12" yields 1.
				int nAdsOrder = Convert.ToInt32(this._title.Substring(10, 1));
				MonoSingleton<MainSystem>.inst.nAdsOrder = nAdsOrder;
			}
			else if (this._title.StartsWith("ingame_reward:"))
			{
				int rewardFlag = Convert.ToInt32(this._title.Substring(14, 1));
				MonoSingleton<MainSystem>.inst.bInGameRewardUse = Convert.ToBoolean(rewardFlag);
			}
			else if (this._title.StartsWith("bomb_bonus:"))
			{
				// Exactly two characters are read after this prefix, and three after max_level
				// below; a shorter title makes Substring throw.
				PlayerPrefs.SetInt("bomb_bonus", Convert.ToInt32(this._title.Substring(11, 2)));
			}
			else if (this._title.StartsWith("max_level:"))
			{
				PlayerPrefs.SetInt("max_level", Convert.ToInt32(this._title.Substring(10, 3)));
			}
			else if (this._title.StartsWith("ads_percent:"))
			{
				// Each comma-separated value is stored under a 1-based key: "ads_percent:30,50"
				// sets ads_value1 to 30 and ads_value2 to 50.
				string[] adsPercents = this._title.Substring(12).Split(new char[]
				{
					','
				});
				for (int j = 0; j < adsPercents.Length; j++)
				{
					PlayerPrefs.SetInt("ads_value" + (j + 1).ToString(), Convert.ToInt32(adsPercents[j]));
				}
			}
			else if (this._title.StartsWith("theme1score"))
			{
				PlayerPrefs.SetString("theme1score", this._content);
			}
			else if (this._title.StartsWith("theme2score"))
			{
				PlayerPrefs.SetString("theme2score", this._content);
			}
			else if (this._title.StartsWith("theme3score"))
			{
				PlayerPrefs.SetString("theme3score", this._content);
			}
			else if (this._title.StartsWith("theme4score"))
			{
				PlayerPrefs.SetString("theme4score", this._content);
			}
			else if (this._title.StartsWith("theme5score"))
			{
				PlayerPrefs.SetString("theme5score", this._content);
			}
			else if (this._title.StartsWith("theme6score"))
			{
				PlayerPrefs.SetString("theme6score", this._content);
			}
			else if (this._title.StartsWith("theme7score"))
			{
				PlayerPrefs.SetString("theme7score", this._content);
			}
			else if (this._title.StartsWith("theme8score"))
			{
				PlayerPrefs.SetString("theme8score", this._content);
			}
			else if (this._title.StartsWith("theme9score"))
			{
				PlayerPrefs.SetString("theme9score", this._content);
			}
			else if (this._title.StartsWith("theme10score"))
			{
				PlayerPrefs.SetString("theme10score", this._content);
			}
		}
	}

	protected class NoticeComparer : IComparer<NoticeManager.NoticeInfo>
	{
		public int Compare(NoticeManager.NoticeInfo x, NoticeManager.NoticeInfo y)
		{
			return x.Index.CompareTo(y.Index);
		}
	}

	private static NoticeManager _instance;

	/// <summary>
	/// Set once boards are shown; ShowNotice then does nothing until ReShow is cleared.
	/// </summary>
	private bool _show;

	private int _daycode;

	private GameObject _template;

	private bool _noticeshow;

	private List<NoticeManager.NoticeInfo> _noticeList = new List<NoticeManager.NoticeInfo>();

	private List<NoticeManager.NoticeInfo> _optionNoticeList = new List<NoticeManager.NoticeInfo>();

	private List<long> _checkedList = new List<long>();

	private Stack<GameObject> _noticeBoardStack = new Stack<GameObject>();

	public static NoticeManager sharedInstance
	{
		get
		{
			if (NoticeManager._instance == null)
			{
				NoticeManager._instance = ScriptableObject.CreateInstance<NoticeManager>();
				NoticeManager._instance.Initialize();
			}
			return NoticeManager._instance;
		}
	}

	public bool ReShow
	{
		get
		{
			return this._show;
		}
		set
		{
			this._show = value;
		}
	}

	public bool Noticeshow
	{
		get
		{
			return this._noticeshow;
		}
		set
		{
			this._noticeshow = value;
		}
	}

	/// <summary>
	/// Restores dismissed indices only when the saved day code equals today's UTC day code.
	/// Otherwise the old list is ignored and today's code is kept, so the next Save starts a new
	/// day.
	/// </summary>
	private void Initialize()
	{
		this._template = (Resources.Load("NoticeTemplate") as GameObject);
		int dayCode = ZioUtils.Time.GetDayCode(DateTime.UtcNow);
		string saved = PlayerPrefs.GetString("Notice", string.Empty);
		if (saved != string.Empty)
		{
			Hashtable savedJson = ZioUtils.JSON.JsonDecode(saved) as Hashtable;
			this._daycode = Convert.ToInt32(savedJson["daycode"].ToString());
			if (this._daycode == dayCode)
			{
				string[] checkedIds = savedJson["checked"].ToString().Split(new char[]
				{
					','
				});
				for (int i = 0; i < checkedIds.Length; i++)
				{
					this._checkedList.Add(Convert.ToInt32(checkedIds[i]));
				}
			}
			else
			{
				this._daycode = dayCode;
			}
		}
		else
		{
			this._daycode = dayCode;
		}
	}

	/// <summary>
	/// Noticeshow selects which list to display. Each board sits at the camera's height, 0.5
	/// further along negative z than the one before it: three notices go to z -50, -50.5 and -51.
	/// </summary>
	public void ShowNotice()
	{
		if (this._show)
		{
			return;
		}
		this._show = true;
		int boardCount = 0;
		if (!this._noticeshow)
		{
			Debug.Log("_notice Count? : " + this._noticeList.Count);
			foreach (NoticeManager.NoticeInfo notice in this._noticeList)
			{
				GameObject board = UnityEngine.Object.Instantiate<GameObject>(this._template);
				board.transform.position = new Vector3(0f, Camera.main.transform.position.y, -50f - boardCount++ * 0.5f);
				board.GetComponent<NoticeBoardScript>().Initialize(notice);
				board.GetComponent<NoticeBoardScript>().Show();
				this._noticeBoardStack.Push(board);
			}
		}
		else
		{
			foreach (NoticeManager.NoticeInfo notice in this._optionNoticeList)
			{
				GameObject board = UnityEngine.Object.Instantiate<GameObject>(this._template);
				board.transform.position = new Vector3(0f, Camera.main.transform.position.y, -50f - boardCount++ * 0.5f);
				board.GetComponent<NoticeBoardScript>().Initialize(notice);
				board.GetComponent<NoticeBoardScript>().Show();
				this._noticeBoardStack.Push(board);
			}
		}
	}

	public int GetBoardCount()
	{
		return this._noticeBoardStack.Count;
	}

	public void PopNoticeBoard()
	{
		this._noticeBoardStack.Pop();
	}

	/// <summary>
	/// Pops before forwarding, so the board leaves the stack even if it is null. Stack.Pop throws
	/// when the stack is empty, so callers should check GetBoardCount first.
	/// </summary>
	public void BackButtonClicked()
	{
		GameObject board = this._noticeBoardStack.Pop();
		if (board != null)
		{
			board.GetComponent<NoticeBoardScript>().BackButtonClicked();
		}
	}

	/// <summary>
	/// Every notice is parsed, so settings in its title take effect even when the language prefix
	/// or the checked list filters the notice out.
	/// </summary>
	public void Parse(Hashtable root)
	{
		this._noticeList.Clear();
		this._optionNoticeList.Clear();
		ArrayList notices = root["notice"] as ArrayList;
		foreach (Hashtable noticeJson in notices)
		{
			NoticeManager.NoticeInfo noticeInfo = new NoticeManager.NoticeInfo();
			noticeInfo.Parse(noticeJson);
			if (noticeInfo.Title.StartsWith(MonoSingleton<MainSystem>.inst.strNoticeLanguage) && !this._checkedList.Contains(noticeInfo.Index))
			{
				this._noticeList.Add(noticeInfo);
			}
		}
		this._noticeList.Sort(new NoticeManager.NoticeComparer());
	}

	/// <summary>
	/// Saves right away so the dismissal persists; adding the same index twice throws.
	/// </summary>
	public void AddChecked(long index)
	{
		if (this._checkedList.Contains(index))
		{
			throw new InvalidOperationException("Duplicated chekced notice index");
		}
		this._checkedList.Add(index);
		this.Save();
	}

	/// <summary>
	/// Removes only the first notice with this index; the break is required because the foreach
	/// would throw if it continued after the list changed.
	/// </summary>
	public void RemoveList(long index)
	{
		if (this._noticeList.Count > 0)
		{
			foreach (NoticeManager.NoticeInfo notice in this._noticeList)
			{
				if (notice.Index == index)
				{
					this._noticeList.Remove(notice);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Writes the day code and the checked indices as one comma-separated string, so [5, 9] becomes
	/// "5,9", the format Initialize splits.
	/// </summary>
	public void Save()
	{
		Hashtable savedJson = new Hashtable();
		savedJson.Add("daycode", this._daycode);
		int count = this._checkedList.Count;
		StringBuilder stringBuilder = new StringBuilder(64);
		for (int i = 0; i < count; i++)
		{
			if (i < count - 1)
			{
				stringBuilder.Append(string.Format("{0},", this._checkedList[i]));
			}
			else
			{
				stringBuilder.Append(this._checkedList[i].ToString());
			}
		}
		savedJson.Add("checked", stringBuilder.ToString());
		PlayerPrefs.SetString("Notice", ZioUtils.JSON.JsonEncode(savedJson));
	}
}
