/*
 * Keeps an energy count in PlayerPrefs and draws it, or a refill countdown, as an on-screen GUI
 * label. Start seeds the count and the last-collection timestamp. OnGUI restamps that time on
 * every frame while energy remains, so the cooldown really starts when energy reaches zero; once
 * the cooldown has passed, OnGUI adds energy. Update swaps the icon sprite and shows the countdown
 * child only while energy is zero.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TimerForEnergy : MonoBehaviour
{
	public GUIStyle bubbleStyle;
	private string txt;
	private Vector3 rectPosition;
	public int fontSize;
	public Sprite watchSpr;
	public Sprite sprForEnergy;
	private Image render;
	public int hoursBetweenCollection;
	public GameObject child;
	private int menuNumber;
	private float pageOffset;
	private float pageNumber;
	public GameObject posi;
	public GameObject unlimited;
	public Camera cam;
	private long lastCollection;
	private DateTime lastCollectionDT;

	public IEnumerator Start()
	{
		// A missing key means the count was never stored, so a first run starts with 8.
		if (!PlayerPrefs.HasKey("EnergyRemainning"))
		{
			this.GiveEnergy(8);
		}
		this.render = this.GetComponent<Image>();
		if (!PlayerPrefs.HasKey("LastCollectionTime"))
		{
			PlayerPrefs.SetString("LastCollectionTime", "0");
		}
		this.lastCollection = long.Parse(PlayerPrefs.GetString("LastCollectionTime"));
		// A stored zero becomes the default DateTime (year 1), so a zero-energy check made before
		// the first reset finds the cooldown already elapsed.
		if (this.lastCollection == 0)
		{
			DateTime collectTime = new DateTime();
			this.lastCollection = collectTime.ToBinary();
			PlayerPrefs.SetString("LastCollectionTime", this.lastCollection.ToString());
			PlayerPrefs.Save();
		}
		this.lastCollectionDT = DateTime.FromBinary(this.lastCollection);
		yield return new WaitForSeconds(0.1f);
	}

	public void ResetTime()
	{
		this.lastCollectionDT = DateTime.Now;
		this.lastCollection = this.lastCollectionDT.ToBinary();
		PlayerPrefs.SetString("LastCollectionTime", this.lastCollection.ToString());
		PlayerPrefs.Save();
	}

	public void OnGUI()
	{
		if (PlayerPrefs.GetInt("RemoveAds") == 1)
		{
			this.GiveEnergy(50);
			this.rectPosition = this.cam.WorldToScreenPoint(this.unlimited.transform.localPosition);
			this.txt = "Unlimited";
			this.bubbleStyle.fontSize = Mathf.FloorToInt(ClickJS.getMWidth(this.fontSize - 10));
			// GUI coordinates grow downward from the top, so the projected screen y is flipped
			// with Screen.height minus y.
			GUI.Label(new Rect(this.rectPosition.x, Screen.height - this.rectPosition.y, 0f, 0f), this.txt, this.bubbleStyle);
		}
		else
		{
			if (PlayerPrefs.GetInt("EnergyRemainning") == 0)
			{
				TimeSpan difference = DateTime.Now - this.lastCollectionDT;
				if (difference.TotalHours < this.hoursBetweenCollection)
				{
					Debug.Log("Show Time");
					this.rectPosition = this.cam.WorldToScreenPoint(this.child.transform.localPosition);
					this.txt = this.GetTimeStamp(difference);
				}
				else
				{
					// When the cooldown is over, three units are added, which sends OnGUI to the
					// else branch on the next frame.
					this.GiveEnergy(3);
				}
			}
			else
			{
				// This runs on every frame that has energy left, so the timestamp follows the
				// present until energy runs out.
				this.ResetTime();
				this.rectPosition = this.cam.WorldToScreenPoint(this.posi.transform.localPosition);
				this.txt = PlayerPrefs.GetInt("EnergyRemainning").ToString();
			}
			this.bubbleStyle.fontSize = Mathf.FloorToInt(ClickJS.getMWidth(this.fontSize));
			GUI.Label(new Rect(this.rectPosition.x, Screen.height - this.rectPosition.y, 0f, 0f), this.txt, this.bubbleStyle);
		}
	}

	public void Update()
	{
		if (PlayerPrefs.GetInt("EnergyRemainning") == 0)
		{
			this.render.overrideSprite = this.watchSpr;
			this.child.SetActive(true);
		}
		else
		{
			this.child.SetActive(false);
			this.render.overrideSprite = this.sprForEnergy;
		}
	}

	public void GiveEnergy(int energy)
	{
		// This reads, adds and saves in one step, and a missing key reads as 0.
		PlayerPrefs.SetInt("EnergyRemainning", PlayerPrefs.GetInt("EnergyRemainning") + energy);
		PlayerPrefs.Save();
	}

	public string GetTimeStamp(TimeSpan timeDeduction)
	{
		// With hoursBetweenCollection 2 and 0h 15m 20s elapsed, seconds is 39, minutes is 44 and
		// hours is 1, which gives "01 : 44 : 39".
		int seconds = 59 - timeDeduction.Seconds;
		int min = 59 - timeDeduction.Minutes;
		int hrs = this.hoursBetweenCollection - 1 - timeDeduction.Hours;
		string stamp = "0" + hrs.ToString();
		if (min < 10)
		{
			stamp = stamp + (" : 0" + min.ToString());
		}
		else
		{
			stamp = stamp + (" : " + min.ToString());
		}
		if (seconds < 10)
		{
			stamp = stamp + (" : 0" + seconds.ToString());
		}
		else
		{
			stamp = stamp + (" : " + seconds.ToString());
		}
		return stamp;
	}
}
