// The start: does the host's part (Unity with its scene cannot run here). It builds the scene in
// code, runs frames, and makes the calls that the rest of the game and the buttons make,
// printing what src/'s code computed after each step.
using System;
using System.Linq;
using UnityEngine;

public static class Program {
    /// <summary>
    /// One frame lasts 1/32 s. Run splits its seconds into frames of this length, so Run(0.25f)
    /// makes 8 frames.
    /// </summary>
    public const float Frame = 1f / 32f;
    /// <summary>
    /// Leaderboard id passed to ServiceManager in steps 2 and 8. Step 8 reads the best score kept
    /// under the same key.
    /// </summary>
    const string Leaderboard = "CgkIgpWA39UBEAIQAA";

    /// <summary>
    /// Rounds to whole frames: 0.375 s at 1/32 s is 12 frames, 3 s at 1/16 s is 48 frames, and
    /// Run(Frame) is exactly one.
    /// </summary>
    public static void Run (float seconds, float frame = Frame) {
        Host.Step (frame, (int) Math.Round (seconds / frame));
    }

    static void Say (string line) {
        Console.WriteLine (line);
    }

    public static void Main () {
        Application.identifier = "com.example.cubes";
        GameDataManager.TopScore = 7; // saved by an earlier session
        // The constructor builds every object inside Host.Load, so every Awake has run by the next
        // line. GameController.Awake sets GameController.mainCamera, which pose reads.
        var s = new Scene ();
        var ui = s.ui;
        // Both lambdas read the scene again at each call, so each Say prints the values of that
        // moment.
        Func<string> panel = () => $"last '{s.lastScoreText.GetComponent<TMPro.TextMeshProUGUI> ().text}', top '{s.topScoreText.text}'";
        Func<string> pose = () => $"camera {GameController.mainCamera.transform.localPosition}, cap {s.lightChanger.cap:0.00}, lighten {s.lightChanger.lighten:0.00}";

        Say ("1. Title panel before any round");
        s.lightChanger.ResetHue ();
        s.lightChanger.ResetRotation ();
        ui.RefreshPanel ();
        ui.PanelIn ();
        Run (0.25f);
        Say ($"   mid-way: push {s.push.localPosition}, pop {s.pop.localPosition}, {pose ()}");
        Run (1f);
        Say ($"   {panel ()}; push {s.push.localPosition}, pop {s.pop.localPosition}; {pose ()}; start text shown {s.startText.gameObject.activeSelf}");

        Say ("2. Game services");
        // Subscribed before the leaderboard call. A sign-in through GooglePlayConnection finishes
        // only at the start of the next frame via Host.Later, so the next Say runs before it and
        // the one-frame Run delivers it.
        ServiceManager.onConnected += ok => Say ($"   onConnected({ok}), available {ServiceManager.isServiceAvailable}");
        ServiceManager.ShowLearderBoard (Leaderboard);
        Say ($"   signing in, available {ServiceManager.isServiceAvailable}");
        Run (Frame);
        ServiceManager.UnlockAchievement ("achievement_first_bomb");
        ServiceManager.IncrementAchievement ("achievement_hundred_cubes", 5, 100);
        ServiceManager.ShowAchievementBoard ();
        ServiceManager.Reset ();
        ServiceManager.ShowAchievementBoard ();

        Say ("3. The player starts");
        ui.PanelOut ();
        Run (1f);
        Say ($"   {pose ()}; push {s.push.localPosition}, pop {s.pop.localPosition}; start text shown {s.startText.gameObject.activeSelf}");

        Say ("4. In play");
        Run (0.375f);
        Say ($"   bomb {s.bomb.transform.localPosition}; bonus {s.bonusSprites[0].color} scale {s.bonusSprites[0].transform.localScale}");
        Say ($"   scroll offset {s.scrollMaterial.mainTextureOffset}, scale {s.scrollMaterial.mainTextureScale}");
        s.lightChanger.AddHue (1f);
        s.lightChanger.NextRotation ();
        Run (2f);
        Say ($"   lights {string.Join (", ", s.lights.Select (l => l.color))}; target of light 0 {s.lightChanger.GetLightColor (0)}; parent {s.lightParent.rotation}");
        // walls[2] is the left wall in Scene's Up, Down, Left, Right order, and 0.25 s is half of
        // WallHint's 0.5 s duration.
        s.wallHint.FadeWall (Coordinate.Left);
        Run (0.25f);
        Say ($"   left wall mid-fade {s.walls[2].color} scale {s.walls[2].transform.localScale}");
        Run (0.5f);
        Say ($"   left wall after {s.walls[2].color}");
        CrossBombWavePool.CrossBombExpode (s.cube.transform.position, s.board);
        for (int step = 0 ; step < 5 ; step++) {
            var waves = Host.All<ParticleSystem> ().Where (p => p.gameObject.activeSelf && p.isPlaying);
            Say ($"   cross bomb waves: {string.Join (" ", waves.Select (p => p.transform.localPosition))}");
            Run (0.125f);
        }
        // One is subtracted because Scene's own wave template is a ParticleSystem too, and
        // Host.All counts every component of the type.
        Say ($"   particle systems made {Host.All<ParticleSystem> ().Count - 1}, playing {Host.All<ParticleSystem> ().Count (p => p.isPlaying)}");
        DistortionManager.Play (new Vector3 (0, 0, 1));
        Run (0.25f);
        // Host.All keeps creation order, so Last is the newest Distortion, made later than the
        // prefab Scene built.
        var ripple = Host.All<Distortion> ().Last ();
        // A quarter second is half of the 0.5 s duration set in Scene, where offsetCurve peaks at
        // 1. Reading material makes this renderer's own copy of the shared material.
        Say ($"   ripple mid-way at {ripple.transform.position}: scale {ripple.transform.localScale}, y {ripple.GetComponent<Renderer> ().material.GetVector ("_IntensityAndScrolling").y:0.00}");
        Run (0.5f);
        Say ($"   ripple after: scale {ripple.transform.localScale}, active {ripple.gameObject.activeSelf}");

        Say ("5. The round ends with 12");
        GameController.LastScore = 12;
        // Max(7, 12) stores 12 as the top score before the panel is refreshed.
        GameDataManager.TopScore = Math.Max (GameDataManager.TopScore, GameController.LastScore);
        ui.RefreshPanel ();
        ui.PanelIn ();
        for (int i = 0 ; i < 3 ; i++) {
            Run (0.375f);
            Say ($"   {panel ()}");
        }

        Say ("6. Settings");
        Func<string> quality = () => $"fxpro bloom {s.fxpro.BloomEnabled} scale {s.fxpro.ResolutionScale}, shadows {s.shadowLight.shadows}, {Application.targetFrameRate} fps, icon {s.qualityIcon.sprite.name}";
        Say ($"   at start: {quality ()}");
        // Four presses, one per quality sprite set in Scene. The loop below makes three presses,
        // one per mute sprite.
        for (int i = 0 ; i < 4 ; i++) {
            s.settings.OnSwitchQuality ();
            Say ($"   quality: {quality ()}");
        }
        for (int i = 0 ; i < 3 ; i++) {
            s.settings.OnSwitchMute ();
            // If nothing has set "Volume", GetFloat returns false and volume stays 0.
            s.mixer.GetFloat ("Volume", out var volume);
            Say ($"   audio {SettingManager.audioSetting}: listener {AudioListener.volume}, music {volume} dB, icon {s.muteIcon.sprite.name}");
        }
        Run (3f, 1f / 16f);
        Say ($"   3 s in AUTO at 16 fps: {quality ()}");

        Say ("7. Popups");
        ServiceManager.ShowSystemPopup ("Quit", "Leave the game?", "Yes", "No", answer => Say ($"   the user answered {answer}"));
        // onScreen is the dialog that AndroidDialog.Create made last. Answer clears it and then
        // raises ActionComplete with YES.
        AndroidDialog.onScreen.Answer (DialogResult.YES);
        ServiceManager.ShowRateUsPopup ("Rate us", "Enjoying the game?");

        Say ("8. Network off");
        Application.internetReachability = NetworkReachability.NotReachable;
        ServiceManager.Init ();
        ServiceManager.SumbmitLeaderBoard (Leaderboard, 99);
        // SubmitScoreById keeps a score only when it beats the id's current best. The indexer
        // needs an entry already stored under this key.
        Say ($"   best on the leaderboard {GooglePlayManager.Instance.bestScores[Leaderboard]}");
    }
}
