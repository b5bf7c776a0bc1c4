/*
 * Runs a daily login reward. On start it compares the current time with a stored last-collection
 * timestamp and, depending on the hours passed, shows the prize panel, advances or resets a
 * consecutive-day counter, and restarts the timer. All state lives in PlayerPrefs, so the counter
 * and timestamp persist between sessions. Every step is skipped while EnergySold is not 0.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class DailyBonus : MonoBehaviour
{
    private int daysInRow;

    public int[] dailyPrizes;

    private long lastCollection;

    private DateTime lastCollectionDT;

    public GameObject dailyBonus;

    public virtual IEnumerator Start()
    {
        if (PlayerPrefs.GetInt("EnergySold") == 0)
        {
            if (!PlayerPrefs.HasKey("LastCollectionDaily"))
                PlayerPrefs.SetString("LastCollectionDaily", "0");
            // PlayerPrefs has no long type, so the DateTime.ToBinary value is kept as a string. A
            // stored 0 means there is no collection yet, and it is replaced with the current time.
            lastCollection = long.Parse(PlayerPrefs.GetString("LastCollectionDaily"));
            if (lastCollection == 0)
            {
                DateTime collectTime = DateTime.Now;
                lastCollection = collectTime.ToBinary();
                PlayerPrefs.SetString("LastCollectionDaily", lastCollection.ToString());
            }

            lastCollectionDT = DateTime.FromBinary(lastCollection);
            yield return new WaitForSeconds(0.1f);
            {
                TimeSpan timeDeduction = DateTime.Now - lastCollectionDT;
                // Between 24 and 48 hours since the last collection continues the streak. For
                // example, 30 hours awards the prize, restarts the timer and increments the
                // counter.
                if (!(timeDeduction.TotalHours < 24) && !(timeDeduction.TotalHours >= 48))
                {
                    ProvidePrize();
                    ResetTime();
                    UpdateDays();
                }
                else
                {
                    // At 48 hours or more the streak breaks, and FirstTime drops to 0 so the block
                    // below awards day one again. Under 24 hours nothing happens unless FirstTime
                    // is still 0, as on a first launch, where the key is absent and reads 0.
                    if (!(timeDeduction.TotalHours < 48))
                    {
                        ResetTime();
                        ResetDays();
                        PlayerPrefs.SetInt("FirstTime", 0);
                        PlayerPrefs.Save();
                    }

                    if (PlayerPrefs.GetInt("FirstTime") == 0)
                    {
                        ProvidePrize();
                        UpdateDays();
                        PlayerPrefs.SetInt("FirstTime", 1);
                        PlayerPrefs.Save();
                    }
                }
            }
        }
    }

    public virtual void ResetTime()
    {
        lastCollectionDT = DateTime.Now;
        lastCollection = lastCollectionDT.ToBinary();
        PlayerPrefs.SetString("LastCollectionDaily", lastCollection.ToString());
        PlayerPrefs.Save();
    }

    public virtual void ResetDays()
    {
        PlayerPrefs.SetInt("FirstTime", 0);
        PlayerPrefs.Save();
        PlayerPrefs.SetInt("DaysInARow", 0);
        PlayerPrefs.Save();
    }

    public virtual void UpdateDays()
    {
        // With five prizes, a counter of 5 goes back to 0 instead of growing past the array.
        if (PlayerPrefs.GetInt("DaysInARow") < dailyPrizes.Length)
        {
            PlayerPrefs.SetInt("DaysInARow", PlayerPrefs.GetInt("DaysInARow") + 1);
            PlayerPrefs.Save();
        }
        else
            ResetDays();
    }

    public virtual void Update()
    {
        // While EnergySold is 1, this adds 100 to EnergyRemainning on every frame.
        if (PlayerPrefs.GetInt("EnergySold") == 1)
        {
            PlayerPrefs.SetInt("EnergyRemainning", PlayerPrefs.GetInt("EnergyRemainning") + 100);
            PlayerPrefs.Save();
        }
    }

    public virtual void ProvidePrize()
    {
        // ProvidePrize runs before UpdateDays, so the counter still indexes the current day and
        // the logged day number adds one.
        if (PlayerPrefs.GetInt("DaysInARow") < dailyPrizes.Length)
        {
            Debug.Log("Day " + (PlayerPrefs.GetInt("DaysInARow") + 1).ToString() + " prize : " +
                      dailyPrizes[PlayerPrefs.GetInt("DaysInARow")]);
            if (PlayerPrefs.GetInt("EnergySold") == 0)
                dailyBonus.SetActive(true);
        }
    }

    public virtual void Main()
    {
    }
}
