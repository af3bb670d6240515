using System.Collections.Generic;
using UnityEngine;

namespace GalsafenUtils
{
    /// <summary>
    /// Game texts by key, in the device language. Tables are Resources/Lang/&lt;name&gt;.txt with one
    /// "key=value" a line ('#' starts a comment, "\n" in a value is a line break). The English table
    /// is read first and the current language's table over it, so a missing key falls back to
    /// English, and a key in neither table returns the key itself.
    /// Language codes: 1 English (and any language without a table), 2 Korean, 3 Japanese,
    /// 5 Chinese Simplified, 6 Chinese Traditional, 7 Portuguese, 8 Spanish.
    /// </summary>
    public static class Lang
    {
        private static Dictionary<string, string> _texts;
        private static int _curLang;

        public static void Initialize()
        {
            _curLang = LangCode(Application.systemLanguage);
            _texts = new Dictionary<string, string>();
            LoadTable("en");
            if (_curLang == 2)
            {
                LoadTable("ko");
            }
            else if (_curLang == 3)
            {
                LoadTable("ja");
            }
            else if (_curLang == 5 || _curLang == 6)
            {
                LoadTable("zh");
            }
        }

        public static string Get(string key)
        {
            if (_texts == null)
            {
                Initialize();
            }
            string text;
            return _texts.TryGetValue(key, out text) ? text : key;
        }

        public static int GetCurLang()
        {
            if (_texts == null)
            {
                Initialize();
            }
            return _curLang;
        }

        public static string GetLoadingMessage()
        {
            return Get("Sys_Loading_Txt");
        }

        private static int LangCode(SystemLanguage language)
        {
            switch (language)
            {
                case SystemLanguage.Korean: return 2;
                case SystemLanguage.Japanese: return 3;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified: return 5;
                case SystemLanguage.ChineseTraditional: return 6;
                case SystemLanguage.Portuguese: return 7;
                case SystemLanguage.Spanish: return 8;
                default: return 1;
            }
        }

        private static void LoadTable(string name)
        {
            TextAsset asset = Resources.Load("Lang/" + name) as TextAsset;
            if (asset == null)
            {
                Debug.Log("Lang: no table Lang/" + name);
                return;
            }
            foreach (string raw in asset.text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                int equals = line.IndexOf('=');
                if (line.StartsWith("#") || equals <= 0)
                {
                    continue;
                }
                _texts[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Replace("\\n", "\n");
            }
        }
    }
}
