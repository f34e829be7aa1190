using UnityEngine;

public class ServiceIDs {
    /// <summary>
    /// This app's store page.
    /// </summary>
    public static string GetMarketUrl () {
        return "market://details?id=" + Application.identifier;
    }
}
