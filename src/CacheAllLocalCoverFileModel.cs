/*
 * Keeps a list of local file paths with no duplicates and stores it as JSON under one PlayerPrefs
 * key. AddANewSong saves the whole list each time it adds a new path, and LoadFromDB replaces the
 * list with what is stored under that key.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class CacheAllLocalCoverFileModel
{
    public List<string> all_local_file = new List<string>();
    public CacheAllLocalCoverFileModel() { }

    /// <summary>
    /// Returns false and writes nothing when the path is already in the list; the Contains check
    /// scans the list from the start.
    /// </summary>
    public bool AddANewSong(string path)
    {
        if(!all_local_file.Contains(path))
        {
            all_local_file.Add(path);
            SaveToDB();
            return true;
        }

        return false;
    }

    public void SaveToDB()
    {
        string json = ToJSon();
        PlayerPrefs.SetString("Pref_Cache_Local_Song3", json);
    }

    public void LoadFromDB()
    {
        string cache = PlayerPrefs.GetString("Pref_Cache_Local_Song3", string.Empty);
        try
        {
            // A missing key reads as the empty default, so any stored string of length 0 or 1
            // counts as no cache and gives an empty list.
            if (cache.Length > 1)
            {
                all_local_file = JsonUtility.FromJson<CacheAllLocalCoverFileModel>(cache).all_local_file;
            }
            else
            {
                all_local_file = new List<string>();
            }

        }
        catch (Exception e)
        {
            all_local_file = new List<string>();
            Debug.LogError("Exception CacheAllLocalFileModel LoadFromDB:" + e.Message);
        }
    }

    public string ToJSon()
    {
        return JsonUtility.ToJson(this);
    }
}
