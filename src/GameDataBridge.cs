/*
 * Reads and writes saved integers by key; GetInt returns the default for unsaved keys.
 */
using UnityEngine;

/// <summary>
/// The saved-data store.
/// </summary>
public class GameDataBridge {
    public static int GetInt (string key, int defaultValue) {
        return PlayerPrefs.GetInt (key, defaultValue);
    }

    public static void SetInt (string key, int value) {
        PlayerPrefs.SetInt (key, value);
    }
}
