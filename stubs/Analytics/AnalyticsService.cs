// Stand-in for the analytics service: prints each design event it is sent; sends nothing.
using UnityEngine;

/// <summary>
/// Receives the game's design events and prints each as "[analytics] design &lt;eventID&gt; &lt;value&gt;".
/// </summary>
public static class AnalyticsService
{
    public static void SendDesignEvent(string a_EventID, string a_Value)
    {
        Debug.Log("[analytics] design " + a_EventID + " " + a_Value);
    }
}
