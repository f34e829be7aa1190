using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests : SceneTest, IDisposable {
    private readonly StringWriter log = new StringWriter ();
    /// <summary>
    /// A shared singleton whose scores outlive a test, which is why the constructor clears them.
    /// </summary>
    private readonly GooglePlayManager service = GooglePlayManager.Instance;
    private bool? connected;
    private int results;

    public ServiceTests () {
        Console.SetOut (log);
        GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
        service.bestScores.Clear ();
        ServiceManager.Reset ();
        // onConnected is static, so Dispose has to remove this handler, or later tests would still
        // call it.
        ServiceManager.onConnected += Record;
    }

    public void Dispose () {
        ServiceManager.onConnected -= Record;
    }

    private void Record (bool ok) {
        connected = ok;
        results++;
    }

    [Fact]
    public void InitConnectsAndReportsToOnConnected () {
        Assert.False (ServiceManager.isServiceAvailable);
        ServiceManager.Init ();
        Assert.False (ServiceManager.isServiceAvailable);
        // The connection result arrives only when a frame runs, not during Init itself.
        Run (Program.Frame);
        Assert.True (connected);
        Assert.True (ServiceManager.isServiceAvailable);

        // Init subscribes to the connection result; Recovery drops the subscription.
        results = 0;
        GooglePlayConnection.Instance.Connect ();
        Run (Program.Frame);
        // perConnect counts the handlers fired by one connect; after Recovery it must be exactly
        // one fewer, the one that Init added.
        int perConnect = results;
        ServiceManager.Recovery ();
        results = 0;
        GooglePlayConnection.Instance.Connect ();
        Run (Program.Frame);
        Assert.Equal (perConnect - 1, results);

        Application.internetReachability = NetworkReachability.NotReachable;
        // With no network, Init reports failure at once, before any frame runs.
        ServiceManager.Init ();
        Assert.False (connected);
        Assert.False (ServiceManager.isServiceAvailable);

        // With nobody listening, connecting or failing to connect goes on quietly.
        ServiceManager.onConnected -= Record;
        // With no listener and no network, this call must not throw.
        ServiceManager.ShowAchievementBoard ();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
        ServiceManager.ShowAchievementBoard ();
        Run (Program.Frame);
        Assert.True (ServiceManager.isServiceAvailable);
    }

    [Fact]
    public void LeaderboardIsReachedOnlyWhenAvailable () {
        ServiceManager.SumbmitLeaderBoard ("board", 5);
        // A score sent while unavailable is dropped, not kept for later.
        Assert.Empty (service.bestScores);

        // Signed out, the board signs in first, then takes the top score and opens.
        GameDataManager.TopScore = 9;
        ServiceManager.ShowLearderBoard ("board");
        Assert.DoesNotContain ("Leaderboard", log.ToString ());
        Run (Program.Frame);
        Assert.True (connected);
        Assert.Equal (9, service.bestScores["board"]);
        Assert.Contains ("Leaderboard board: best 9", log.ToString ());

        ServiceManager.SumbmitLeaderBoard ("board", 12);
        // The board keeps the best score, so 3 sent after 12 leaves 12.
        ServiceManager.SumbmitLeaderBoard ("board", 3);
        ServiceManager.ShowLearderBoard ("board");
        Assert.Contains ("Leaderboard board: best 12", log.ToString ());
    }

    [Fact]
    public void AchievementsAreReachedOnlyWhenAvailable () {
        ServiceManager.UnlockAchievement ("first");
        ServiceManager.IncrementAchievement ("hundred", 2, 100);
        ServiceManager.ShowAchievementBoard ();
        Assert.Empty (service.unlockedAchievements);
        Assert.Empty (service.achievementSteps);
        Run (Program.Frame);
        Assert.True (ServiceManager.isServiceAvailable);
        // Signing in neither opened the board nor replayed the earlier calls: the steps below read
        // 5 = 2 + 3, so the 2 sent before sign-in was lost.
        Assert.DoesNotContain ("Achievements", log.ToString ());

        ServiceManager.UnlockAchievement ("first");
        ServiceManager.IncrementAchievement ("hundred", 2, 100);
        ServiceManager.IncrementAchievement ("hundred", 3, 100);
        ServiceManager.ShowAchievementBoard ();
        Assert.Contains ("Achievements: unlocked [first], steps [hundred 5]", log.ToString ());

        ServiceManager.Reset ();
        Assert.Empty (service.unlockedAchievements);
        Assert.Empty (service.achievementSteps);
    }

    [Fact]
    public void PopupsHandOnTheAnswerAndTheStorePage () {
        var answers = new List<DialogResult> ();
        ServiceManager.ShowSystemPopup ("Quit", "Leave?", "Yes", "No", answers.Add);
        // onScreen is the dialog on show; answering it hands the result to that popup's callback,
        // so the answers arrive in order.
        AndroidDialog.onScreen.Answer (DialogResult.NO);
        ServiceManager.ShowSystemPopup ("Quit", "Leave?", "Yes", "No", answers.Add);
        AndroidDialog.onScreen.Answer (DialogResult.YES);
        Assert.Equal (new[] { DialogResult.NO, DialogResult.YES }, answers);

        Application.identifier = "com.example.cubes";
        ServiceManager.ShowRateUsPopup ("Rate us", "Enjoying it?");
        // The rate popup writes the store link built from Application.identifier.
        Assert.Contains ("market://details?id=com.example.cubes", log.ToString ());
    }
}
