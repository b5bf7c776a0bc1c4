/*
 * Shows one cross-promotion icon on an end screen and opens its store link when tapped. On Start
 * it fetches a plist-style list of game and image links and stores each value in PlayerPrefs.
 * Meanwhile it downloads the icon for its slot from the values already stored. A static counter
 * makes instances alternate between slot itemNumber and itemNumber + 3. The object hides itself
 * when "CanshowCustomPopup" is "NO" or "RemoveAds" is nonzero.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;

public class MoreGamesForEnd : MonoBehaviour
{
	public int itemNumber;

	int alternateItemNumber;
	int originalItemNumber;

	private Image render;

	private bool same;
	private string mainServerUrl = "https://promo.example/moregames.plist";

	private string myRatingUrl = "https://play.google.com/store/apps/details?id=com.example.game";

	WWW www;
	
	private Dictionary<string, string> ratingDictionary = new Dictionary<string, string>();
	// Use this for initialization

	public static int number = 0;

	void Awake()
	{
		if (PlayerPrefs.GetString("CanshowCustomPopup")=="NO" || PlayerPrefs.GetInt("RemoveAds")!=0) {
			this.gameObject.SetActive(false);
		}
		originalItemNumber = itemNumber;
		alternateItemNumber = itemNumber + 3;
		// The counter is static, so it keeps counting across scene loads and also counts instances
		// that just hid themselves. With one instance per load, the first load shows slot
		// itemNumber and the second shows itemNumber + 3.
		number++;
	}

	void Start()
	{	
		if(number%2==0)
		{
			itemNumber = alternateItemNumber;
		}
		else
		{
			itemNumber = originalItemNumber;
		}
		
		// GetUrl suspends at its download, so ChangeIcon runs first and reads the links stored by
		// an earlier fetch; fresh values take effect only on a later Start.
		StartCoroutine(GetUrl(mainServerUrl));
		render = GetComponent<Image>();
		ChangeIcon();
	}

	// Update is called once per frame
	void Update ()
	{	
	}

	// Func: Timer ends, function called that ChangeIcon
	void ChangeIcon()
	{
		same = false;

		// When the slot's game link is this game's own link, slot 7 is shown and opened instead,
		// so the game never promotes itself.
		if(PlayerPrefs.GetString("Game"+itemNumber+"Url") == myRatingUrl )
		{
			same = true;
		}

		if(!same)
		{
			StartCoroutine(downloadImg(PlayerPrefs.GetString("Image"+itemNumber+"Url")));
		}
		else
		{
			StartCoroutine(downloadImg(PlayerPrefs.GetString("Image7Url")));
		}
		
	}

	// Func: Call to server
	// Stores the data to app
	private IEnumerator GetUrl(string url)
	{
		www = new WWW(url);
		yield return www;

		if (string.IsNullOrEmpty(www.error))

		
		{
			ratingDictionary = manipulateXMLString(www.text);
			
			// Keys are read directly, so a response missing any of them throws and stops the
			// coroutine, leaving the earlier keys already stored.
			PlayerPrefs.SetString("Game1Url",ratingDictionary["Game1Url"].ToString());
			PlayerPrefs.SetString("Game2Url",ratingDictionary["Game2Url"].ToString());
			PlayerPrefs.SetString("Game3Url",ratingDictionary["Game3Url"].ToString());
			PlayerPrefs.SetString("Game4Url",ratingDictionary["Game4Url"].ToString());
			PlayerPrefs.SetString("Game5Url",ratingDictionary["Game5Url"].ToString());
			PlayerPrefs.SetString("Game6Url",ratingDictionary["Game6Url"].ToString());
			PlayerPrefs.SetString("Game7Url",ratingDictionary["Game7Url"].ToString());
			PlayerPrefs.SetString("Image1Url",ratingDictionary["Image1Url"].ToString());
			PlayerPrefs.SetString("Image2Url",ratingDictionary["Image2Url"].ToString());
			PlayerPrefs.SetString("Image3Url",ratingDictionary["Image3Url"].ToString());
			PlayerPrefs.SetString("Image4Url",ratingDictionary["Image4Url"].ToString());
			PlayerPrefs.SetString("Image5Url",ratingDictionary["Image5Url"].ToString());
			PlayerPrefs.SetString("Image6Url",ratingDictionary["Image6Url"].ToString());
			PlayerPrefs.SetString("Image7Url",ratingDictionary["Image7Url"].ToString());
			
		}
		
	}

	// Manipulates the received xml string and returns a dictionary
	private Dictionary<string,string> manipulateXMLString(string xmlFile)
	{
		List<string>keyName = new List<string>();
		
		List<string>keyVal = new List<string>();
		
		Dictionary<string, string> arrayDictionary = new Dictionary<string, string>();
		
		string keyData = string.Empty;
		
		string stringData = string.Empty;
		
		// Splitting on the opening tags leaves fragments that each end with a closing tag:
		// "<key>Game1Url</key><string>x</string>" gives "", "Game1Url</key>" and "x</string>". Key
		// fragments feed keyName and value fragments feed keyVal, both in document order.
		string[] stringKeyStore = xmlFile.Split(new string[]{"<key>","<string>","<integer>"}, StringSplitOptions.None);

		foreach (string Data in stringKeyStore)
			
		{
			
			if( Data.Contains("</key>"))
			
			{
				
				keyData = Data.Replace("</key>", string.Empty);
				
				keyData = keyData.Trim();
				
				keyName.Add(keyData);
				
			}
			
			if (Data.Contains("</string>"))
			
			{
				
				if(Data.Contains("</dict>"))
				
				{
					
					// The last value also carries the trailing tags, as in
					// "x</string></dict></plist>", so it is cut at the first "</" to keep "x". An
					// empty value has that "</" at index 0 and adds nothing.
					int index = Data.IndexOf("</");
					
					string tempData = Data;
					
					if(index >0)
					
					{
						
						tempData = tempData.Substring(0,index);
						
						tempData = tempData.Trim();
						
						keyVal.Add(tempData);
						
					}
					
				}
				
				else
				
				{
					
					stringData = Data.Replace("</string>", string.Empty);
					
					stringData = stringData.Trim();
					
					keyVal.Add(stringData);
					
				}
				
			}
			
			else if(Data.Contains("</integer>"))
			
			{
				
				if(Data.Contains("</dict>"))
				
				{
					
					int index = Data.IndexOf("</");
					
					string tempData = Data;
					
					if(index >0)
					
					{
						
						tempData = tempData.Substring(0,index);
						
						tempData = tempData.Trim();
						
						keyVal.Add(tempData);
						
					}
					
				}
				
				else
				
				{
					
					stringData = Data.Replace("</integer>", string.Empty);
					
					stringData = stringData.Trim();
					
					keyVal.Add(stringData);
					
				}
				
			}
			
		}
		
		// Keys and values pair by position; fewer values than keys, or a repeated key, throws.
		for (int i = 0; i < keyName.Count; i++)
		
		{
			
			arrayDictionary.Add(keyName[i],keyVal[i]);
			
		}
		
		return arrayDictionary;
		
	}

	// Func: On image click, open link according to the image url
	public void ImageClicked()
	{
		if(!same)
		{
			Application.OpenURL(PlayerPrefs.GetString("Game"+itemNumber+"Url"));
		}
		else
		{
			Application.OpenURL(PlayerPrefs.GetString("Game7Url"));
		}
	}

	
	
	IEnumerator downloadImg(string url) {
		// LoadImageIntoTexture resizes the 1×1 texture, and the sprite then spans the whole image
		// with its pivot at the center.
		Texture2D texture = new Texture2D(1,1);
		WWW 	   www	  = new WWW(url);
		yield return www;
		
		// A failed download keeps the icon shown.
		if(!string.IsNullOrEmpty(www.error))
			yield break;
		
		www.LoadImageIntoTexture(texture);
		
		Sprite image = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		
		render.overrideSprite = image;
	}
}
