// Tests of the maker's libraries (GalsafenUtils, ZioUtils, UserProfileUtils) on the rules their callers rest on.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MakerLibTests
{
    static string TempFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "makerlib-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    [Fact]
    public void JsonDecodesServerReplyToHashtablesAndArrayLists()
    {
        string reply = "{\"result\":true,\"failreason\":\"\",\"userdata\":{\"gold\":3,\"rate\":2.5,\"name\":\"A\\u00e9\\n\"},"
            + "\"notice\":[{\"seq\":12,\"title\":\"dA\"},{\"seq\":9007199254740993}],\"none\":null}";
        Hashtable json = GalsafenUtils.JSON.JsonDecode(reply) as Hashtable;

        Assert.NotNull(json);
        Assert.True(Convert.ToBoolean(json["result"].ToString()));
        Assert.Equal("", json["failreason"].ToString());
        Hashtable userdata = json["userdata"] as Hashtable;
        Assert.Equal("3", userdata["gold"].ToString());
        Assert.Equal(2.5, (double)userdata["rate"]);
        Assert.Equal("A\u00e9\n", userdata["name"]);
        ArrayList notice = json["notice"] as ArrayList;
        Assert.Equal(2, notice.Count);
        Assert.Equal(12L, Convert.ToInt64((notice[0] as Hashtable)["seq"].ToString()));
        Assert.Equal("9007199254740993", (notice[1] as Hashtable)["seq"].ToString());
        Assert.True(json.ContainsKey("none"));
        Assert.Null(GalsafenUtils.JSON.JsonDecode("{\"a\":"));

        // Encoding and decoding again keeps every value.
        Hashtable again = ZioUtils.JSON.JsonDecode(ZioUtils.JSON.JsonEncode(json)) as Hashtable;
        Assert.Equal("3", (again["userdata"] as Hashtable)["gold"].ToString());
        Assert.Equal("A\u00e9\n", (again["userdata"] as Hashtable)["name"]);
        Assert.Equal(2, (again["notice"] as ArrayList).Count);
        Assert.Equal(true, again["result"]);
    }

    [Fact]
    public void SecureDataDetectsAChangeBehindItsBack()
    {
        GalsafenUtils.SecureData data = new GalsafenUtils.SecureData();
        Assert.Equal(0, data.GetDataNum(GalsafenUtils.SecureDataType.eGold));
        data.SetDataNum(GalsafenUtils.SecureDataType.eGold, 5);
        Assert.Equal(5, data.GetDataNum(GalsafenUtils.SecureDataType.eGold));

        // A memory editor writes the stored word directly.
        FieldInfo field = typeof(GalsafenUtils.SecureData).GetField("_values", BindingFlags.NonPublic | BindingFlags.Instance);
        int[] stored = (int[])field.GetValue(data);
        Assert.NotEqual(5, stored[0]);
        stored[0] ^= 0x40;

        Assert.Equal(0, data.GetDataNum(GalsafenUtils.SecureDataType.eGold));
        data.SetDataNum(GalsafenUtils.SecureDataType.eGold, 8);
        Assert.Equal(8, data.GetDataNum(GalsafenUtils.SecureDataType.eGold));
    }

    [Fact]
    public void AesRoundTripsWithARandomIv()
    {
        Engine.Init(TempFolder());
        string json = "{\"cmd\":\"userdata\",\"gold\":5,\"name\":\"\ud558\ud2b8\"}";

        string first = GalsafenUtils.Utils.EncryptAES(json, true);
        string second = GalsafenUtils.Utils.EncryptAES(json, true);
        Assert.NotEqual(first, second);
        Assert.DoesNotContain('+', first);
        Assert.DoesNotContain('/', first);
        Assert.DoesNotContain('=', first);
        Assert.Equal(json, GalsafenUtils.Utils.DecryptAES(first));
        Assert.Equal(json, GalsafenUtils.Utils.DecryptAES(GalsafenUtils.Utils.EncryptAES(json, false)));
    }

    [Fact]
    public void LangGetsTextsInTwoLanguages()
    {
        string before = Environment.GetEnvironmentVariable("GAME_SYSTEMLANGUAGE");
        try
        {
            Environment.SetEnvironmentVariable("GAME_SYSTEMLANGUAGE", "English");
            GalsafenUtils.Lang.Initialize();
            Assert.Equal(1, GalsafenUtils.Lang.GetCurLang());
            Assert.Equal("Loading...", GalsafenUtils.Lang.GetLoadingMessage());
            Assert.StartsWith("A new version", GalsafenUtils.Lang.Get("Sys_Info_Txt_10"));

            Environment.SetEnvironmentVariable("GAME_SYSTEMLANGUAGE", "Korean");
            GalsafenUtils.Lang.Initialize();
            Assert.Equal(2, GalsafenUtils.Lang.GetCurLang());
            Assert.StartsWith("새 버전", GalsafenUtils.Lang.Get("Sys_Info_Txt_10"));
            Assert.Equal(GalsafenUtils.Lang.Get("Sys_Info_Txt_02"), ZioUtils.Lang.Get("Sys_Info_Txt_02"));
            Assert.Equal("No_Such_Key", GalsafenUtils.Lang.Get("No_Such_Key"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SYSTEMLANGUAGE", before);
            GalsafenUtils.Lang.Initialize();
        }
    }

    [Fact]
    public void HeartProfileSurvivesARestart()
    {
        string folder = TempFolder();
        Engine.Init(folder);
        Assert.Equal(0, UserProfileUtils.ReadHeartProfileFromDevice()["life"]);

        UserHeartProfile profile = new UserHeartProfile();
        profile["life"] = 4;
        profile.next_life_time = DateTime.Now.AddMinutes(17);
        profile.unlimited_heart = DateTime.UtcNow.AddDays(1);
        UserProfileUtils.WriteHeartOnDevice(profile);

        Engine.Init(folder);
        UserHeartProfile read = UserProfileUtils.ReadHeartProfileFromDevice();
        Assert.Equal(4, read["life"]);
        Assert.Equal(profile.next_life_time, read.next_life_time);
        Assert.Equal(profile.unlimited_heart, read.unlimited_heart);
        Assert.Equal(DateTimeKind.Utc, read.unlimited_heart.Kind);
        Assert.Equal(profile.lastSave, read.lastSave);
    }
}
