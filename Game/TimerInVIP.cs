/*
 * Shows a free-spin button, or a countdown until the next one, based on the time since the last
 * VIP collection stored in PlayerPrefs. Start loads that timestamp, and OnGUI switches between the
 * red available state and the grey countdown on each GUI pass. Update watches a ResetTime flag,
 * which other code can set to 1 to restart the interval.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[ExecuteInEditMode()]
public class TimerInVIP : MonoBehaviour
{
    public Sprite red;

    public Sprite grey;

    public GameObject spin;

    public GameObject timerChild;

    public GUIStyle bubbleStyle;

    public Vector2 ScorePos;

    private string txt;

    private Vector3 rectPosition;

    public int fontSize;

    public float hoursBetweenCollection;

    private int menuNumber;

    private float pageOffset;

    private float pageNumber;

    private long lastCollection;

    private DateTime lastCollectionDT;

    public virtual IEnumerator Start()
    {
        if (!PlayerPrefs.HasKey("LastCollectionVIP"))
            PlayerPrefs.SetString("LastCollectionVIP", "0");
        lastCollection = long.Parse(PlayerPrefs.GetString("LastCollectionVIP"));
        // With no saved time, new DateTime() is stored, which is the earliest possible date. The
        // elapsed time then far exceeds the interval, so the spin starts out available.
        if (lastCollection == 0)
        {
            DateTime collectTime = new DateTime();
            lastCollection = collectTime.ToBinary();
            PlayerPrefs.SetString("LastCollectionVIP", lastCollection.ToString());
        }

        lastCollectionDT = DateTime.FromBinary(lastCollection);
        yield return new WaitForSeconds(0.1f);
    }

    public virtual void ResetTime()
    {
        PlayerPrefs.SetInt("VideoWatched", 0);
        PlayerPrefs.Save();
        Debug.Log("Timer Reset");
        // Clearing the flag makes Update call this only once per request.
        PlayerPrefs.SetInt("ResetTime", 0);
        PlayerPrefs.Save();
        lastCollectionDT = DateTime.Now;
        lastCollection = lastCollectionDT.ToBinary();
        PlayerPrefs.SetString("LastCollectionVIP", lastCollection.ToString());
        PlayerPrefs.Save();
    }

    public virtual void OnGUI()
    {
        if (PlayerPrefs.GetInt("VideoWatched") == 0)
        {
            TimeSpan timeDeduction = DateTime.Now - lastCollectionDT;
            // Once the elapsed time reaches hoursBetweenCollection, the spin is shown as
            // available.
            if (!(timeDeduction.TotalHours < hoursBetweenCollection))
            {
                spin.SetActive(true);
                timerChild.SetActive(false);
                this.GetComponent<SpriteRenderer>().sprite = red;
            }
            else
            {
                spin.SetActive(false);
                timerChild.SetActive(true);
                this.GetComponent<SpriteRenderer>().sprite = grey;
                rectPosition = Camera.main.WorldToScreenPoint(timerChild.transform.position);
                txt = "next free spin in\n " + GetTimeStamp(timeDeduction);
                bubbleStyle.fontSize = Mathf.FloorToInt(ClickJS.getMWidth(fontSize));
                // Screen y is flipped because GUI coordinates start at the top, while
                // WorldToScreenPoint measures from the bottom.
                GUI.Label(new Rect(rectPosition.x, Screen.height - rectPosition.y, 0, 0), txt, bubbleStyle);
            }
        }
    }

    public virtual void Update()
    {
        if (PlayerPrefs.GetInt("ResetTime") == 1)
            ResetTime();
    }

    /// <summary>
    /// Builds the remaining time field by field from the elapsed components. With a 4-hour interval
    /// and 1 h 20 min 15 s elapsed, it gives 2, 39 and 44, formatted as "02 : 39 : 44".
    /// </summary>
    public virtual string GetTimeStamp(TimeSpan timeDeduction)
    {
        int second = 59 - timeDeduction.Seconds;
        int minute = 59 - timeDeduction.Minutes;
        int hour = (int)(hoursBetweenCollection - 1 - timeDeduction.Hours);
        string result = "0" + hour;
        if (minute < 10)
            result = result + " : 0" + minute;
        else
            result = result + " : " + minute;
        if (second < 10)
            result = result + " : 0" + second;
        else
            result = result + " : " + second;
        return result;
    }

    public virtual void Main()
    {
    }
}
