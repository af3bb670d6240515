/*
 * Loads localized strings from an XML resource on the first lookup, then answers every later call
 * from the cached key map.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public static class StringBag
{
	private static bool isInitialized = false;
	private static Dictionary<string, string> key2string = null;

	public static string GetString(string key)
	{
		if (!StringBag.isInitialized)
		{
			string langAttribute = "en";
			if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified
				|| Application.systemLanguage == SystemLanguage.ChineseTraditional)
			{
				langAttribute = "cn";
			}
			else if (Application.systemLanguage == SystemLanguage.Japanese)
			{
				langAttribute = "jp";
			}
			else if (Application.systemLanguage == SystemLanguage.Korean)
			{
				langAttribute = "kr";
			}
			StringBag.key2string = new Dictionary<string, string>();
			TextAsset textAsset = Resources.Load("stringBag") as TextAsset;
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(textAsset.text);
			foreach (XmlElement xmlElement in xmlDocument.GetElementsByTagName("string"))
			{
				// Falls back per element: a string without the chosen language attribute uses its
				// en text, so partial translations still load.
				string attribute = (!xmlElement.HasAttribute(langAttribute)) ? "en" : langAttribute;
				// Dictionary.Add throws on a repeated key and aborts loading; isInitialized stays
				// false, so the next call retries with a new map.
				StringBag.key2string.Add(xmlElement.GetAttribute("key"), xmlElement.GetAttribute(attribute));
			}
			StringBag.isInitialized = true;
		}
		// An unknown key returns an empty string rather than throwing.
		if (!StringBag.key2string.ContainsKey(key))
		{
			return string.Empty;
		}
		return StringBag.key2string[key];
	}
}
