/*
 * Fills one of three promotion slots, chosen by myNumber, with a downloaded picture and opens the
 * matching game link when the picture is clicked. Each time the object is enabled it fetches a
 * plist from mainServerUrl, extracts key/value pairs with a plain string splitter and saves three
 * game links and three image links in PlayerPrefs. The image download and click handler read only
 * those PlayerPrefs entries, so the picture uses links saved by an earlier successful fetch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class GenericMoreGames : MonoBehaviour {

    /// <summary>
    /// The Image on this same object; its overrideSprite receives the downloaded picture.
    /// </summary>
    private Image render;
    private WWW www;
    private string mainServerUrl = "https://moregames.example/App1.plist";
    private Dictionary<string, string> ratingDictionary = new Dictionary<string, string>();

    // Use this for initialization
    void Awake ()
    {

    }

    void OnEnable()
    {
        // The coroutine runs to its first yield and finishes later, so the PlayerPrefs reads below
        // still see earlier links, or an empty string if none were saved.
        StartCoroutine(GetUrl(mainServerUrl));

        if (myNumber == 0)
        {
            StartCoroutine(downloadImg(PlayerPrefs.GetString("Image1Url")));
        }
        else if (myNumber == 1)
        {
            StartCoroutine(downloadImg(PlayerPrefs.GetString("Image2Url")));
        }
        else if (myNumber == 2)
        {
            StartCoroutine(downloadImg(PlayerPrefs.GetString("Image3Url")));
        }
        // Assigned after downloadImg starts, which still works because that coroutine touches
        // render only after its download yield resumes.
        render = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update () {
	
	}

    IEnumerator GetUrl(string url)
    {
        www = new WWW(url);

        yield return www;

        // On a network error nothing is stored and the previously saved links stay in use.
        if (string.IsNullOrEmpty(www.error))
        {
            ratingDictionary = manipulateXMLString(www.text);
            PlayerPrefs.SetString("Game1Url", ratingDictionary["Game1Url"].ToString());
            PlayerPrefs.SetString("Game2Url", ratingDictionary["Game2Url"].ToString());
            PlayerPrefs.SetString("Game3Url", ratingDictionary["Game3Url"].ToString());

            PlayerPrefs.SetString("Image1Url", ratingDictionary["Image1Url"].ToString());
            PlayerPrefs.SetString("Image2Url", ratingDictionary["Image2Url"].ToString());
            PlayerPrefs.SetString("Image3Url", ratingDictionary["Image3Url"].ToString());
        }
    }

    /// <summary>
    /// Splitting on the opening key, string and integer tags leaves pieces of the form content plus
    /// closing tag, e.g. "&lt;key&gt;Game1Url&lt;/key&gt;\n&lt;string&gt;abc&lt;/string&gt;" gives
    /// "Game1Url&lt;/key&gt;\n" and "abc&lt;/string&gt;", which become key Game1Url and value abc.
    /// </summary>
    private Dictionary<string, string> manipulateXMLString(string xmlFile)
    {
        List<string> keys = new List<string>();
        List<string> values = new List<string>();
        Dictionary<string, string> dictionaryRoot = new Dictionary<string, string>();

        string currentKey = string.Empty;
        string currenValue = string.Empty;

        string[] splited = xmlFile.Split(new string[] { "<key>", "<string>", "<integer>" }, StringSplitOptions.RemoveEmptyEntries);

        foreach (string s in splited)
        {
            if (s.Contains("</key>"))
            {
                currentKey = s.Replace("</key>", string.Empty);
                currentKey = currentKey.Trim();

                keys.Add(currentKey);
            }

            if (s.Contains("</string>"))
            {
                // The last value is followed by the closing dict and plist tags, so it is cut at
                // the first closing tag: "abc</string>\n</dict>" gives "abc".
                if (s.Contains("</dict>"))
                {
                    int firstTag = s.IndexOf("</");
                    string valueHolder = s;

                    // When firstTag is 0 the value is empty and is not added, whereas the branch
                    // below adds empty values.
                    if (firstTag > 0)
                    {
                        valueHolder = valueHolder.Substring(0, firstTag);
                        valueHolder = valueHolder.Trim();
                        values.Add(valueHolder);
                    }
                }
                else
                {
                    currenValue = s.Replace("</string>", string.Empty);
                    currenValue = currenValue.Trim();
                    values.Add(currenValue);
                }
            }
            else if (s.Contains("</integer>"))
            {
                if (s.Contains("</dict>"))
                {
                    int firstTag = s.IndexOf("</");
                    string valueHolder = s;

                    if (firstTag > 0)
                    {
                        valueHolder = valueHolder.Substring(0, firstTag);
                        valueHolder = valueHolder.Trim();
                        values.Add(valueHolder);
                    }
                }
                else
                {
                    currenValue = s.Replace("</integer>", string.Empty);
                    currenValue = currenValue.Trim();
                    values.Add(currenValue);
                }

            }
        }

        // The i-th key is paired with the i-th collected value, in document order.
        for (int i = 0; i < keys.Count; i++)
        {
            dictionaryRoot.Add(keys[i], values[i]);
        }
        return dictionaryRoot;
    }
    public int myNumber;
    /// <summary>
    /// Values of myNumber other than 0, 1 or 2 open nothing.
    /// </summary>
    public void ImageClicked()
    {
        if (myNumber == 0)
        {
            Application.OpenURL(PlayerPrefs.GetString("Game1Url"));
        }
        else if (myNumber == 1)
        {
            Application.OpenURL(PlayerPrefs.GetString("Game2Url"));
        }
        else if (myNumber == 2)
        {
            Application.OpenURL(PlayerPrefs.GetString("Game3Url"));
        }
    }

    IEnumerator downloadImg(string url)
    {
        // LoadImageIntoTexture resizes the texture to the downloaded image, so the starting 1x1
        // size does not matter.
        Texture2D texture = new Texture2D(1, 1);
        WWW www = new WWW(url);
        yield return www;
        // A failed download keeps the image shown.
        if (!string.IsNullOrEmpty(www.error))
            yield break;
        www.LoadImageIntoTexture(texture);
        Sprite image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));

        render.overrideSprite = image;
    }
}
