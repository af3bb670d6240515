/*
 * Holds the player's saved progress and the game-wide popup logic in one singleton that is kept
 * alive across scene loads. DataLoadInit reads level-independent progress (items, theme unlocks
 * and scores, quests, events, gems, options, ad settings) from PlayerPrefs, and small Save methods
 * write it back. Multi-value records are comma-separated strings that the nested DirtyData classes
 * parse and encode. OnCompleteLogin merges the server's level with the local one and, when
 * bClientInfoLoad is false, copies server fields into the same PlayerPrefs keys so the loaders
 * pick them up. The rest opens popups with a shared scale tween, routes Escape to the topmost open
 * popup, runs the daily card reward, handles returning from background, and downloads newer map
 * data when a remote version number is higher.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class MainSystem : MonoSingleton<MainSystem>
{
    /// <summary>
    /// One flag per theme slot, ten in all, each starting true.
    /// </summary>
    [HideInInspector]
    public bool[] bThemeOpen = new bool[10] { true, true, true, true, true, true, true, true, true, true };

    [HideInInspector]
    public bool bInGameRewardUse = true;

    /// <summary>
    /// Starts at 5 and is replaced by the "bomb_bonus" PlayerPrefs value, also defaulting to 5, in
    /// DataLoadInit.
    /// </summary>
    [HideInInspector]
    public int nBombBonus = 5;

    /// <summary>
    /// DataLoadInit resets this to 500 every time it runs, so a value set in the Inspector does not
    /// survive loading.
    /// </summary>
    [HideInInspector]
    public int nMaxLevel = 500;

    /// <summary>
    /// Starts at 1 and is read from the "iLevel" key by LevelLoad in Awake. Setting Level does not
    /// persist; LevelSave must be called to write it.
    /// </summary>
    private int iLevel = 1;
    public int Level
    {
        get { return iLevel; }
        set { iLevel = value; }
    }

    public Font KoreanFont;
    public Material KoreanFontMaterial;

    public Font EnglishFont;
    public Material EnglishFontMaterial;

    public Font JapaneseFont;
    public Material JapaneseFontMaterial;

    public GameObject GoogleInapp;


    public GameObject pf_LoadingObject;

    public Transform SPINE_BG_POS;

    /// <summary>
    /// Returns the SecureData instance that OnEnable creates; it is null before OnEnable has run.
    /// </summary>
    [HideInInspector]
    public GalsafenUtils.SecureData SecureData
    {
        get { return _secureData; }
    }

    public ThemeData pThemeData;

    public XMLManager pXmlManager;
    //===================================================================
    // clientVersion
    //===================================================================
    public GameObject RwardOpenPopup;
    public GameObject RwardHeardObj;
    public GameObject RwardRmbObj;

    /// <summary>
    /// Assigned 110 in Awake, overwriting any Inspector value.
    /// </summary>
    [HideInInspector]
    public int nClientVerstion;
    /// <summary>
    /// Set by OnCompleteLoginError. When true, DataLoadInit raises ThemeLock to at least 10.
    /// </summary>
    public bool ServerLinkError;
    [HideInInspector]
    public int nAdsOrder;

    [HideInInspector]
    public string strNotice;

    /// <summary>
    /// Each entry is an ad percentage slot; DataLoadInit fills lsAds_Percent rather than this
    /// array.
    /// </summary>
    [HideInInspector]
    public int[] nAdsPercent;

    /// <summary>
    /// Chosen in Awake from the device language, e.g. "k_notice" for Korean and "e_notice" for any
    /// language without its own case.
    /// </summary>
    [HideInInspector]
    public string strNoticeLanguage;
    //===================================================================

    private GalsafenUtils.SecureData _secureData;

    /// <summary>
    /// Gold is kept inside SecureData rather than in PlayerPrefs, so reading or writing it before
    /// OnEnable has created _secureData throws NullReferenceException.
    /// </summary>
    public int nGold
    {
        get { return _secureData.GetDataNum(GalsafenUtils.SecureDataType.eGold); }
        set { _secureData.SetDataNum(GalsafenUtils.SecureDataType.eGold, value); }
    }

    [HideInInspector]
    public string strUnlimitedHeart;

    /// <summary>
    /// Gem amount granted when RwardOpenPopupOn gets "1".
    /// </summary>
    private const int REWARD_HEARD_COUNT = 15;
    private const int REWARD_LOVE_COUNT = 1;

    public int iRetryCount;

    /// <summary>
    /// Opens the reward popup and grants the reward for the given code. "1" shows the RMB object
    /// and adds REWARD_HEARD_COUNT (15) gems; "2" shows the heart object and adds one heart. Any
    /// other string only opens the popup with both child objects left as they were.
    /// </summary>
    public void RwardOpenPopupOn(string param)
    {
        AudioSystem.inst.AudioPlayer(SoundFx.CLICK);

        RwardOpenPopup.SetActive(true);
        if (param == "1")
        {
            RwardRmbObj.SetActive(true);
            RwardHeardObj.SetActive(false);
            AddGem(REWARD_HEARD_COUNT);
        }
        else if (param == "2")
        {
            RwardRmbObj.SetActive(false);
            RwardHeardObj.SetActive(true);
            HeartSystem.GetHeartUP(1);
        }
    }

    /// <summary>
    /// Only hides the popup; the reward was already granted when it was opened.
    /// </summary>
    void RwardOpenPopupClose()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        RwardOpenPopup.SetActive(false);
    }

    public void LoadingOn()
    {
        pf_LoadingObject.SetActive(true);
    }

    /// <summary>
    /// PlayerPrefs key for the gem count; GetGem creates it with 0 on first read.
    /// </summary>
    private const string GEM_COUNT = "gemcount";

    public GameObject ShopObject;
    /// <summary>
    /// Tab group found under the shop in Awake; its SelectedIndex is set from ShopTapType in
    /// ShopOpen.
    /// </summary>
    private tk2dUIToggleButtonGroup ShopType;

    /// <summary>
    /// The enum values 0, 1 and 2 are cast directly to the shop tab index, so their order must
    /// match the tab order.
    /// </summary>
    public enum ShopTapType
    {
        eHeart,
        eItem,
        ePackage
    }

    public GameObject MovesUpPopup;
    /// <summary>
    /// Persisted under "MoveUpItem" by MoveUpItemSave and restored in DataLoadInit.
    /// </summary>
    public int MoveUpItem = 0;

    public int ShuffleItem = 0;

    public GameObject DailyPopup;

    /// <summary>
    /// True means muted. Stored as 1/0 under "BGM" and "SOUNDFX" by SaveOption and read back in
    /// Awake.
    /// </summary>
    public bool isBGM_OFF = false;
    public bool isSOUNDFX_OFF = false;

    public GameObject LevelSelect;

    public GameObject NoHeartPopup;

    /// <summary>
    /// Daily card popup. strDailyDate holds the earliest UTC time the next free pick is allowed, as
    /// a DateTime.ToBinary string; empty means no pick has been made.
    /// </summary>
    public GameObject DailyBonus;
    [HideInInspector]
    public string strDailyDate;
    /// <summary>
    /// Number of extra picks granted by DailyBonusAD_Finish during this opening of the popup; reset
    /// to 0 in DailyBonusOn.
    /// </summary>
    private int SelectCount;
    private int cardIndex;
    /// <summary>
    /// Blocks SelectCard while true. Set when a card is picked or when today's reward was already
    /// taken, cleared when a pick is allowed.
    /// </summary>
    private bool isSelected = false;
    public GameObject DailyBonusOKBtn;
    public GameObject CardSelectText;

    private ClampContentText DailyBonusText;
    private ClampContentText DailyRewardInfoText;

    /// <summary>
    /// The four card transforms; the card index, which is parsed from the clicked item's name,
    /// indexes this array and selects the reward in DailyRewardSelect.
    /// </summary>
    public Transform[] DailyCard = new Transform[4];

    /// <summary>
    /// Fixed x slots the cards are spread over; cardShuffle permutes them into DailyCardNewPosX.
    /// </summary>
    private float[] DailyCardPosX = new float[4] { -6.3f, -2.1f, 2.1f, 6.3f };

    private float[] DailyCardNewPosX = new float[4];


    /// <summary>
    /// Accumulates the localized names of rewards picked in this session, joined by ", ".
    /// </summary>
    private string DailyRewardText = string.Empty;

    public SkeletonAnimation DailySpineParticle;

    [HideInInspector]
    public bool bMapCheck;

    public GameObject CREDITS_POPUP;
    public GameObject EXIT_POPUP;

    /// <summary>
    /// Real time at which the app was paused, compared on resume to decide between reload, pause
    /// popup or nothing.
    /// </summary>
    private float fOutTime;
    public bool isADView;
    /// <summary>
    /// Set on pause so the resume branch runs only after a pause this object saw.
    /// </summary>
    private bool bPaused;
    /// <summary>
    /// Cleared before every return to INITSCENE.
    /// </summary>
    public bool isInit;

    public GameObject ComingSoonPopup;

    /// <summary>
    /// No-ads flag; persisted as 1/0 under "noad" through the NoADMOB setter.
    /// </summary>
    private bool _noAdmob = false;

    public GameObject VIDEO_ERROR_POPUP;

    /// <summary>
    /// Chooses the message in VIDEO_ERROR_POPUP_OPEN; only NETWORK_ERROR has its own text, every
    /// other value shows the video error text.
    /// </summary>
    public enum ERROR_TYPE
    {
        none = 0,
        NETWORK_ERROR,
        NO_AD_ERROR
    }

    public GameObject OptionPause;
    public GameObject PAUSEPOPUP;

    public GameObject pADBALLOON;

    public GameObject REWARD_VIDEO_POPUP;
    public GameObject REWARDSYSTEM_POPUP;

    /// <summary>
    /// Server user data from the last successful login; null until then.
    /// </summary>
    [HideInInspector]
    private Hashtable pUserData;

    /// <summary>
    /// Best score, persisted under "iMaxScore" by the MaxScore setter.
    /// </summary>
    private int _iMaxScore = 0;

    public GameObject InitPopup;
    public GameObject GemPopup;
    public GameObject QUESTSUCCESS_POPUP;

    /// <summary>
    /// Base for the record classes below. The flag is only set and read; ItemInfoData and the quest
    /// and event lists save immediately instead of relying on it.
    /// </summary>
    public class DirtyData
    {
        protected bool _dirty = false;
        public bool IsDirty { get { return _dirty; } }

        public void SetDirty() { _dirty = true; }
        public void SetClean() { _dirty = false; }
    }

    /// <summary>
    /// Six item counts stored as one comma-separated string under "ITEMINFO". Every change saves at
    /// once through ItemSave, so a Set, Gain or Use is persisted before it returns.
    /// </summary>
    public class ItemInfoData : DirtyData
    {
        private int[] _itemCount = new int[6];

        public void Parse(string data)
        {
            // A missing record (PlayerPrefs returns an empty string for a missing key) resets all
            // six counts to 0.
            if (data == string.Empty || data == null)
            {
                for (int i = 0; i != 6; ++i)
                    _itemCount[i] = 0;
            }
            else
            {
                // Only the first six fields are read: a seventh field is ignored, fewer than six
                // throws IndexOutOfRangeException, and a non-number throws FormatException.
                string[] strs = data.Split(',');

                for (int i = 0; i != 6; ++i)
                    _itemCount[i] = int.Parse(strs[i]);
            }
        }

        public int GetCount(int index)
        {
            return _itemCount[index];
        }

        /// <summary>
        /// Overwrites the count and saves; index must be 0 to 5.
        /// </summary>
        public void Set(int index, int value)
        {
            _itemCount[index] = value;
            MonoSingleton<MainSystem>.inst.ItemSave();
        }

        /// <summary>
        /// Adds value (which may be negative) to the count and saves, e.g. count 3 with Gain(i, 2)
        /// stores 5.
        /// </summary>
        public void Gain(int index, int value)
        {
            _itemCount[index] += value;
            MonoSingleton<MainSystem>.inst.ItemSave();
        }

        /// <summary>
        /// Decrements by exactly one with no lower bound check here, then saves.
        /// </summary>
        public void Use(int index)
        {
            _itemCount[index]--;
           
            MonoSingleton<MainSystem>.inst.ItemSave();
        }

        /// <summary>
        /// Produces the same six-field layout that Parse expects, e.g. "0,2,0,1,0,0".
        /// </summary>
        public string Encode()
        {
            return string.Format("{0},{1},{2},{3},{4},{5}",
                _itemCount[0],
                _itemCount[1],
                _itemCount[2],
                _itemCount[3],
                _itemCount[4],
                _itemCount[5]);
        }
    }

    /// <summary>
    /// Progress for nThemeQuestCount (10) theme quests, kept in a list and saved under "THEMEQUEST"
    /// on every Set.
    /// </summary>
    public class ThemeQuest : DirtyData
    {
        private System.Collections.Generic.List<int> ThemeQuestList = new System.Collections.Generic.List<int>();

        /// <summary>
        /// Parse appends to the list instead of clearing it, so it is expected to run once on a
        /// fresh instance; Get and Set use the first ten entries.
        /// </summary>
        public void Parse(string data)
        {
            if (data == string.Empty || data == null)
            {
                for (int i = 0; i < nThemeQuestCount; ++i)
                    ThemeQuestList.Add(0);
            }
            else
            {
                string[] strs = data.Split(',');

                for (int i = 0; i < nThemeQuestCount; ++i)
                    ThemeQuestList.Add(int.Parse(strs[i]));
            }
        }

        /// <summary>
        /// Writes the value and calls SaveThemeQuest, which sets the PlayerPrefs key without
        /// calling PlayerPrefs.Save.
        /// </summary>
        public void Set(int index, int value)
        {
            ThemeQuestList[index] = value;
            MainSystem.SaveThemeQuest();
        }

        public int Get(int nIndex)
        {
            return ThemeQuestList[nIndex];
        }

        /// <summary>
        /// Joins all entries with commas and no trailing comma, e.g. [0,1,2] gives "0,1,2". The
        /// last-element access needs at least one entry, which Parse always adds.
        /// </summary>
        public string Encode()
        {
            string SaveData = string.Empty;
            for (int i = 0; i < ThemeQuestList.Count - 1; ++i)
            {
                SaveData += ThemeQuestList[i].ToString();
                SaveData += ",";
            }
            SaveData += ThemeQuestList[ThemeQuestList.Count - 1].ToString();
            return SaveData;
        }
    }
    /// <summary>
    /// Entry count used by ThemeQuest.Parse and by QuestCheck's theme loop.
    /// </summary>
    private static int nThemeQuestCount = 10;

    /// <summary>
    /// Progress for nScoreQuestCount (5) score quests, saved under "SCOREQUEST" on every Set.
    /// QuestCheck reads only the first two.
    /// </summary>
    public class ScoreQuest : DirtyData
    {
        private System.Collections.Generic.List<int> ScoreQuestList = new System.Collections.Generic.List<int>();

        public void Parse(string data)
        {
            if (data == string.Empty || data == null)
            {
                for (int i = 0; i < nScoreQuestCount; ++i)
                    ScoreQuestList.Add(0);
            }
            else
            {
                string[] strs = data.Split(',');
                
                for (int i = 0; i < nScoreQuestCount; ++i)
                    ScoreQuestList.Add(int.Parse(strs[i]));
            }
        }

        public void Set(int index, int value)
        {
            ScoreQuestList[index] = value;
            MainSystem.SaveScoreQuest();
        }

        public int Get(int nIndex)
        {
            return ScoreQuestList[nIndex];
        }

        /// <summary>
        /// Encodes exactly nScoreQuestCount entries, unlike ThemeQuest which uses the list's
        /// length.
        /// </summary>
        public string Encode()
        {
            string SaveData = string.Empty;
            for (int i = 0; i < nScoreQuestCount - 1; ++i)
            {
                SaveData += ScoreQuestList[i].ToString();
                SaveData += ",";
            }
            SaveData += ScoreQuestList[nScoreQuestCount - 1].ToString();
            return SaveData;
        }
    }
    /// <summary>
    /// Number of score quest entries parsed and encoded.
    /// </summary>
    private static int nScoreQuestCount = 5;

    /// <summary>
    /// Ten event values saved under "EventInfo" on every Set, with the same parse and encode rules
    /// as ScoreQuest.
    /// </summary>
    public class EventInfo : DirtyData
    {
        private System.Collections.Generic.List<int> EventList = new System.Collections.Generic.List<int>();

        public void Parse(string data)
        {
            if (data == string.Empty || data == null)
            {
                for (int i = 0; i < nEventCount; ++i)
                    EventList.Add(0);
            }
            else
            {
                string[] strs = data.Split(',');

                for (int i = 0; i < nEventCount; ++i)
                    EventList.Add(int.Parse(strs[i]));
            }
        }

        public void Set(int index, int value)
        {
            EventList[index] = value;
            MainSystem.SaveEventInfo();
        }

        public int Get(int nIndex)
        {
            return EventList[nIndex];
        }

        public string Encode()
        {
            string SaveData = string.Empty;
            for (int i = 0; i < nEventCount - 1; ++i)
            {
                SaveData += EventList[i].ToString();
                SaveData += ",";
            }
            SaveData += EventList[nEventCount - 1].ToString();
            return SaveData;
        }
    }
    private static int nEventCount = 10;

    /// <summary>
    /// Ten per-theme index values read from "themeindex". SetThemeIndex only marks the object dirty
    /// and does not write PlayerPrefs.
    /// </summary>
    public class ThemeIndexInfo : DirtyData
    {
        private int[] _ThemeIndex = new int[10];

        public void Parse(string data)
        {
            if (data == string.Empty || data == null)
            {
                for (int i = 0; i < nThemeIndexCount; i++)
                {
                    _ThemeIndex[i] = 0;
                }
            }
            else
            {
                string[] strs = data.Split(',');

                // Unlike the quest lists, an exact field count of ten is required here; any other
                // count throws InvalidOperationException quoting the data.
                if (strs.Length != nThemeIndexCount)
                    throw new System.InvalidOperationException(string.Format("Item count info is wrong : {0}", data));

                for (int i = 0; i < nThemeIndexCount; ++i)
                    _ThemeIndex[i] = System.Convert.ToInt32(strs[i]);
            }
        }

        public int GetThemeIndex(int index)
        {
            return _ThemeIndex[index];
        }

        public void SetThemeIndex(int index, int value)
        {
            // Index range 0 to 9 is checked explicitly; out-of-range indexes throw
            // InvalidOperationException instead of IndexOutOfRangeException.
            if (index < 0 || index > 9)
                throw new System.InvalidOperationException(string.Format("Invalid item index {0}", index));

            _ThemeIndex[index] = value;
            SetDirty();
        }

        public string Encode()
        {
            return string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                _ThemeIndex[0],
                _ThemeIndex[1],
                _ThemeIndex[2],
                _ThemeIndex[3],
                _ThemeIndex[4],
                _ThemeIndex[5],
                _ThemeIndex[6],
                _ThemeIndex[7],
                _ThemeIndex[8],
                _ThemeIndex[9]);
        }
    }
    private static int nThemeIndexCount = 10;

    /// <summary>
    /// Per-theme score values, ten of them, read from "themeScore". When that record is missing
    /// each theme falls back to its own legacy key or its bundled JSON.
    /// </summary>
    public class ThemeScoreInfo : DirtyData
    {
        /// <summary>
        /// Initial values, used only until Parse overwrites every entry.
        /// </summary>
        private int[] _ThemeScore = new int[10] { 15000, 20000, 28000, 40000, 58000, 85000, 124000, 178000, 250000, 343000 };

        public void Parse(string data)
        {
            if (data == string.Empty || data == null)
            {
                for (int i = 0; i < nThemeScoreCount; i++)
                {
                    // For theme i the legacy key is "theme(i+1)score", e.g. "theme3score" when i
                    // is 2.
                    string key = "theme" + (i + 1).ToString() + "score";

                    string value = PlayerPrefs.GetString(key, string.Empty);

                    if(value == string.Empty)
                    {
                        ThemeData themeData;
                        // Loads Resources/theme_json/theme(i+1) and takes the first element of
                        // Objects. A missing asset makes text null and throws
                        // NullReferenceException.
                        string path = "theme_json/theme";
                        path += (i + 1).ToString();
                        TextAsset text = (TextAsset)Resources.Load(path);
                        themeData = JsonUtility.FromJson<ThemeData>(text.ToString());

                        _ThemeScore[i] = themeData.Objects[0];
                    }
                    else
                    {
                        // The legacy value is comma-separated and its second field is the score;
                        // fewer than two fields throws IndexOutOfRangeException.
                        string[] Strs = value.Split(',');

                        _ThemeScore[i] = System.Convert.ToInt32(Strs[1]);
                    }
                }
            }
            else
            {
                string[] strs = data.Split(',');

                // The combined record must have exactly ten fields or InvalidOperationException is
                // thrown.
                if (strs.Length != nThemeScoreCount)
                    throw new System.InvalidOperationException(string.Format("Item count info is wrong : {0}", data));

                for (int i = 0; i < nThemeScoreCount; ++i)
                    _ThemeScore[i] = System.Convert.ToInt32(strs[i]);
            }
        }

        public int GetThemeScore(int index)
        {
            return _ThemeScore[index];
        }

        public void SetThemeScore(int index, int value)
        {
            if (index < 0 || index > 9)
                throw new System.InvalidOperationException(string.Format("Invalid item index {0}", index));

            _ThemeScore[index] = value;
            SetDirty();
        }

        public string Encode()
        {
            return string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                _ThemeScore[0],
                _ThemeScore[1],
                _ThemeScore[2],
                _ThemeScore[3],
                _ThemeScore[4],
                _ThemeScore[5],
                _ThemeScore[6],
                _ThemeScore[7],
                _ThemeScore[8],
                _ThemeScore[9]);
        }
    }
    private static int nThemeScoreCount = 10;

    /// <summary>
    /// Open state per theme (1 open, 0 closed), read from "themeState". SetThemeState marks the
    /// object dirty without writing PlayerPrefs.
    /// </summary>
    public class ThemeStateInfo : DirtyData
    {
        private int[] _ThemeState = new int[10] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

        public void Parse(string data)
        {
            if (data == string.Empty || data == null)
            {
                // A missing record opens only the first theme, e.g. "1,0,0,0,0,0,0,0,0,0".
                for (int i = 0; i < nThemeStateCount; i++)
                {
                    if (i == 0)
                        _ThemeState[i] = 1;
                    else
                        _ThemeState[i] = 0;
                }
            }
            else
            {
                string[] strs = data.Split(',');

                // The same exact-ten-field rule as the other theme records applies.
                if (strs.Length != nThemeStateCount)
                    throw new System.InvalidOperationException(string.Format("Item count info is wrong : {0}", data));

                for (int i = 0; i < nThemeStateCount; ++i)
                    _ThemeState[i] = System.Convert.ToInt32(strs[i]);
            }
        }

        public int GetThemeState(int index)
        {
            return _ThemeState[index];
        }

        public void SetThemeState(int index, int value)
        {
            if (index < 0 || index > 9)
                throw new System.InvalidOperationException(string.Format("Invalid item index {0}", index));

            _ThemeState[index] = value;
            SetDirty();
        }

        public string Encode()
        {
            return string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                _ThemeState[0],
                _ThemeState[1],
                _ThemeState[2],
                _ThemeState[3],
                _ThemeState[4],
                _ThemeState[5],
                _ThemeState[6],
                _ThemeState[7],
                _ThemeState[8],
                _ThemeState[9]);
        }
    }
    private static int nThemeStateCount = 10;

    private ItemInfoData _itemInfo = new ItemInfoData();

    public ItemInfoData ItemInfo
    {
        get { return _itemInfo; }
        set { _itemInfo = value; }
    }

    /// <summary>
    /// Encodes the six counts and flushes them to disk immediately with PlayerPrefs.Save.
    /// </summary>
    public void ItemSave()
    {
        string SaveData = ItemInfo.Encode();

        PlayerPrefs.SetString("ITEMINFO", SaveData);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing "ITEMINFO" key yields an empty string, which Parse turns into six zeros.
    /// </summary>
    public void ItemLoad()
    {
        string sItemInfo = PlayerPrefs.GetString("ITEMINFO");
        
        ItemInfo.Parse(sItemInfo);
    }


    public void LevelSave()
    {
        PlayerPrefs.SetInt("iLevel", iLevel);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Defaults to level 1 when the key has never been written.
    /// </summary>
    public void LevelLoad()
    {
        iLevel = PlayerPrefs.GetInt("iLevel", 1);
    }


    private ThemeQuest _themequest = new ThemeQuest();

    public ThemeQuest pThemeQuest
    {
        get { return _themequest; }
        set { _themequest = value; }
    }

    void LoadThemeQuest()
    {
        string sQuest = PlayerPrefs.GetString("THEMEQUEST");

        pThemeQuest.Parse(sQuest);
    }

    /// <summary>
    /// Static so the nested ThemeQuest can call it; it reaches the record through the singleton
    /// instance.
    /// </summary>
    static void SaveThemeQuest()
    {
        string SaveData = MonoSingleton<MainSystem>.inst.pThemeQuest.Encode();

        PlayerPrefs.SetString("THEMEQUEST", SaveData);
    }


    private ScoreQuest _scorequest = new ScoreQuest();

    public ScoreQuest pScoreQuest
    {
        get { return _scorequest; }
        set { _scorequest = value; }
    }

    void LoadScoreQuest()
    {
        string sQuest = PlayerPrefs.GetString("SCOREQUEST");

        pScoreQuest.Parse(sQuest);
    }

    /// <summary>
    /// Static for the same reason as SaveThemeQuest and, like it, does not call PlayerPrefs.Save.
    /// </summary>
    static void SaveScoreQuest()
    {
        string SaveData = MonoSingleton<MainSystem>.inst.pScoreQuest.Encode();

        PlayerPrefs.SetString("SCOREQUEST", SaveData);
    }

    private EventInfo _eventinfo = new EventInfo();

    public EventInfo pEventInfo
    {
        get { return _eventinfo; }
        set { _eventinfo = value; }
    }

    void LoadEventInfo()
    {
        string sEvent = PlayerPrefs.GetString("EventInfo");

        pEventInfo.Parse(sEvent);
    }

    /// <summary>
    /// Static entry point used by EventInfo.Set.
    /// </summary>
    static void SaveEventInfo()
    {
        string SaveData = MonoSingleton<MainSystem>.inst.pEventInfo.Encode();

        PlayerPrefs.SetString("EventInfo", SaveData);
    }

    private ThemeIndexInfo _themeindexinfo = new ThemeIndexInfo();

    public ThemeIndexInfo pThemeIndex
    {
        get { return _themeindexinfo; }
        set { _themeindexinfo = value; }
    }

    /// <summary>
    /// Reads the string that OnCompleteLogin may have copied from the server; an empty result
    /// selects the all-zero default.
    /// </summary>
    void LoadThemeIndex()
    {

        string sThemeIndex = PlayerPrefs.GetString("themeindex");

        pThemeIndex.Parse(sThemeIndex);
    }

    

    private ThemeScoreInfo _themescoreinfo = new ThemeScoreInfo();

    public ThemeScoreInfo pThemeScore
    {
        get { return _themescoreinfo; }
        set { _themescoreinfo = value; }
    }

    void LoadThemeScore()
    {
        string sTheme = PlayerPrefs.GetString("themeScore");

        pThemeScore.Parse(sTheme);
    }

    private ThemeStateInfo _themestateinfo = new ThemeStateInfo();

    public ThemeStateInfo pThemeState
    {
        get { return _themestateinfo; }
        set { _themestateinfo = value; }
    }

    /// <summary>
    /// The log line produces nothing at run time because Awake disables the Unity logger.
    /// </summary>
    void LoadThemeState()
    {
        string sTheme = PlayerPrefs.GetString("themeState");

        Debug.Log("Theme State " + sTheme);
        pThemeState.Parse(sTheme);
    }

    /// <summary>
    /// Loads every saved record into memory. It is expected to run once, after OnCompleteLogin has
    /// had the chance to overwrite the PlayerPrefs keys, because the quest and event Parse methods
    /// append and the ads loop adds to lsAds_Percent.
    /// </summary>
    public void DataLoadInit()
    {
        ItemLoad();
        MoveUpItemLoad();
        ShuffleItemLoad();
        LoadThemeIndex();
        LoadThemeScore();
        LoadThemeState();
        LoadThemeQuest();
        LoadScoreQuest();
        LoadEventInfo();
        AdmobLoad();

        // The current field value (0 on first load) is the default when the key is missing.
        _iMaxScore = PlayerPrefs.GetInt("iMaxScore", _iMaxScore);

        strDailyDate = PlayerPrefs.GetString("daily_reward_date", string.Empty);

        // The default of 10 matches the field's initial value.
        ThemeLock = PlayerPrefs.GetInt("themelock", 10);

        // After a failed server link, a saved lock below 10 is raised back to 10; values of 10 or
        // more are kept.
        if (ServerLinkError)
        {
            if (ThemeLock < 10)
                ThemeLock = 10;
        }

        HeartSystem.HeartDataLoad();
        nBombBonus = PlayerPrefs.GetInt("bomb_bonus", 5);

        nMaxLevel = 500;

        // Defaults for keys ads_value1, ads_value2 and ads_value3, in that order, e.g. with none
        // saved the list gets 10, 90, 0.
        int[] nAdsDefault = new int[3] { 10, 90, 0 };

        for (int i = 0; i < 3; ++i)
        {
            string strAds = "ads_value" + (i + 1).ToString();

            int nAdsValue = PlayerPrefs.GetInt(strAds, nAdsDefault[i]);

            // Appends, so each DataLoadInit call adds three more entries after any already
            // present.
            lsAds_Percent.Add(nAdsValue);
        }
    }

    /// <summary>
    /// Filled only by DataLoadInit.
    /// </summary>
    [HideInInspector]
    public System.Collections.Generic.List<int> lsAds_Percent = new System.Collections.Generic.List<int>();

    private int _themeLock = 10;

    public int ThemeLock
    {
        get { return _themeLock; }
        set { _themeLock = value; }
    }

    /// <summary>
    /// -1 means no item selected.
    /// </summary>
    public int iSelectedItem = -1;


    /// <summary>
    /// Runs once for the singleton. It sets global engine state, keeps this object across scene
    /// loads, restores level and sound options, and starts the map version check.
    /// </summary>
    void Awake()
    {
        // Disables every Debug.Log in the app, including the ones in this class.
        Debug.unityLogger.logEnabled = false;
        Time.timeScale = 1;
        // Restores normal time in case a previous scene left it paused; the WaitForSeconds calls
        // in this class depend on scaled time.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        nClientVerstion = 110;

        // Keeps this component's GameObject alive across scene loads.
        DontDestroyOnLoad(this);

        GalsafenUtils.Utils.AddKeepList(gameObject);
        GalsafenUtils.Lang.Initialize();

        LevelManager.inst.Initialize();

        LevelLoad();

        LoadOption();

        // Started by name, so the string must match the CheckVersion method.
        StartCoroutine("CheckVersion");

        // Throws NullReferenceException if the shop prefab lacks the MainObject/TAP_BUTTON path or
        // its tk2dUIToggleButtonGroup.
        ShopType = ShopObject.transform.Find("MainObject/TAP_BUTTON").GetComponent<tk2dUIToggleButtonGroup>();


        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                strNoticeLanguage = "k_notice";
                break;
            case SystemLanguage.Japanese:
                strNoticeLanguage = "j_notice";
                break;
            case SystemLanguage.ChineseSimplified:
                strNoticeLanguage = "cn_notice";
                break;
            case SystemLanguage.ChineseTraditional:
                strNoticeLanguage = "tw_notice";
                break;
            default:
                strNoticeLanguage = "e_notice";
                break;
        }
    }

    /// <summary>
    /// Creates the SecureData store that nGold, SecureData and SaveGoodsInfo use. It runs after
    /// Awake, and each re-enable replaces the store with a new instance.
    /// </summary>
    void OnEnable()
    {
        _secureData = new GalsafenUtils.SecureData();
    }

    /// <summary>
    /// Scratch list for cardShuffle; it is emptied by the end of each shuffle.
    /// </summary>
    private List<float> ShufflePos = new List<float>();


    #region MainSystemFunc

    /// <summary>
    /// Reading the count also creates the key with 0 when it does not exist yet.
    /// </summary>
    public int GetGem()
    {
        if (PlayerPrefs.HasKey(GEM_COUNT) == true)
        {
            return PlayerPrefs.GetInt(GEM_COUNT);
        }
        else
        {
            PlayerPrefs.SetInt(GEM_COUNT, 0);
            return 0;
        }
    }

    /// <summary>
    /// Read-modify-write of the gem key, without PlayerPrefs.Save, then refreshes the gem display.
    /// Negative counts subtract with no clamp, unlike CostGem.
    /// </summary>
    public int AddGem(int count)
    {
        int after = GetGem();
        after = after + count;

        PlayerPrefs.SetInt(GEM_COUNT, after);
        
        HeartSystem.instance.SetGem();

        // The in-game display is refreshed only when a GameManager1 exists in the loaded scene.
        if (FindObjectOfType<GameManager1>())
            MonoSingleton<GameManager1>.inst.SetGem();

        return after;
    }

    /// <summary>
    /// Subtracts and clamps the result at zero, e.g. 3 gems minus a cost of 5 stores and returns 0.
    /// The caller must check GetGem first if an unaffordable purchase must fail.
    /// </summary>
    public int CostGem(int count)
    {
        int after = GetGem();
        after = after - count;

        after = Mathf.Max(after, 0);
        PlayerPrefs.SetInt(GEM_COUNT, after);

        HeartSystem.instance.SetGem();

        return after;
    }

    /// <summary>
    /// Indexes 10 and above report a closed theme (0) instead of throwing; a negative index still
    /// throws from the array.
    /// </summary>
    public int SelectThemeInfo(int _select)
    {
        if (_select >= nThemeStateCount)
            return 0;

        return pThemeState.GetThemeState(_select);
    }

    /// <summary>
    /// Out-of-range indexes are ignored; the change only marks the state dirty.
    /// </summary>
    public void OpenTheme(int _select)
    {
        Debug.Log("_select? : " + _select);
        if (_select >= nThemeStateCount)
            return;

        pThemeState.SetThemeState(_select, 1);
    }

    /// <summary>
    /// Runs the out transition, waits one scaled second for it to finish, then starts the in
    /// transition, so the two panels never animate at the same time.
    /// </summary>
    public IEnumerator SceneAnimation(GameObject _outPanel, GameObject _inPanel)
    {
        StartCoroutine(SceneAnimationOutCoroutine(_outPanel));
        yield return new WaitForSeconds(1f);
        SceneAnimationIn(_inPanel);
    }

    /// <summary>
    /// The panel's TOP child starts 40 units up and its BOTTOM child 40 units down, and both slide
    /// to y = 0 over one second. Missing TOP or BOTTOM children throw NullReferenceException.
    /// </summary>
    public void SceneAnimationIn(GameObject _inPanel)
    {
        _inPanel.SetActive(true);
        GameObject _inpanelTop = _inPanel.transform.Find("TOP").gameObject;
        GameObject _inpanelBOTTOM = _inPanel.transform.Find("BOTTOM").gameObject;
        _inpanelTop.transform.localPosition = _inpanelTop.transform.localPosition.sY(40f);
        _inpanelBOTTOM.transform.localPosition = _inpanelBOTTOM.transform.localPosition.sY(-40f);
        LeanTween.moveLocalY(_inpanelTop, 0, 1f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);
        LeanTween.moveLocalY(_inpanelBOTTOM, 0, 1f).setEase(LeanTweenType.linear).setUseEstimatedTime(true);
    }

    /// <summary>
    /// Same as SceneAnimationIn but moves only the TOP child.
    /// </summary>
    public void SceneAnimationInTOP(GameObject _inPanel)
    {
        _inPanel.SetActive(true);
        GameObject _inpanelTop = _inPanel.transform.Find("TOP").gameObject;
        _inpanelTop.transform.localPosition = _inpanelTop.transform.localPosition.sY(40f);
        LeanTween.moveLocalY(_inpanelTop, 0, 1f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);
    }

    public void SceneAnimationOut(GameObject _outPanel)
    {
        StartCoroutine(SceneAnimationOutCoroutine(_outPanel));
    }

    /// <summary>
    /// Slides TOP up to 40 and BOTTOM down to -40, then deactivates the panel after one scaled
    /// second. The panel is activated first so the tween runs even if it was hidden.
    /// </summary>
    private IEnumerator SceneAnimationOutCoroutine(GameObject _outPanel)
    {
        _outPanel.SetActive(true);
        GameObject _outpanelTop = _outPanel.transform.Find("TOP").gameObject;
        GameObject _outpanelBOTTOM = _outPanel.transform.Find("BOTTOM").gameObject;
        LeanTween.moveLocalY(_outpanelTop, 40f, 1f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);
        LeanTween.moveLocalY(_outpanelBOTTOM, -40f, 1f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);

        yield return new WaitForSeconds(1f);
        _outPanel.SetActive(false);
    }

    /// <summary>
    /// Steps alpha down FadeTime times, waiting MaxTime / FadeTime seconds after each step. For
    /// example, FadeTime 4 with MaxTime 1 gives alphas 0.75, 0.5, 0.25 and 0 over one second. A
    /// FadeTime of 0 or less does nothing.
    /// </summary>
    public IEnumerator FadeOutEvent(tk2dSprite _sprite, int FadeTime, float MaxTime = 1)
    {
        int iFadeOut = FadeTime;
        while (iFadeOut > 0)
        {
            --iFadeOut;
            _sprite.color = Color.white.sA(iFadeOut / (FadeTime * 1f));
            yield return new WaitForSeconds(MaxTime / FadeTime);
        }
    }

    #region ShopPopup

    void HeartShopOpen()
    {
        ShopOpen(ShopTapType.eHeart);
    }

    /// <summary>
    /// Closes the no-heart popup first so the shop is not opened on top of it, then selects the tab
    /// from the enum value.
    /// </summary>
    public void ShopOpen(ShopTapType _shopType = ShopTapType.eHeart)
    {
        if (NoHeartPopup.activeSelf)
            NoHeartPopupClose();

        ShopType.SelectedIndex = (int)_shopType;

        PopupTweenEvent(ShopObject);
    }

    public void ShopClose()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        ShopObject.SetActive(false);
    }

    void MoveUpItemSave()
    {
        PlayerPrefs.SetInt("MoveUpItem", MoveUpItem);
        PlayerPrefs.Save();
    }

    void MoveUpItemLoad()
    {
        MoveUpItem = PlayerPrefs.GetInt("MoveUpItem", MoveUpItem);
    }

    /// <summary>
    /// Adds the moves items, saves them, and refreshes the in-game item counts when the game scene
    /// is loaded.
    /// </summary>
    public void GetMoveUpItem(int _num)
    {
        MoveUpItem += _num;

        MoveUpItemSave();

        if (Application.loadedLevelName == "GameScene")
            ADItemSystem.inst.InitCount();
    }

    /// <summary>
    /// Decrements by one with no lower bound check here.
    /// </summary>
    public void UseMoveUpItem()
    {
        --MoveUpItem;

        MoveUpItemSave();

        if (Application.loadedLevelName == "GameScene")
            ADItemSystem.inst.InitCount();
    }

    #region Item Function

    public void MovesUpPopupOpen()
    {
        PopupTweenEvent(MovesUpPopup);
    }

    /// <summary>
    /// Hides the popup and slides the ad balloon back out.
    /// </summary>
    public void MovesUpPopupClose()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);

        MonoSingleton<MainSystem>.inst.MovesUpPopup.SetActive(false);

        ADBALLOON_RETURN();
    }

    #endregion

    void ShuffleItemSave()
    {
        PlayerPrefs.SetInt("ShuffleItem", ShuffleItem);
        PlayerPrefs.Save();
    }

    void ShuffleItemLoad()
    {
        ShuffleItem = PlayerPrefs.GetInt("ShuffleItem", ShuffleItem);
    }

    /// <summary>
    /// Same flow as GetMoveUpItem for shuffle items.
    /// </summary>
    public void GetShuffleItem(int _num)
    {
        ShuffleItem += _num;

        ShuffleItemSave();

        if (Application.loadedLevelName == "GameScene")
            ADItemSystem.inst.InitCount();
    }

    public void UseShuffleItem()
    {
        --ShuffleItem;

        ShuffleItemSave();

        if (Application.loadedLevelName == "GameScene")
            ADItemSystem.inst.InitCount();
    }

    #endregion

    #region Option

    public void DailyPopupOpen()
    {
        PopupTweenEvent(DailyPopup);
    }

    public void DailyPopupClose()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);

        DailyPopup.SetActive(false);
    }

    /// <summary>
    /// 0 maps to false and any other value to true; CheckBool maps back to 1 or 0.
    /// </summary>
    private bool CheckInt(int _num)
    {
        if (_num == 0)
            return false;
        else
            return true;
    }

    private int CheckBool(bool _bool)
    {
        return _bool ? 1 : 0;
    }

    /// <summary>
    /// Writes both mute flags and flushes them at once.
    /// </summary>
    void SaveOption()
    {
        int bgmOff = CheckBool(isBGM_OFF);
        int soundFxOff = CheckBool(isSOUNDFX_OFF);

        PlayerPrefs.SetInt("BGM", bgmOff);
        PlayerPrefs.SetInt("SOUNDFX", soundFxOff);

        PlayerPrefs.Save();
    }

    void LoadOption()
    {
        isBGM_OFF = CheckInt(PlayerPrefs.GetInt("BGM", 0));

        isSOUNDFX_OFF = CheckInt(PlayerPrefs.GetInt("SOUNDFX", 0));
    }

    /// <summary>
    /// Toggles and saves the music mute flag and returns the new value, where true means muted.
    /// </summary>
    public bool ActionBGM_Btn()
    {
        if (isBGM_OFF)
            isBGM_OFF = false;
        else
            isBGM_OFF = true;

        SaveOption();

        return isBGM_OFF;
    }

    public bool ActionSOUNDFX_Btn()
    {
        if (isSOUNDFX_OFF)
            isSOUNDFX_OFF = false;
        else
            isSOUNDFX_OFF = true;

        SaveOption();

        return isSOUNDFX_OFF;
    }

    /// <summary>
    /// Starts at -1 so the first InGameBGM call returns 0.
    /// </summary>
    private int _bgm = -1;

    /// <summary>
    /// Cycles through 0, 1, 2, 3 and then back to 0 on successive calls.
    /// </summary>
    public int InGameBGM()
    {
        ++_bgm;
        if (_bgm < 4)
            return _bgm;
        _bgm = 0;

        return _bgm;
    }

    #endregion

    public void LevelSelectOn()
    {
        LevelSelect.SetActive(true);
    }

    #region ShopFunc
    private void HeartUpAD()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.CLICK);
    }

    /// <summary>
    /// After a successful heart ad, the game scene restarts its level through
    /// GameManager1.RetryScene; other scenes grant the heart through HeartUP.
    /// </summary>
    private void HeartAD_Finish(bool _success)
    {
        if (_success)
        {
            if (Application.loadedLevelName == "GameScene")
                StartCoroutine(MonoSingleton<GameManager1>.inst.RetryScene());
            else
                HeartUP();
        }
    }
    #endregion

    public void HeartUP()
    {
        HeartSystem.HeartUP();

        NoHeartPopupClose();
    }

    public void SeeHeartAd()
    {
        MonoSingleton<ThemeSystem>.inst.OpenLoveAd();
    }

    public void NoHeartPopupOpen()
    {
        PopupTweenEvent(NoHeartPopup);
    }

    /// <summary>
    /// The click sound is played one frame later through the AudioPlay coroutine, after the popup
    /// has been hidden.
    /// </summary>
    public void NoHeartPopupClose()
    {
        NoHeartPopup.SetActive(false);
        StartCoroutine("AudioPlay");
    }

    private IEnumerator AudioPlay()
    {
        yield return null;
        AudioSystem.inst.AudioPlayer(SoundFx.CLICK);
    }

    /// <summary>
    /// Random permutation of the four x slots. Each pass picks a random remaining slot and stores
    /// it at the highest unfilled index, e.g. slots [-6.3, -2.1, 2.1, 6.3] may give [2.1, -6.3,
    /// 6.3, -2.1].
    /// </summary>
    private void cardShuffle()
    {
        for (int i = 0; i < DailyCardPosX.Length; i++)
            ShufflePos.Add(DailyCardPosX[i]);

        while (ShufflePos.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, ShufflePos.Count);
            // ShufflePos.Count - 1 is the next unfilled index, so the array fills from index 3
            // down to 0.
            DailyCardNewPosX[ShufflePos.Count - 1] = ShufflePos[index];
            ShufflePos.RemoveAt(index);
        }
    }

    /// <summary>
    /// Resets the daily popup: it shuffles the card slots, clears the reward text and extra picks,
    /// resets every card's scale and rotation, then decides whether a pick is allowed from the
    /// saved date.
    /// </summary>
    public void DailyBonusOn()
    {
        cardShuffle();

        DailyBonusText = CardSelectText.transform.Find("NUTJOB_TEXT").GetComponent<ClampContentText>();
        DailyRewardInfoText = DailyBonus.transform.Find("MainObject/RewardText").GetComponent<ClampContentText>();

        DailyRewardText = string.Empty;
        DailyRewardInfoText.CheckTextFontSizeChange(string.Empty);

        SelectCount = 0;

        PopupTweenEvent(DailyBonus);
        CardSelectText.SetActive(true);

        DailyBonusOKBtn.SetActive(false);

        for (int i = 0; i < 4; i++)
        {
            DailyCard[i].localScale = Vector3.one;
            DailyCard[i].localRotation = Quaternion.identity;
            // z is pinned to -1 while x takes the shuffled slot.
            DailyCard[i].localPosition = DailyCard[i].localPosition.sXZ(DailyCardNewPosX[i], -1f);
        }

        if (strDailyDate.Length > 0)
        {
            // The stored time is UtcNow + 1 day at the last pick. A pick is allowed once today's
            // UTC date reaches that date, e.g. picked at 15:00 on day D gives D+1, so it is
            // blocked for the rest of D and open from midnight UTC on D+1.
            DateTime pastTime = DateTime.FromBinary(Convert.ToInt64(strDailyDate));
            if (pastTime.Date <= DateTime.UtcNow.Date)
            {
                isSelected = false;
                DailyBonusText.CheckTextFontSizeChange(pXmlManager.Get_XmlString("selectcard"));
            }
            else
            {
                isSelected = true;
                DailyBonusText.CheckTextFontSizeChange(pXmlManager.Get_XmlString("rewarded"));
            }
        }
        else
        {
            isSelected = false;
            DailyBonusText.CheckTextFontSizeChange(pXmlManager.Get_XmlString("selectcard"));
        }
    }

    /// <summary>
    /// Ignores clicks while a pick is blocked.
    /// </summary>
    private void SelectCard(tk2dUIItem _item)
    {
        if (isSelected)
            return;

        CardSelectText.SetActive(false);
        isSelected = true;

        // 이걸 직접 넣기 귀찬아서 item name으로 num 설정...
        cardIndex = int.Parse(_item.name);

        AudioSystem.inst.AudioPlayer(SoundFx.CLICK);

        StartCoroutine(DailySelectReward(cardIndex));
    }

    /// <summary>
    /// Plays the flip and particle on the picked card, grants that card's reward, then records the
    /// next allowed pick time. Cards 0 and 2 give two hearts, card 1 gives two moves items, and
    /// card 3 gives two shuffle items.
    /// </summary>
    private IEnumerator DailySelectReward(int CardNum)
    {
        DailySpineParticle.transform.position = DailyCard[CardNum].position.pZ(-4f);
        DailySpineParticle.gameObject.SetActive(true);
        DailySpineParticle.state.SetAnimation(0, "animation", false);

        AudioSystem.inst.AudioPlayer(SoundFx.Gift);

        LeanTween.rotateY(DailyCard[CardNum].gameObject, 180f, 0.7f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true);
        yield return new WaitForSeconds(0.7f);
        // Ping-pong loop that keeps pulsing the picked card until DailyClose cancels its tweens.
        LeanTween.scale(DailyCard[CardNum].gameObject, Vector3.one * 1.1f, 0.3f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true).setLoopPingPong();

        // The first reward of the session has no separator; later ones are joined with ", ".
        if (SelectCount != 0)
            DailyRewardText += ", ";

        switch (CardNum)
        {
            case 0:
                HeartSystem.GetHeartUP(2);

                DailyRewardText += pXmlManager.Get_XmlString("addheart");
                break;
            case 1:
                GetMoveUpItem(2);

                DailyRewardText += pXmlManager.Get_XmlString("move5up2");
                break;
            case 2:
                HeartSystem.GetHeartUP(2);

                DailyRewardText += pXmlManager.Get_XmlString("addheart");
                break;
            case 3:
                GetShuffleItem(2);

                DailyRewardText += pXmlManager.Get_XmlString("shuffleup");
                break;
        }

        yield return new WaitForSeconds(.2f);
        // The OK button appears only after an extra pick (SelectCount above 0), not after the
        // first free pick.
        if (SelectCount != 0)
        {
            DailyBonusOKBtn.SetActive(true);
        }

        DailyRewardInfoText.CheckTextFontSizeChange(DailyRewardText);

        // Every pick, including an extra one, moves the next allowed pick to one day from now in
        // UTC, and the time is flushed to disk at once.
        string strDate = DateTime.UtcNow.AddDays(1).ToBinary().ToString();
        strDailyDate = strDate;
        PlayerPrefs.SetString("daily_reward_date", strDate);
        PlayerPrefs.Save();
    }

    public void DailyBonusAD()
    {
    }

    /// <summary>
    /// A successful ad grants one more pick in the same popup by counting it and clearing the
    /// block.
    /// </summary>
    private void DailyBonusAD_Finish(bool _success)
    {
        if (_success)
        {
            SelectCount++;

            isSelected = false;
            CardSelectText.SetActive(true);
        }
    }

    /// <summary>
    /// Cancels all tweens on the four cards, including the endless pulse, before hiding the popup.
    /// </summary>
    public void DailyClose()
    {
        for (int i = 0; i < 4; i++)
            LeanTween.cancel(DailyCard[i].gameObject);

        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        DailyBonus.SetActive(false);
    }
    #endregion

    protected string VersionInfo = string.Empty;
    protected string FileLink = string.Empty;

    /// <summary>
    /// Fetches version.txt from mapMainURL and, when its "version" number is higher than
    /// LevelManager.MapVersion, downloads the file named by "name". It does nothing offline or on
    /// an empty response.
    /// </summary>
    public IEnumerator CheckVersion()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            WWW resultversion = new WWW(string.Format("{0}version.txt", mapMainURL));

            yield return resultversion;

            VersionInfo = resultversion.text;
            if (VersionInfo != string.Empty)
            {
                Hashtable jsonObject;
                jsonObject = GalsafenUtils.JSON.JsonDecode(VersionInfo) as Hashtable;

                // The JSON must contain both "version" and "name"; a missing key makes the indexer
                // return null and the ToString call throw.
                int versionNum = System.Convert.ToInt32(jsonObject["version"].ToString());

                if (versionNum > LevelManager.inst.MapVersion)
                {
                    // 맵정보 변경
                    GalsafenDebug.Log(string.Format("New map version {0}", versionNum));

                    string fileName = jsonObject["name"].ToString();
                    GetMapDataFromServer(fileName);
                }
            }
        }
    }

    /// <summary>
    /// Field initializer, so the setting is read when the component is created, before Awake runs.
    /// </summary>
    private string mapMainURL = GalsafenUtils.Utils.GetSetting("mapServerUrl");

    private void GetMapDataFromServer(string fileName)
    {
        StartCoroutine(CheckFile(fileName));
    }

    /// <summary>
    /// Writes the downloaded text to MapInfo.txt in persistentDataPath, sets bMapCheck, and asks
    /// LevelManager to reload level info. An empty response leaves the existing file untouched.
    /// </summary>
    private IEnumerator CheckFile(string filename)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            WWW resultmap = new WWW(string.Format("{0}{1}", mapMainURL, filename));

            yield return resultmap;
            FileLink = resultmap.text;

            if (FileLink != string.Empty)
            {
                string path = Application.persistentDataPath + "/MapInfo.txt";
                System.IO.File.WriteAllText(path, FileLink);

                bMapCheck = true;
                LevelManager.inst.LoadLevelInfoFromClient();
            }
        }
    }

    public void CREDITS_OPEN()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.CLICK);
        PopupTweenEvent(CREDITS_POPUP);
    }

    public void CREDITS_CLOSE()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        CREDITS_POPUP.SetActive(false);
    }

    public void EXIT_OPEN()
    {
        PopupTweenEvent(EXIT_POPUP);
    }

    public void EXIT_CLOSE()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        EXIT_POPUP.SetActive(false);
    }

    /// <summary>
    /// Saves preferences and then kills the process, so anything not written before
    /// PlayerPrefs.Save here is lost.
    /// </summary>
    public void EXIT_CLICK()
    {
        LocalPushSetting();
        PlayerPrefs.Save();
        System.Diagnostics.Process.GetCurrentProcess().Kill();
        Application.Quit();
    }

    /// <summary>
    /// On pause it records the real time; on resume it uses the away time to choose an action. More
    /// than 1800 seconds reloads INITSCENE in both branches. Without an ad view, more than 2
    /// seconds outside the SPLASH scene shows the pause popup.
    /// </summary>
    public void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            bPaused = true;
            fOutTime = Time.realtimeSinceStartup;
            
            LocalPushSetting();
        }
        else
        {
            if (bPaused == true)
            {
                bPaused = false;
                LocalPushCancel();
                // Returning from an ad clears isADView and only applies the 30-minute reload, so a
                // short ad never opens the pause popup.
                if (isADView)
                {
                    Debug.Log("NOT PAUSE , Time.realtimeSinceStartup - fOutTime " + (Time.realtimeSinceStartup - fOutTime));
                    isADView = false;
                    if ((Time.realtimeSinceStartup - fOutTime) > 1800f)
                    {
                        isInit = false;
                        LocalPushSetting();
                        // ClearKeepList runs before loading INITSCENE, the same order used by
                        // InitPopupOk and OnWithdrawComplete.
                        GalsafenUtils.Utils.ClearKeepList();
                        Application.LoadLevel("INITSCENE");
                    }
                }
                else // Other .
                {
                    Debug.Log("OnApplicationPause : 1, Time.realtimeSinceStartup - fOutTime " + (Time.realtimeSinceStartup - fOutTime));
                    if ((Time.realtimeSinceStartup - fOutTime) > 1800f)
                    {
                        isInit = false;
                        LocalPushSetting();
                        GalsafenUtils.Utils.ClearKeepList();
                        Application.LoadLevel("INITSCENE");
                    }
                    else if ((Time.realtimeSinceStartup - fOutTime) > 2f)
                    {
                        if (Application.loadedLevelName != "SPLASH")
                        {
                            Debug.Log("OnApplicationPause : 2");
                            PausePopupOpen();
                        }
                    }
                }
            }
        }
    }

    public void LocalPushSetting()
    {
    }

    private void LocalPushCancel()
    {
        Prime31.EtceteraAndroid.cancelAllNotifications();
    }

    /// <summary>
    /// Escape closes only the first open popup in this priority order and returns. When no popup is
    /// open, it either controls the game scene's pause or opens the exit popup.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (PAUSEPOPUP.activeSelf == true)
            {
                PausePopupClose();
                return;
            }

            if (DailyBonus.activeSelf == true)
            {
                DailyClose();
                return;
            }

            if (InitPopup.activeSelf == true)
            {
                InitPopupClose();
                return;
            }

            if (VIDEO_ERROR_POPUP.activeSelf == true)
            {
                VIDEO_ERROR_POPUP_CLOSE();
                return;
            }
            if (GimmickPopup.activeSelf == true)
            {
                GimmickPopupClose();
                return;
            }

            if (ShopObject.activeSelf == true)
            {
                ShopClose();
                return;
            }

            if (NoHeartPopup.activeSelf == true)
            {
                NoHeartPopupClose();
                return;
            }

            if (MovesUpPopup.activeSelf == true)
            {
                MovesUpPopup.GetComponent<MovesUpSystem>().NOButtonClick();
                return;
            }
            
            if (DailyPopup.activeSelf == true)
            {
                DailyPopupClose();
                return;
            }

            if (CREDITS_POPUP.activeSelf == true)
            {
                CREDITS_CLOSE();
                return;
            }

            if (ComingSoonPopup.activeSelf == true)
            {
                ComingSoonPopupClose();
                return;
            }

            if (LevelSelect.activeSelf == true)
            {
                LevelSelect.SetActive(false);
                return;
            }

            if (EXIT_POPUP.activeSelf == true)
            {
                EXIT_CLOSE();
                return;
            }

            if (OptionPause != null && OptionPause.activeSelf == true)
            {
                OptionPause.SetActive(false);
                return;
            }

            // In the game scene Escape first closes the pause menu; otherwise it pauses while play
            // is ongoing, and after success or failure it returns to the theme scene.
            if (Application.loadedLevelName == "GameScene")
            {
                if (MonoSingleton<GameManager1>.inst.PauseOption.activeSelf == true)
                {
                    MonoSingleton<GameManager1>.inst.PauseOff();
                    return;
                }

                if(MonoSingleton<GameManager1>.inst.SUCCESS_PANEL.activeSelf == false && MonoSingleton<GameManager1>.inst.FAIL_PANEL.activeSelf == false)
                {
                    MonoSingleton<GameManager1>.inst.PauseOn();
                    return;
                }
                else
                {
                    MonoSingleton<GameManager1>.inst.BackButton_GoThemeScene();
                    return;
                }
            }
            else
            {
                EXIT_OPEN();
                return;
            }
        }
    }

    public void ComingSoonPopupOpen()
    {
        PopupTweenEvent(ComingSoonPopup);
    }

    public void ComingSoonPopupClose()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        ComingSoonPopup.SetActive(false);
    }

    /// <summary>
    /// Popups with a MainObject child have it scaled from zero to 0.9 over half a second with an
    /// overshooting ease. The popup is activated between the two steps so it never shows at full
    /// size. Popups without the child are simply activated.
    /// </summary>
    public void PopupTweenEvent(GameObject _PopupObject)
    {
        GameObject _object = null;
        if (_PopupObject.transform.Find("MainObject") != null)
        {
            _object = _PopupObject.transform.Find("MainObject").gameObject;
            _object.transform.localScale = Vector3.zero;
        }

        _PopupObject.SetActive(true);
        if (_object != null)
        {
            LeanTween.scale(_object, Vector3.one * .9f, .5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutBack);
        }
    }

    /// <summary>
    /// Setting the flag also writes it to PlayerPrefs and flushes.
    /// </summary>
    public bool NoADMOB
    {
        get
        {
            return _noAdmob;
        }
        set
        {
            _noAdmob = value;
            AdmobSave();
        }
    }

    void AdmobSave()
    {
        Debug.Log("GG : " + _noAdmob);
        PlayerPrefs.SetInt("noad", CheckBool(_noAdmob));
        PlayerPrefs.Save();
    }

    [HideInInspector]
    public bool bClientInfoLoad = true;
    /// <summary>
    /// Reads the saved no-ads flag only when bClientInfoLoad is true; otherwise it keeps the value
    /// OnCompleteLogin assigned.
    /// </summary>
    void AdmobLoad()
    {
        if (bClientInfoLoad)
        {
            _noAdmob = CheckInt(PlayerPrefs.GetInt("noad", 0));
            Debug.Log("No AD1 : " + _noAdmob);
        }

        Debug.Log("No AD1 : " + _noAdmob);
    }

    /// <summary>
    /// Sets the text before the popup opens so the first frame already shows the message.
    /// </summary>
    public void VIDEO_ERROR_POPUP_OPEN(ERROR_TYPE _type)
    {
        ClampContentText errorText = VIDEO_ERROR_POPUP.transform.Find("MainObject/ERROR_TEXT").GetComponent<ClampContentText>();
        if (_type == ERROR_TYPE.NETWORK_ERROR)
            errorText.CheckTextFontSizeChange(pXmlManager.Get_XmlString("network_error"));
        else
            errorText.CheckTextFontSizeChange(pXmlManager.Get_XmlString("video_error"));
        PopupTweenEvent(VIDEO_ERROR_POPUP);
    }

    public void VIDEO_ERROR_POPUP_CLOSE()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        VIDEO_ERROR_POPUP.SetActive(false);
    }


    private void PausePopupOpen()
    {
        PAUSEPOPUP.SetActive(true);
    }

    private void PausePopupClose()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.CLICK);
        PAUSEPOPUP.SetActive(false);
    }

    /// <summary>
    /// Does nothing while the balloon is visible. Otherwise it places the balloon at (10, 25),
    /// shows it, and slides it to its resting spot over two seconds.
    /// </summary>
    public void ADBALLOON_EVENT()
    {
        if (pADBALLOON.activeSelf == false)
        {
            pADBALLOON.transform.localPosition = pADBALLOON.transform.localPosition.sXY(10f, 25f);
            pADBALLOON.SetActive(true);
            // Wider screens (aspect above 0.5) stop at y = 14 and narrower ones at y = 16.
            if (Camera.main.aspect > 0.5f)
                LeanTween.moveLocal(pADBALLOON, Vector3.zero.sXYZ(5f, 14f, 250), 2f).setUseEstimatedTime(true);
            else
                LeanTween.moveLocal(pADBALLOON, Vector3.zero.sXYZ(5f, 16f, 250), 2f).setUseEstimatedTime(true);
        }
    }

    /// <summary>
    /// Slides back to the starting point and deactivates the balloon only when the tween completes.
    /// </summary>
    public void ADBALLOON_RETURN()
    {
        LTDescr tween = LeanTween.moveLocal(pADBALLOON, Vector3.zero.sXYZ(10f, 25f, 250), 2f).setUseEstimatedTime(true);
        tween.onComplete += () =>
        {
            pADBALLOON.SetActive(false);
        };
    }

    /// <summary>
    /// Opens the reward video popup only when the board is settled. It refuses if the game has left
    /// its INIT ending state, if any cell is delayed, falling or active, if a shuffle is running,
    /// or if the level has gears that have not finished moving.
    /// </summary>
    void ADBalloonCLICK()
    {
        if (MonoSingleton<GameManager1>.inst.nEndingState != EndState.INIT)
            return;

        for (int i = 0; i < MonoSingleton<GameManager1>.inst.gm.boardWidth; ++i)
        {
            for (int j = 0; j < MonoSingleton<GameManager1>.inst.gm.boardHeight; ++j)
            {
                if (MonoSingleton<GameManager1>.inst.gm.board[i, j].isBeingDelayed
                   || MonoSingleton<GameManager1>.inst.gm.board[i, j].isFalling
                   || MonoSingleton<GameManager1>.inst.gm.board[i, j].isActive)
                {
                    return;
                }
            }
        }

        if (MonoSingleton<GameManager1>.inst.isShufflePlaying == true)
        {
            return;
        }

        if (LevelManager.inst.GearPosition.Count != 0)
        {
            if (MonoSingleton<GameManager1>.inst.gm.GearMoveEnd == false)
                return;
        }

        AudioSystem.inst.AudioPlayer(SoundFx.CLICK);
        PopupTweenEvent(REWARD_VIDEO_POPUP);
    }

    void RewardVideoPlay()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.CLICK);
        QihooAdMgr.Inst.ShowAd("1");
    }

    private void RewardVideoPopupClose()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        REWARD_VIDEO_POPUP.SetActive(false);
    }

    /// <summary>
    /// Ad success callback: it swaps the offer popup for the reward popup and retracts the balloon;
    /// a failure changes nothing.
    /// </summary>
    private void RewardVideoPopupOpen(bool _success)
    {
        if (_success == true)
        {
            REWARD_VIDEO_POPUP.SetActive(false);
            REWARDSYSTEM_POPUP.SetActive(true);
            ADBALLOON_RETURN();
        }
    }

    #region NetworkRelated

    public Hashtable GetUserData()
    {
        return pUserData;
    }

    /// <summary>
    /// Handles the login response. It stores the user data, keeps whichever level is higher (local
    /// or server), and, when bClientInfoLoad is false, writes each present server field to
    /// PlayerPrefs for DataLoadInit to read.
    /// </summary>
    private void OnCompleteLogin(NetworkManager.NetworkProcess process)
    {
        // A response without "result" throws here; a false result leaves all local data untouched.
        bool success = System.Convert.ToBoolean(process._responseJson["result"].ToString());

        if (!success)
            return;

        Debug.Log("Server Connect Success");

        pUserData = process._responseJson["userdata"] as Hashtable;

        int localLevel = iLevel;

        if (pUserData["level"] != null)
        {
            int serverLevel = System.Convert.ToInt32(pUserData["level"].ToString());
            // For example, local 40 and server 35 keeps 40, while local 30 and server 35 adopts 35
            // and writes it to "iLevel". Equal levels take the server branch.
            if (localLevel > serverLevel)
            {
                Level = localLevel;
                bClientInfoLoad = true;
            }
            else
            {
                Level = serverLevel;
                PlayerPrefs.SetInt("iLevel", serverLevel);
            }
        }
        else
        {
            Level = localLevel;
            bClientInfoLoad = true;
        }

        // Each field is copied only when present. Gold goes straight into SecureData, the flags
        // update their fields, and the records are left in PlayerPrefs for the loaders.
        if (!bClientInfoLoad)
        {
            if (pUserData["themeindex"] != null)
            {
                string sData = pUserData["themeindex"].ToString();
                PlayerPrefs.SetString("themeindex", sData);
                PlayerPrefs.Save();
            }

            if (pUserData["themeScore"] != null)
            {
                string sData = pUserData["themeScore"].ToString();

                PlayerPrefs.SetString("themeScore", sData);
                PlayerPrefs.Save();
            }

            if (pUserData["themeState"] != null)
            {
                string sData = pUserData["themeState"].ToString();

                PlayerPrefs.SetString("themeState", sData);
                PlayerPrefs.Save();
            }

            if (pUserData["gold"] != null)
            {
                nGold = System.Convert.ToInt32(pUserData["gold"].ToString());
            }
            if (pUserData["unlimited"] != null)
            {
                strUnlimitedHeart = pUserData["unlimited"].ToString();
            }

            if (pUserData["ITEMINFO"] != null)
            {
                string ItemInfoStr = pUserData["ITEMINFO"].ToString();

                PlayerPrefs.SetString("ITEMINFO", ItemInfoStr);
                PlayerPrefs.Save();
            }

            if (pUserData["MoveUpItem"] != null)
            {
                MoveUpItem = System.Convert.ToInt32(pUserData["MoveUpItem"].ToString());
                PlayerPrefs.SetInt("MoveUpItem", MoveUpItem);
                PlayerPrefs.Save();
            }

            if (pUserData["ShuffleItem"] != null)
            {
                ShuffleItem = System.Convert.ToInt32(pUserData["ShuffleItem"].ToString());
                PlayerPrefs.SetInt("ShuffleItem", ShuffleItem);
                PlayerPrefs.Save();
            }

            if (pUserData["THEMEQUEST"] != null)
            {
                string questData = pUserData["THEMEQUEST"].ToString();

                PlayerPrefs.SetString("THEMEQUEST", questData);
                PlayerPrefs.Save();
            }

            if (pUserData["SCOREQUEST"] != null)
            {
                string questData = pUserData["SCOREQUEST"].ToString();

                PlayerPrefs.SetString("SCOREQUEST", questData);
                PlayerPrefs.Save();
            }

            if (pUserData["daily_reward_date"] != null)
            {
                strDailyDate = pUserData["daily_reward_date"].ToString();

                PlayerPrefs.SetString("daily_reward_date", strDailyDate);
                PlayerPrefs.Save();
            }

            if (pUserData["EventInfo"] != null)
            {
                string questData = pUserData["EventInfo"].ToString();

                PlayerPrefs.SetString("EventInfo", questData);
                PlayerPrefs.Save();
            }

            if (pUserData["noad"] != null)
            {
                int noAdFlag = System.Convert.ToInt32(pUserData["noad"].ToString());

                _noAdmob = CheckInt(noAdFlag);
                PlayerPrefs.SetInt("noad", noAdFlag);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Login failure sets the flag that DataLoadInit checks to keep ThemeLock at 10 or more.
    /// </summary>
    private void OnCompleteLoginError(NetworkManager.NetworkProcess.eError error)
    {
        Debug.Log("Server Connect Failed " + error.ToString());
        ServerLinkError = true;
    }
    #endregion

    #region Spine Related
    public void SpineFadeOut(GameObject _spineObject)
    {
        StartCoroutine(SpineFadeOutAction(_spineObject.GetComponent<SkeletonAnimation>()));
    }

    /// <summary>
    /// Twenty steps 0.05 seconds apart, about one second in total. Alpha goes from 1 down to
    /// exactly 0 because i/19 reaches 1 at the last step.
    /// </summary>
    private IEnumerator SpineFadeOutAction(SkeletonAnimation _spineAnim)
    {
        for (int i = 0; i < 20; ++i)
        {
            _spineAnim.skeleton.SetColor(new Color(1, 1, 1, 1 - (i / 19f)));

            yield return new WaitForSeconds(0.05f);
        }
    }

    public void SpineFadeIn(GameObject _spineObject)
    {
        StartCoroutine(SpineFadeInAction(_spineObject.GetComponent<SkeletonAnimation>()));

    }

    /// <summary>
    /// Mirror of SpineFadeOutAction, with alpha rising from 0 to exactly 1.
    /// </summary>
    private IEnumerator SpineFadeInAction(SkeletonAnimation _spineAnim)
    {
        for (int i = 0; i < 20; ++i)
        {
            _spineAnim.skeleton.SetColor(new Color(1, 1, 1, (i / 19f)));

            yield return new WaitForSeconds(0.05f);
        }
    }
    #endregion


    /// <summary>
    /// The setter persists the score immediately; QuestCheck compares it against the score quest
    /// thresholds.
    /// </summary>
    public int MaxScore
    {
        get { return _iMaxScore; }
        set
        {
            _iMaxScore = value;
            PlayerPrefs.SetInt("iMaxScore", _iMaxScore);
            PlayerPrefs.Save();
        }
    }


    /// <summary>
    /// Sends gold from SecureData and the unlimited-heart string to the server; the optional
    /// callback is passed through to the request.
    /// </summary>
    public void SaveGoodsInfo(NetworkManager.NetworkProcessCallback callback = null)
    {
        Hashtable packet = NetworkManager.CreatePacket(NetworkStringKeys.Common.userdata);
        Hashtable userdata = new Hashtable();

        userdata.Add("gold", _secureData.GetDataNum(GalsafenUtils.SecureDataType.eGold));
        userdata.Add("unlimited", strUnlimitedHeart);

        packet.Add("userdata", userdata);
        NetworkManager.NetworkProcess request = new NetworkManager.NetworkProcess("galsafen", packet, callback);

        MonoSingleton<NetworkManager>.inst.StartProcess(request);
    }

    public void InitPopupOpen()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.CLICK);
        PopupTweenEvent(InitPopup);
    }

    public void InitPopupClose()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        InitPopup.SetActive(false);
    }

    /// <summary>
    /// Wipes all saved preferences, flushes, and restarts from INITSCENE; OnWithdrawComplete
    /// follows the same steps.
    /// </summary>
    public void InitPopupOk()
    {
        isInit = false;
        GalsafenUtils.Utils.ClearKeepList();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Application.LoadLevel("INITSCENE");
    }

    public void GemPopupOpen()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.CLICK);
        PopupTweenEvent(GemPopup);
    }

    public void GemPopupClose()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        GemPopup.SetActive(false);
    }

    public void GemPopupOk()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        GemPopup.SetActive(false);
        MonoSingleton<ThemeSystem>.inst.OpenRmbAd();
    }

    public void OpenRmbAd()
    {
        QihooAdMgr.Inst.ShowAd("1");
    }

    private void OnWithdrawComplete(NetworkManager.NetworkProcess process)
    {
        isInit = false;
        GalsafenUtils.Utils.ClearKeepList();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Application.LoadLevel("INITSCENE");
    }
    public void QuestSuccess_popupOpen()
    {
        QUESTSUCCESS_POPUP.SetActive(true);
    }

    /// <summary>
    /// Closing the quest success popup always leads into the daily quest popup.
    /// </summary>
    public void QuestSuccess_popupClose()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        QUESTSUCCESS_POPUP.SetActive(false);
        DailyPopupOpen();
    }

    /// <summary>
    /// Score thresholds for the first two score quests, in the same order as pScoreQuest indexes 0
    /// and 1.
    /// </summary>
    private int[] iQuestScore = new int[2] { 3000, 5000 };
    private int iQuestAlready = 0;

    public int QuestCompleteNum = 0;
    /// <summary>
    /// Counts quests that are completed or claimable and returns true when that count is higher
    /// than the last saved count, so new progress can be signalled. iQuestAlready counts quests
    /// already marked 1 (or non-zero for score quests).
    /// </summary>
    public bool QuestCheck()
    {
        iQuestAlready = 0;
        QuestCompleteNum = 0;
        int iMaxQuestNum = PlayerPrefs.GetInt("QuestCompleteNum", 0);

        for (int i = 0; i < nThemeQuestCount; ++i)
        {
            // Quest i belongs to theme i+1, so it counts only when that theme is open. For i = 9
            // SelectThemeInfo(10) returns 0, so at most nine theme quests count.
            if (MonoSingleton<MainSystem>.inst.SelectThemeInfo(i+1) == 1)
            {
                // A theme quest value of 0 or 1 counts toward QuestCompleteNum; 1 also counts as
                // already done, and any other value is skipped.
                if (MonoSingleton<MainSystem>.inst.pThemeQuest.Get(i) == 0 || MonoSingleton<MainSystem>.inst.pThemeQuest.Get(i) == 1)
                {
                    if(MonoSingleton<MainSystem>.inst.pThemeQuest.Get(i) == 1)
                    {
                        iQuestAlready += 1;
                    }
                    QuestCompleteNum += 1;
                } 
            }
        }
            // A score quest still at 0 counts once MaxScore reaches its threshold; a non-zero
            // value counts as both complete and already done.
            for (int i = 0; i < 2; ++i)
        {
            if (MonoSingleton<MainSystem>.inst.pScoreQuest.Get(i) == 0)
            {
                if(MonoSingleton<MainSystem>.inst.MaxScore >= iQuestScore[i])
                {
                    QuestCompleteNum += 1;
                }
                
            }
            else
            {
                iQuestAlready += 1;
                QuestCompleteNum += 1;
            }
        }

        // Once the quest tutorial flag is set and no count has been saved yet, the baseline
        // becomes the already-done count and the current total is saved.
        if(PlayerPrefs.GetInt("QUEST_TUTO", 0) != 0)
        {
            if(iMaxQuestNum == 0)
            {
                iMaxQuestNum = iQuestAlready;
                PlayerPrefs.SetInt("QuestCompleteNum", QuestCompleteNum);
                PlayerPrefs.Save();
            }
            
        }

        Debug.Log("MaxQuestNum : " + iMaxQuestNum + ",  QuestCompleteNum : " + QuestCompleteNum + ", iQuestAlready : " + iQuestAlready);
        // For example, three open themes with quest values 0, 1, 1, a MaxScore of 4000 and score
        // quests 0, 0 give QuestCompleteNum 4 and iQuestAlready 2. A baseline of 2 makes this
        // return true.
        if (iMaxQuestNum < QuestCompleteNum)
        {
                return true;
        }
        
        return false;
    }

    public GameObject GimmickPopup;

    public void GimmickPopupOpen()
    {
        PopupTweenEvent(GimmickPopup);
    }

    public void GimmickPopupClose()
    {
        AudioSystem.inst.AudioPlayer(SoundFx.EXIT);
        GimmickPopup.SetActive(false);
    }
}
