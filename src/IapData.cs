/*
 * Serializable record of one in-app purchase: its id, whether it was bought, an active day count,
 * and begin and end times that both default to local now.
 */
using Evvezo.Utils;
using System;

/// <summary>
/// represent data for one IAP
/// </summary>
[Serializable]
public class IapData
{
    public string IdIap;
    public bool IsBuyed;
    public int TimeDayActive;
    public DateTime TimeBegin;
    public DateTime TimeEnd;

    public IapData()
    {
        IdIap = string.Empty;
        IsBuyed = false;
        TimeDayActive = 0;
        TimeBegin = DateTime.Now;
        TimeEnd = DateTime.Now;
    }
}
