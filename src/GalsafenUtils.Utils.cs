// Game-server packet scheme (the server stand-in in stubs/Server uses the same):
//   key   = SHA-256 of the UTF-8 bytes of the setting "aesKey" (32 bytes, AES-256)
//   data  = AES-CBC, PKCS7 padding, of the UTF-8 JSON text, under a fresh random 16-byte IV
//   text  = Base64 of (IV + cipher); EncryptAES(json, true) gives the URL-safe alphabet ('-' '_',
//           no '=' padding), EncryptAES(json, false) standard Base64. DecryptAES reads either.
// The request posts this text as form field "data"; the reply body is the same kind of text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace GalsafenUtils
{
    public static class Utils
    {
        private static List<GameObject> _keepList = new List<GameObject>();
        private static Hashtable _settings;

        /// <summary>
        /// Remembers a DontDestroyOnLoad object so ClearKeepList can remove it before a restart.
        /// </summary>
        public static void AddKeepList(GameObject obj)
        {
            if (!_keepList.Contains(obj))
            {
                _keepList.Add(obj);
            }
        }

        /// <summary>
        /// Destroys every kept object, so the scene loaded next builds them fresh.
        /// </summary>
        public static void ClearKeepList()
        {
            foreach (GameObject obj in _keepList)
            {
                if (obj != null)
                {
                    UnityEngine.Object.Destroy(obj);
                }
            }
            _keepList.Clear();
        }

        /// <summary>
        /// A value of Resources/settings.json; the environment variable GAME_&lt;KEY IN UPPER CASE&gt;
        /// overrides it. Empty when neither has it.
        /// </summary>
        public static string GetSetting(string key)
        {
            string env = Environment.GetEnvironmentVariable("GAME_" + key.ToUpperInvariant());
            if (!string.IsNullOrEmpty(env))
            {
                return env;
            }
            if (_settings == null)
            {
                TextAsset asset = Resources.Load("settings") as TextAsset;
                _settings = (asset != null ? JSON.JsonDecode(asset.text) as Hashtable : null) ?? new Hashtable();
            }
            object value = _settings[key];
            return value != null ? value.ToString() : string.Empty;
        }

        public static string GetServerURL(string name)
        {
            return GetSetting("gameServerUrl") + name;
        }

        public static string EncryptAES(string json, bool urlSafe)
        {
            using (Aes aes = CreateAes())
            {
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(json);
                byte[] cipher = aes.EncryptCbc(plain, aes.IV);
                byte[] packet = new byte[aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, packet, 0, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, packet, aes.IV.Length, cipher.Length);
                string text = Convert.ToBase64String(packet);
                return urlSafe ? text.TrimEnd('=').Replace('+', '-').Replace('/', '_') : text;
            }
        }

        public static string DecryptAES(string text)
        {
            byte[] packet = ZioUtils.Utils.Base64UrlDecode(text.Trim());
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[16];
                Buffer.BlockCopy(packet, 0, iv, 0, 16);
                byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(packet, 16, packet.Length - 16), iv);
                return Encoding.UTF8.GetString(plain);
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(GetSetting("aesKey")));
            return aes;
        }
    }
}
