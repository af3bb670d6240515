/*
 * Tracks the player's lives, refills them over time and shows the count or a countdown on the
 * heart icon. HeartDataLoad reads a UserHeartProfile from the device and must run before the
 * static methods that use local_heart_profile. LifeSystemRoutine adds lives while the component is
 * enabled, and OnGUI draws the state and sets the unlimited flag. Each change to the life count
 * goes through HeartDataSave, which writes the profile and copies the count into
 * MainSystem.inst.nGold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DummiesMan;

/// <summary>
/// Holds saved heart data: the next refill time, the end of unlimited hearts and named counters
/// such as "life".
/// </summary>
public class UserHeartProfile
{
    public DateTime lastSave;
    public DateTime next_life_time;
    public DateTime unlimited_heart;
    public Dictionary<string, int> inventory = new Dictionary<string, int>();

    public override string ToString()
    {
        string result = string.Empty;
        result += "Last save: " + lastSave.ToString() + ", ";
        result += "Next life time: " + next_life_time.ToShortDateString() + ", ";
        return result;
    }

    /// <summary>
    /// Missing keys read as 0. Writing a missing key adds it first, and values below zero are
    /// stored as 0, so decrementing "life" at 0 leaves it at 0.
    /// </summary>
    public int this[string index]
    {
        get
        {
            if (inventory.ContainsKey(index))
            {
                return inventory[index];
            }
            return 0;
        }
        set
        {
            if (!inventory.ContainsKey(index))
            {
                inventory.Add(index, 0);
            }
            inventory[index] = Mathf.Max(0, value);
        }
    }
}

public class HeartSystem : MonoBehaviour
{
    public tk2dTextMesh HeartCountText;
    public tk2dTextMesh gemCount;       //0000714 첫번째 수정사항 보유중인 젬 숫자표시
    public RPGTextMesh HeartCoolTimeText;
    public GameObject HeartUnlimitedImg;
    public GameObject HeartCoolTimeBoard;
    private static bool isStart;

    private tk2dUIItem HeartIcon;
    /// <summary>
    /// Only OnGUI changes this, so HeartMinus and HeartLimitedCheck see the unlimited state as of
    /// the last GUI pass.
    /// </summary>
    private static bool bUnlimited;

    public DateTime next_life_time = new DateTime();
    public static UserHeartProfile local_heart_profile = null;

    public static HeartSystem instance;
    void Awake()
    {
        HeartIcon = GetComponent<tk2dUIItem>();
        HeartIcon.OnClick += ShopPopupON;
        instance = this;
        SetGem();
    }
    public void SetGem()
    {
        if (gemCount)
        {
            gemCount.SetText(MainSystem.inst.GetGem().ToString());
        }
    }
    public void Initialize()
    {
    }
    public static int HeartNum()
    {
        return local_heart_profile["life"];
    }

    void OnEnable()
    {
        StartCoroutine("LifeSystemRoutine");
    }
    void OnDisable()
    {
        StopCoroutine("LifeSystemRoutine");
    }

    public static void HeartDataLoad()
    {
        Debug.Log("HeartSystemDataLoad : " + MainSystem.inst.nGold);
        isStart = true;
        local_heart_profile = UserProfileUtils.ReadHeartProfileFromDevice();
        // The count is copied to nGold and then back, so after loading both hold the device value.
        // A non-empty strUnlimitedHeart must be a number, or long.Parse throws.
        MainSystem.inst.nGold = local_heart_profile["life"];
        Debug.Log(" local_heart_profile[life]  : " + local_heart_profile["life"]);
        local_heart_profile["life"] = MainSystem.inst.nGold;
        if (MainSystem.inst.strUnlimitedHeart != null && MainSystem.inst.strUnlimitedHeart != string.Empty)
        {
            local_heart_profile.unlimited_heart = DateTime.FromBinary(long.Parse(MainSystem.inst.strUnlimitedHeart));
        }
        HeartDataSave();
    }

    IEnumerator LifeSystemRoutine()
    {
        // Waits one frame at a time until HeartDataLoad has set the profile.
        while (local_heart_profile == null)
        {
            yield return 0;
        }

        var refilling_time = new TimeSpan(0, ProjectParameters.main.refilling_time, 0);
        while (true)
        {
            // Catches up on every refill that came due. With a 30-minute refill, limit 10, 2 lives
            // and next_life_time 70 minutes ago, lives become 3, 4 and 5 as the time moves to 40
            // and 10 minutes ago and then 20 minutes ahead, where the loop stops.
            while (local_heart_profile["life"] < ProjectParameters.main.lifes_limit
                && local_heart_profile.next_life_time <= DateTime.Now)
            {
                local_heart_profile["life"]++;
                local_heart_profile.next_life_time += refilling_time;
            }
            // At the limit the timer is pushed a full period ahead every second, so the first
            // refill after spending a life comes about one full period later.
            if (local_heart_profile["life"] >= ProjectParameters.main.lifes_limit)
            {
                local_heart_profile.next_life_time = DateTime.Now + refilling_time;
            }
            yield return new WaitForSeconds(1);
        }
    }

    public static void HeartMinus()
    {
        if (!bUnlimited)
        {
            local_heart_profile["life"]--;
            HeartDataSave();
        }
    }
    public static bool HeartLimitedCheck()
    {
        return bUnlimited;
    }

    public static void ShopPopupON()
    {
        MainSystem.inst.ShopOpen(MainSystem.ShopTapType.eHeart);
    }

    public static void HeartUP()
    {
        local_heart_profile["life"]++;
        HeartDataSave();
    }
    public static void GetHeartUP(int _num)
    {
        local_heart_profile["life"] += _num;
        HeartDataSave();
    }
    public static DateTime GetUnlimitedHeart()
    {
        return local_heart_profile.unlimited_heart;
    }
    /// <summary>
    /// Adds one day to an active unlimited period, or starts a new one that ends a day from now in
    /// UTC.
    /// </summary>
    public static void SetUnlimitedHeart()
    {
        if (bUnlimited)
        {
            local_heart_profile.unlimited_heart = local_heart_profile.unlimited_heart.AddDays(1);
        }
        else
        {
            local_heart_profile.unlimited_heart = DateTime.UtcNow.AddDays(1);
        }
        HeartDataSave();
    }

    public static void HeartDataSave()
    {
        Debug.Log("local_heart_profile[life] : " + local_heart_profile["life"]);
        UserProfileUtils.WriteHeartOnDevice(local_heart_profile);
        MainSystem.inst.nGold = local_heart_profile["life"];
        // A default unlimited_heart has a ToBinary value of 0, so an unset time never replaces the
        // string kept in MainSystem.
        if (MainSystem.inst.strUnlimitedHeart != local_heart_profile.unlimited_heart.ToBinary().ToString())
        {
            if (local_heart_profile.unlimited_heart.ToBinary().ToString() != "0")
            {
                MainSystem.inst.strUnlimitedHeart = local_heart_profile.unlimited_heart.ToBinary().ToString();
            }
        }
    }
    void OnGUI()
    {
        if (isStart)
        {
            //Unlimited Life state.
            if (local_heart_profile.unlimited_heart > DateTime.UtcNow)
            {
                HeartUnlimitedImg.SetActive(true);
                HeartCountText.SetText(string.Empty);

                TimeSpan unlimitedLeft = local_heart_profile.unlimited_heart - DateTime.UtcNow;
                // Days are folded into hours, so 1 day, 2 hours and 5 minutes left shows as 26:05.
                int hour = unlimitedLeft.Hours + (unlimitedLeft.Days * 24);

                HeartCoolTimeText.Text = string.Format("{0:00}:{1:00}", hour, unlimitedLeft.Minutes);

                bUnlimited = true;
                HeartCoolTimeBoard.SetActive(true);
            }
            else if (local_heart_profile["life"] >= ProjectParameters.main.lifes_limit)
            {
                HeartUnlimitedImg.SetActive(false);
                HeartCountText.SetText(local_heart_profile["life"].ToString());
                HeartCoolTimeBoard.SetActive(false);
            }
            else
            {
                HeartCoolTimeBoard.SetActive(true);
                var timespan = local_heart_profile.next_life_time - DateTime.Now;
                HeartUnlimitedImg.SetActive(false);
                if (timespan.TotalSeconds <= 0)
                {
                    HeartCountText.text = local_heart_profile["life"].ToString();
                    HeartCoolTimeText.Text = "00:00";
                }
                else
                {
                    HeartCountText.SetText(local_heart_profile["life"].ToString());
                    HeartCoolTimeText.Text = string.Format("{0:00}:{1:00}", timespan.Minutes, timespan.Seconds);
                }
            }

            // Clears the unlimited flag once its end time has passed, so HeartMinus takes lives
            // again.
            if (local_heart_profile.unlimited_heart < DateTime.UtcNow && bUnlimited)
            {
                HeartUnlimitedImg.SetActive(false);
                bUnlimited = false;
            }
        }
    }

    /// <summary>
    /// Estimates the seconds until lives are full: the time to the next refill plus 30 minutes per
    /// further missing life. With limit 5, 3 lives and the refill 600 s away, it returns 1800 + 600
    /// = 2400.
    /// </summary>
    public static int maxTime()
    {
        if (Application.loadedLevelName == "SPLASH")
        {
            return 0;
        }
        else
        {
            if (local_heart_profile != null)
            {
                int nLife = local_heart_profile["life"];
                int missingLives = ProjectParameters.main.lifes_limit - nLife;
                TimeSpan timespan = local_heart_profile.next_life_time - DateTime.Now;

                return (((missingLives - 1) * 30 * 60) + ((int)timespan.TotalSeconds));
            }
            else
            {
                return 0;
            }
        }
    }
}
