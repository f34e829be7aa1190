using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests : SceneTest {
    private const string Leaderboard = "CgkIgpWA39UBEAIQAA";
    private readonly StringWriter log = new StringWriter ();
    private readonly GooglePlayManager service = GooglePlayManager.Instance;
    private bool? connected;
    private int results;

    public ServiceTests () {
        Console.SetOut (log);
        GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
        service.bestScores.Clear ();
        ServiceManager.Reset ();
        ServiceManager.onConnected += ok => {
            connected = ok;
            results++;
        };
    }

    [Fact]
    public void InitConnectsAndReportsToOnConnected () {
        Assert.False (ServiceManager.isServiceAvailable);
        ServiceManager.Init ();
        Assert.True (connected);
        Assert.True (ServiceManager.isServiceAvailable);

        // Each Init subscribes once more; Recovery drops one subscription.
        results = 0;
        GooglePlayConnection.Instance.Connect ();
        int perConnect = results;
        ServiceManager.Recovery ();
        results = 0;
        GooglePlayConnection.Instance.Connect ();
        Assert.Equal (perConnect - 1, results);

        Application.internetReachability = NetworkReachability.NotReachable;
        ServiceManager.Init ();
        Assert.False (connected);
        Assert.False (ServiceManager.isServiceAvailable);
    }

    [Fact]
    public void LeaderboardIsReachedOnlyWhenAvailable () {
        ServiceManager.SumbmitLeaderBoard ("board", 5);
        Assert.Empty (service.bestScores);

        GameDataManager.TopScore = 9;
        ServiceManager.ShowLearderBoard (Leaderboard);
        Assert.True (connected);
        Assert.Equal (9, service.bestScores[Leaderboard]);
        Assert.Contains ("Leaderboard " + Leaderboard + ": best 9", log.ToString ());

        ServiceManager.SumbmitLeaderBoard ("board", 5);
        ServiceManager.SumbmitLeaderBoard ("board", 3);
        ServiceManager.ShowLearderBoard ("board");
        Assert.Contains ("Leaderboard board: best 5", log.ToString ());
    }

    [Fact]
    public void AchievementsAreReachedOnlyWhenAvailable () {
        ServiceManager.UnlockAchievement ("first");
        ServiceManager.IncrementAchievement ("hundred", 2, 100);
        ServiceManager.ShowAchievementBoard ();
        Assert.Empty (service.unlockedAchievements);
        Assert.Empty (service.achievementSteps);
        Assert.True (ServiceManager.isServiceAvailable);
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
        AndroidDialog.onScreen.Answer (DialogResult.NO);
        ServiceManager.ShowSystemPopup ("Quit", "Leave?", "Yes", "No", answers.Add);
        AndroidDialog.onScreen.Answer (DialogResult.YES);
        Assert.Equal (new[] { DialogResult.NO, DialogResult.YES }, answers);

        Application.identifier = "com.example.cubes";
        ServiceManager.ShowRateUsPopup ("Rate us", "Enjoying it?");
        Assert.Contains ("market://details?id=com.example.cubes", log.ToString ());
    }
}
