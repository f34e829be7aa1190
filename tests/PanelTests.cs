/*
 * Checks the score panel: what a refresh writes into the last and top score texts, how a running
 * count reacts to an instant text, and the camera, light, start text and score text poses that
 * PanelOut and PanelIn move between.
 */
using TMPro;
using Xunit;

public class PanelTests : SceneTest {
    private string Panel () {
        return s.lastScoreText.GetComponent<TextMeshProUGUI> ().text + "|" + s.topScoreText.text;
    }

    /// <summary>
    /// The data give the rule: a last score of 0 puts the top score, or nothing if it is also 0, in
    /// the first text, and the top text shows only when it is above a non-zero last score, so 12
    /// against 12 or 5 against 0 leave it empty.
    /// </summary>
    [Theory]
    [InlineData (0, 0, false, "|")]
    [InlineData (0, 7, false, "7|")]
    [InlineData (1, 7, false, "1|7")]
    [InlineData (12, 20, false, "12|20")]
    [InlineData (12, 12, false, "12|")]
    [InlineData (5, 0, false, "5|")]
    [InlineData (0, 0, true, "|")]
    [InlineData (0, 7, true, "7|")]
    [InlineData (1, 7, true, "1|7")]
    [InlineData (12, 20, true, "12|20")]
    [InlineData (5, 0, true, "5|")]
    public void RefreshFillsTheScoreTexts (int last, int top, bool instant, string expected) {
        GameController.LastScore = last;
        GameDataManager.TopScore = top;
        if (instant) {
            s.ui.RefreshPanelInstant ();
        } else {
            s.ui.RefreshPanel ();
        }
        // 1.5 s lets an animated count finish before the texts are read.
        Run (1.5f);
        Assert.Equal (expected, Panel ());
    }

    [Fact]
    public void SetTextInstantStopsARunningCount () {
        s.lastScoreText.SetTextInstant ("0");
        s.lastScoreText.SetNumberAnimation (12, 1f);
        Run (0.5f);
        // Counting 0 to 12 over 1 s reads 6 halfway, so the count is linear in time.
        Assert.Equal ("6", Panel ().TrimEnd ('|'));
        s.lastScoreText.SetTextInstant ("3");
        Run (1f);
        // The count would have reached 12 by now, so reading 3 shows that SetTextInstant stopped
        // it.
        Assert.Equal ("3", Panel ().TrimEnd ('|'));
    }

    private string Pose () {
        return $"{GameController.mainCamera.transform.localPosition} {s.lightChanger.cap:0.00} {s.lightChanger.lighten:0.00} {s.startText.gameObject.activeSelf}";
    }

    [Fact]
    public void PanelOutGoesToTheGamePoseAndPanelInComesBack () {
        s.ui.PanelOut ();
        Run (1f);
        Assert.Equal ("(0.00, 12.00, -6.00) 0.90 0.20 False", Pose ());
        Assert.Equal ("(10.00, -1.00, 0.00) (10.00, -3.00, 0.00)", $"{s.lastScoreText.transform.localPosition} {s.topScoreText.transform.localPosition}");
        Assert.Equal ("(-10.00, 0.00, 0.00)", s.push.localPosition.ToString ());

        s.ui.PanelIn ();
        // Camera and lights are back after 0.5 s, but the start text shows only after the full
        // second.
        Run (0.5f);
        Assert.Equal ("(0.00, 10.00, -10.00) 0.70 0.40 False", Pose ());
        Run (0.5f);
        Assert.Equal ("(0.00, 10.00, -10.00) 0.70 0.40 True", Pose ());
        Assert.Equal ("(0.00, -1.00, 0.00) (0.00, -3.00, 0.00)", $"{s.lastScoreText.transform.localPosition} {s.topScoreText.transform.localPosition}");

        s.ui.PanelOut ();
        Run (1f);
        // Resset jumps straight to the panel-in pose, with no frames run.
        s.ui.Resset ();
        Assert.Equal ("(0.00, 10.00, -10.00) 0.70 0.40 False", Pose ());
    }
}
