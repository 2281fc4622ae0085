// Stand-in for the analytics SDKs: events are logged and kept in a list; the total play time is
// kept in PlayerPrefs.
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

public enum ANALYTIC_MODULE
{
    ALL_EXCLUDE_APPSFLYER,
}

public class AnalyticEvent
{
    public string name;
}

public class AnalyticService : SingletonMono<AnalyticService>
{
    public List<AnalyticEvent> events = new List<AnalyticEvent>();

    public void LogEvent(string name, Dictionary<string, object> parameters, ANALYTIC_MODULE module)
    {
        Debug.Log("LogEvent " + name + " (" + module + ")");
        events.Add(new AnalyticEvent { name = name });
    }
}

public class UserPropertiesTracker
{
    public const string TOTAL_PLAY_TIME_KEY = "total_play_time";
    static UserPropertiesTracker instance;
    float lastTime;

    public static UserPropertiesTracker Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserPropertiesTracker();
            }
            return instance;
        }
    }

    /// <summary>Adds the real time since the last call (or since startup) to the saved total.</summary>
    public void UpdateTotalPlayTime()
    {
        float now = Time.realtimeSinceStartup;
        PlayerPrefs.SetFloat(TOTAL_PLAY_TIME_KEY, PlayerPrefs.GetFloat(TOTAL_PLAY_TIME_KEY, 0f) + now - lastTime);
        lastTime = now;
    }
}
