/*
 * Fetches a plist from serverUrl once when the component starts and saves its CanRate value in
 * PlayerPrefs as a string. Parsing uses the same tag splitter as GenericMoreGames: tags are split
 * off, keys and values are collected in separate lists and paired by position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Rating : MonoBehaviour
{

    /// <summary>
    /// Address of the plist; it is read only once, in Start.
    /// </summary>
    public string serverUrl;

    WWW www;
    Dictionary<string, string> ratingDictionary = new Dictionary<string, string>();

    void Start()
    {
        StartCoroutine(startRatting(serverUrl));
    }

    IEnumerator startRatting(string url)
    {
        www = new WWW(url);

        yield return www;

        // A failed request leaves any earlier CanRate entry in PlayerPrefs unchanged.
        if (string.IsNullOrEmpty(www.error))
        {
            ratingDictionary = manipulateXMLString(www.text);
            // The stored value is the raw text between the tags, for example "1" from
            // "<integer>1</integer>".
            PlayerPrefs.SetString("CanRate", ratingDictionary["CanRate"].ToString());
        }
    }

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
                // The final value sits before the closing dict tag, so it is cut at the first
                // closing tag rather than by removing one tag.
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

        // Keys and values are paired by index in document order.
        for (int i = 0; i < keys.Count; i++)
        {
            dictionaryRoot.Add(keys[i], values[i]);
        }
        return dictionaryRoot;
    }
}
