// A plain stand-in for the Android Native plugin's Google Play game services and dialogs, written
// from src/'s calls: sign-in succeeds on the next frame, scores and achievements are kept in memory, boards
// and dialogs are logged. The host answers a dialog on screen through AndroidDialog.Answer.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SA.Common.Pattern {
    public abstract class Singleton<T> where T : new() {
        private static T _instance;
        public static T Instance { get { return _instance == null ? (_instance = new T ()) : _instance; } }
    }
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnectionResult {
    public int code;
    public bool IsSuccess { get { return code == 0; } }
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection> {
    /// <summary>The player's sign-in; the host may sign the player out.</summary>
    public static GPConnectionState State;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public void Connect () {
        State = GPConnectionState.STATE_CONNECTING;
        Host.Later (() => {
            State = GPConnectionState.STATE_CONNECTED;
            ActionConnectionResultReceived?.Invoke (new GooglePlayConnectionResult ());
        });
    }
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager> {
    public readonly Dictionary<string, int> bestScores = new Dictionary<string, int> ();
    public readonly HashSet<string> unlockedAchievements = new HashSet<string> ();
    public readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int> ();

    public void SubmitScoreById (string leaderboardId, int score) {
        if (!bestScores.TryGetValue (leaderboardId, out var best) || score > best) bestScores[leaderboardId] = score;
    }

    public void ShowLeaderBoardById (string leaderboardId) {
        bestScores.TryGetValue (leaderboardId, out var best);
        Debug.Log ("Leaderboard " + leaderboardId + ": best " + best);
    }

    public void UnlockAchievementById (string achievementId) { unlockedAchievements.Add (achievementId); }

    public void IncrementAchievementById (string achievementId, int numsteps) {
        achievementSteps.TryGetValue (achievementId, out var steps);
        achievementSteps[achievementId] = steps + numsteps;
    }

    public void ResetAllAchievements () {
        unlockedAchievements.Clear ();
        achievementSteps.Clear ();
    }

    public void ShowAchievementsUI () {
        Debug.Log ("Achievements: unlocked [" + string.Join (", ", unlockedAchievements) + "], steps ["
            + string.Join (", ", achievementSteps.Select (p => p.Key + " " + p.Value)) + "]");
    }
}

public enum DialogResult { YES, NO }

public static class AndroidMessage {
    public static void Create (string title, string message) { Debug.Log ("Message: " + title + " - " + message); }
}

public class AndroidDialog {
    /// <summary>The dialog on screen, until the user answers it.</summary>
    public static AndroidDialog onScreen;
    public event Action<DialogResult> ActionComplete;

    public static AndroidDialog Create (string title, string message, string yes, string no) {
        Debug.Log ("Dialog: " + title + " - " + message + " [" + yes + "] [" + no + "]");
        return onScreen = new AndroidDialog ();
    }

    /// <summary>The host's part: the user presses YES or NO.</summary>
    public void Answer (DialogResult result) {
        if (onScreen == this) onScreen = null;
        ActionComplete?.Invoke (result);
    }
}

public static class AndroidRateUsPopUp {
    public static void Create (string title, string message, string url) { Debug.Log ("Rate us: " + title + " - " + message + " " + url); }
}
