/*
 * Tests the settings screen: the quality button cycling auto, high, medium and low and applying
 * bloom, resolution scale, shadows, frame rate and icon; the AUTO level that the measured frame
 * rate moves; and the three-way mute.
 */
using UnityEngine;
using Xunit;

public class SettingTests : SceneTest {
    private static string Applied (Scene scene) {
        return $"{scene.fxpro.BloomEnabled} {scene.fxpro.ResolutionScale} {scene.shadowLight.shadows} {scene.supportLight.enabled} {Application.targetFrameRate} {scene.qualityIcon.sprite.name}";
    }

    [Fact]
    public void QualityCyclesFromAutoDownAndApplies () {
        Assert.Equal ("True 1 Hard True 60 quality_auto", Applied (s));
        s.settings.OnSwitchQuality ();
        Assert.Equal ("True 1 Hard True 30 quality_high", Applied (s));
        s.settings.OnSwitchQuality ();
        Assert.Equal ("True 0.75 None True 30 quality_medium", Applied (s));
        s.settings.OnSwitchQuality ();
        Assert.Equal ("False 0.5 None True 30 quality_low", Applied (s));
        // A new scene reads the saved level, so the choice persists.
        Assert.Equal ("False 0.5 None True 30 quality_low", Applied (new Scene ()));
        s.settings.OnSwitchQuality ();
        Assert.Equal ("True 1 Hard True 60 quality_auto", Applied (s));
    }

    /// <summary>Restarts AUTO, runs frames at the given rate and returns the saved detected level.</summary>
    private int Detect (float fps) {
        s.settings.Init ();
        // 2.5 s of frames, each 1/fps seconds long: 16 fps steps the level down, 64 up, and 32
        // leaves it.
        Run (2.5f, 1f / fps);
        return GameDataBridge.GetInt ("auto_quality", -1);
    }

    [Fact]
    public void AutoQualityStepsTheDetectedLevelWithTheFrameRate () {
        Assert.Equal (1, Detect (16));
        // Detected level 1 applies medium's values and level 2 high's, as the cycle above shows.
        Assert.Equal ("True 0.75 None True 30 quality_auto", Applied (s));
        Assert.Equal (2, Detect (64));
        Assert.Equal ("True 1 Hard True 30 quality_auto", Applied (s));
    }

    [Fact]
    public void AutoQualityStopsAtTheEndsAndKeepsALevelWithinTheThresholds () {
        Assert.Equal (2, Detect (64));
        Assert.Equal (1, Detect (16));
        Assert.Equal (1, Detect (32));
        Assert.Equal (60, Application.targetFrameRate);
        // 0 is the floor, so a second slow run leaves it there.
        Assert.Equal (0, Detect (16));
        Assert.Equal (0, Detect (16));
    }

    [Fact]
    public void MuteCyclesAllSfxMute () {
        // Each press steps on to sfx only, then off, then on again; -80 dB silences the mixer's
        // Volume, and the saved value goes 1, 2, 0.
        foreach (var expected in new[] { "1 -80 audio_sfx 1", "0 -80 audio_off 2", "1 -5 audio_on 0" }) {
            s.settings.OnSwitchMute ();
            s.mixer.GetFloat ("Volume", out var volume);
            Assert.Equal (expected, $"{AudioListener.volume} {volume} {s.muteIcon.sprite.name} {GameDataBridge.GetInt ("audio_mute", -1)}");
        }
    }
}
