using System;
using UnityEngine;

public static class Util
{
    /// <summary>
    /// Shows the phone's message dialog; here the popup is written to the log and counts as closed
    /// at once, so onClosed runs straight after.
    /// </summary>
    public static void ShowPopUp(string title, string message, Action onClosed = null)
    {
        Debug.Log("PopUp: " + title + ": " + message);
        if (onClosed != null)
        {
            onClosed();
        }
    }

    /// <summary>
    /// Hours, minutes and seconds, leading zero parts left out: 3725 gives "1h 2m 5", 299 gives
    /// "4m 59" and 42 gives "42". The caller adds the last unit.
    /// </summary>
    public static string getDurationString(float seconds)
    {
        int total = (int)seconds;
        int hours = total / 3600;
        int minutes = total % 3600 / 60;
        if (hours > 0)
            return hours + "h " + minutes + "m " + total % 60;
        if (minutes > 0)
            return minutes + "m " + total % 60;
        return (total % 60).ToString();
    }
}
