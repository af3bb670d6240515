/*
 * ReadHeartProfileFromDevice builds a fresh UserHeartProfile from the stored JSON.
 * WriteHeartOnDevice stamps lastSave and encodes that profile back under the same key, so a later
 * read sees the dates as written.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the lives profile in PlayerPrefs "HeartProfile" as JSON: the three dates as
/// DateTime.ToBinary text (exact, kind kept) and the inventory as an object of counts.
/// </summary>
public static class UserProfileUtils
{
    private const string KEY = "HeartProfile";

    public static UserHeartProfile ReadHeartProfileFromDevice()
    {
        UserHeartProfile profile = new UserHeartProfile();
        Hashtable json = GalsafenUtils.JSON.JsonDecode(PlayerPrefs.GetString(KEY, string.Empty)) as Hashtable;
        // Any stored text that does not decode to a JSON object gives a new, unfilled profile.
        if (json == null)
        {
            return profile;
        }
        profile.lastSave = ReadDate(json, "lastSave");
        profile.next_life_time = ReadDate(json, "next_life_time");
        profile.unlimited_heart = ReadDate(json, "unlimited_heart");
        Hashtable inventory = json["inventory"] as Hashtable;
        if (inventory != null)
        {
            foreach (DictionaryEntry entry in inventory)
            {
                // Each value goes through ToString and Convert.ToInt32, whatever type the decoder
                // gave: 3 becomes "3" and then 3, but "2.5" throws FormatException.
                profile.inventory[entry.Key.ToString()] = Convert.ToInt32(entry.Value.ToString());
            }
        }
        return profile;
    }

    public static void WriteHeartOnDevice(UserHeartProfile profile)
    {
        // The stamp is set on the caller's own profile, so the caller also sees the new save time.
        profile.lastSave = DateTime.Now;
        Hashtable inventory = new Hashtable();
        foreach (var item in profile.inventory)
        {
            inventory[item.Key] = item.Value;
        }
        Hashtable json = new Hashtable();
        json["lastSave"] = profile.lastSave.ToBinary().ToString();
        json["next_life_time"] = profile.next_life_time.ToBinary().ToString();
        json["unlimited_heart"] = profile.unlimited_heart.ToBinary().ToString();
        json["inventory"] = inventory;
        // PlayerPrefs.Save writes to storage now rather than when the app quits.
        PlayerPrefs.SetString(KEY, GalsafenUtils.JSON.JsonEncode(json));
        PlayerPrefs.Save();
    }

    private static DateTime ReadDate(Hashtable json, string key)
    {
        // A missing key gives DateTime.MinValue. A value that is not an integer makes long.Parse
        // throw, and the exception leaves ReadHeartProfileFromDevice.
        return json[key] != null ? DateTime.FromBinary(long.Parse(json[key].ToString())) : new DateTime();
    }
}
