using System;
using UnityEngine;

/// <summary>
/// Minutes away: the time of each call is saved, and the next call returns the whole minutes since.
/// </summary>
public class Cs_Time
{
    public static int Time()
    {
        DateTime now = DateTime.Now;
        int minutes = 0;

        if (PlayerPrefs.HasKey("time"))
            minutes = (int)(now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("time")))).TotalMinutes;

        PlayerPrefs.SetString("time", now.ToBinary().ToString());
        PlayerPrefs.Save();
        return minutes;
    }
}
