// Tests of the maker's libraries (GalsafenUtils, ZioUtils, UserProfileUtils) on the rules their callers rest on.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MakerLibTests
{
    /// <summary>
    /// Each call makes a new, empty folder named with a GUID in "N" form (32 hex digits, no
    /// dashes), so one test's saved data never shows up in another test.
    /// </summary>
    static string TempFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "makerlib-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    [Fact]
    public void AesRoundTripsWithARandomIv()
    {
        Engine.Init(TempFolder());
        string json = "{\"cmd\":\"userdata\",\"gold\":5,\"name\":\"\ud558\ud2b8\"}";

        // Encrypting the same text twice must give different output, which holds only if each call
        // draws its own IV.
        string first = GalsafenUtils.Utils.EncryptAES(json, true);
        string second = GalsafenUtils.Utils.EncryptAES(json, true);
        Assert.NotEqual(first, second);
        Assert.DoesNotContain('+', first);
        Assert.DoesNotContain('/', first);
        Assert.DoesNotContain('=', first);
        Assert.Equal(json, GalsafenUtils.Utils.DecryptAES(first));
        // Decryption must also accept output made with false as the second argument.
        Assert.Equal(json, GalsafenUtils.Utils.DecryptAES(GalsafenUtils.Utils.EncryptAES(json, false)));
    }

    [Fact]
    public void LangGetsTextsInTwoLanguages()
    {
        // The old value is saved here and restored in finally, and Initialize runs again there, so
        // later tests start in the language they had.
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
            // Both libraries must give the same text for a key, and an unknown key comes back
            // unchanged.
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
        // A fresh folder holds no saved profile, yet reading must still give a profile whose life
        // is 0.
        Assert.Equal(0, UserProfileUtils.ReadHeartProfileFromDevice()["life"]);

        UserHeartProfile profile = new UserHeartProfile();
        profile["life"] = 4;
        profile.next_life_time = DateTime.Now.AddMinutes(17);
        profile.unlimited_heart = DateTime.UtcNow.AddDays(1);
        UserProfileUtils.WriteHeartOnDevice(profile);

        // Calling Init again on the same folder stands for a restart, so the values must come from
        // what was written to the device.
        Engine.Init(folder);
        UserHeartProfile read = UserProfileUtils.ReadHeartProfileFromDevice();
        Assert.Equal(4, read["life"]);
        Assert.Equal(profile.next_life_time, read.next_life_time);
        Assert.Equal(profile.unlimited_heart, read.unlimited_heart);
        // DateTime equality ignores Kind, so the UTC kind is checked on its own.
        Assert.Equal(DateTimeKind.Utc, read.unlimited_heart.Kind);
        Assert.Equal(profile.lastSave, read.lastSave);
    }
}
