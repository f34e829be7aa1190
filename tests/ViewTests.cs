/*
 * Tests the scene's animated views by running frames and reading positions, colours, scales and
 * materials: pulsing and bobbing blocks, cross-bomb waves and ripples taken from pools, lights
 * easing to a hue and a rotation, a scrolling texture, a blinking start text, the title's slide-in
 * and the wall hints. Many expected values are sampled at quarter periods, so they land on a peak
 * or a trough.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ViewTests : SceneTest {
    [Fact]
    public void BonusBlockPulsesTintAndHeightOnTheSineOfTime () {
        Run (0.25f);
        // The pulse has a one-second period: at 0.25 s it peaks at white and 1.2 high, and at 0.75
        // s it bottoms at 0.6 grey and 0.8 high, so both swing by 0.2 about their middle.
        Assert.All (s.bonusSprites, sprite => Assert.Equal ("RGBA(1.00, 1.00, 1.00, 1.00) (1.00, 1.20, 1.00)", $"{sprite.color} {sprite.transform.localScale}"));
        Run (0.5f);
        Assert.All (s.bonusSprites, sprite => Assert.Equal ("RGBA(0.60, 0.60, 0.60, 1.00) (1.00, 0.80, 1.00)", $"{sprite.color} {sprite.transform.localScale}"));
    }

    [Fact]
    public void BombBobsWithAPhaseFromItsCubesCoordinate () {
        Run (0.25f);
        Assert.Equal ("(0.00, 0.50, 0.00)", s.bomb.transform.localPosition.ToString ());
        // Moving the cube shifts the bob's phase, so a later time gives a different height.
        s.cube.coordinate = new Coordinate (0, -1);
        Run (0.25f);
        Assert.Equal ("(0.00, 0.70, 0.00)", s.bomb.transform.localPosition.ToString ());
    }

    private static string Waves () {
        // Only active, playing systems count, so recycled waves drop out of the list.
        return string.Join (" ", Host.All<ParticleSystem> ().Where (p => p.gameObject.activeSelf && p.isPlaying).Select (p => p.transform.localPosition));
    }

    [Fact]
    public void CrossBombSendsFourWavesACellAStepAndRecyclesThemPastTheEdge () {
        CrossBombWavePool.CrossBombExpode (s.cube.transform.position, s.board);
        Assert.Equal ("(1.00, 0.00, 0.00) (1.00, 0.00, 0.00) (1.00, 0.00, 0.00) (1.00, 0.00, 0.00)", Waves ());
        Run (0.125f);
        // Each wave moves one cell per 0.125 s from the cube's cell at x = 1, one each along -x,
        // +x, +z and -z.
        Assert.Equal ("(0.00, 0.00, 0.00) (2.00, 0.00, 0.00) (1.00, 0.00, 1.00) (1.00, 0.00, -1.00)", Waves ());
        Run (0.125f);
        // The +x wave is gone after its second step, recycled past the board's edge.
        Assert.Equal ("(-1.00, 0.00, 0.00) (1.00, 0.00, 2.00) (1.00, 0.00, -2.00)", Waves ());
        Run (0.5f);
        Assert.Equal ("", Waves ());
    }

    [Fact]
    public void WavePoolHandsBackRecycledSystems () {
        CrossBombWavePool.CrossBombExpode (s.cube.transform.position, s.board);
        Run (1f);
        var made = Host.All<ParticleSystem> ();
        CrossBombWavePool.CrossBombExpode (Vector3.zero, s.board);
        // The second explosion reuses the same systems, makes none, and sets four of them playing
        // again.
        Assert.Equal (made, Host.All<ParticleSystem> ());
        Assert.Equal (4, made.Count (p => p.isPlaying));
    }

    private static Distortion PlayRipple () {
        // The pool is static and outlives a scene, as it does across Unity's scene loads.
        ((Queue<Distortion>) typeof (DistortionManager).GetField ("distortionPool", BindingFlags.NonPublic | BindingFlags.Static).GetValue (null)).Clear ();
        DistortionManager.Play (new Vector3 (0, 0, 1));
        return Host.All<Distortion> ().Last ();
    }

    [Fact]
    public void RippleAnimatesItsOwnMaterialAndScaleThenGoesBackToThePool () {
        var ripple = PlayRipple ();
        Run (0.25f);
        var material = ripple.GetComponent<Renderer> ().material;
        Assert.Equal ("(0.00, 0.00, 1.00) (1.50, 1.50, 1.50)", $"{ripple.transform.position} {ripple.transform.localScale}");
        Assert.Equal (new Vector4 (1, 0.2f, 0.5f, 0), material.GetVector ("_IntensityAndScrolling"));
        // The prefab's shared material stays at 0, so the ripple animates its own copy.
        Assert.Equal (0f, s.distortionPrefab.GetComponent<Renderer> ().sharedMaterial.GetVector ("_IntensityAndScrolling").y);
        Run (0.5f);
        Assert.False (ripple.gameObject.activeSelf);
        // By 0.75 s the ripple has put itself away and set its copy back to 0.
        Assert.Equal (0f, material.GetVector ("_IntensityAndScrolling").y);
    }

    [Fact]
    public void ReusedRippleStartsAgainFromZero () {
        var ripple = PlayRipple ();
        Run (1f);
        DistortionManager.Play (Vector3.zero);
        // The count stays at two, so Play took the pooled ripple instead of making another, and
        // its scale restarted.
        Assert.Equal (2, Host.All<Distortion> ().Count);
        Assert.True (ripple.gameObject.activeSelf);
        Assert.Equal ("(0.19, 0.19, 0.19)", ripple.transform.localScale.ToString ());
    }

    [Fact]
    public void LightsEaseTowardTheHueThatGetLightColorGives () {
        s.lightChanger.ResetHue ();
        Run (Program.Frame);
        // One frame after ResetHue the lights already match their hue.
        Assert.Equal ("RGBA(0.56, 0.56, 0.16, 1.00)", s.lights[0].color.ToString ());
        s.lightChanger.AddHue (1f);
        Assert.Equal ("RGBA(0.16, 0.56, 0.56, 1.00)", s.lightChanger.GetLightColor (0).ToString ());
        Run (Program.Frame);
        // After AddHue the lights ease toward the new hue: one frame is not enough, but 3 s is.
        Assert.NotEqual (s.lightChanger.GetLightColor (0).ToString (), s.lights[0].color.ToString ());
        Run (3f);
        Assert.Equal (s.lightChanger.GetLightColor (0).ToString (), s.lights[0].color.ToString ());
        Assert.Equal ("RGBA(0.56, 0.16, 0.56, 1.00)", s.lights[1].color.ToString ());
    }

    [Fact]
    public void LightParentTurnsToTheChosenRotation () {
        var rotations = s.lightChanger.lightRotations;
        Action<Quaternion> turnsTo = q => {
            Run (3f);
            var r = s.lightParent.rotation;
            // The dot product of unit quaternions is ±1 exactly when both give the same rotation,
            // since q and -q turn alike.
            Assert.Equal (1f, Math.Abs (r.x * q.x + r.y * q.y + r.z * q.z + r.w * q.w), 4);
        };
        s.lightChanger.ResetRotation ();
        turnsTo (rotations[0]);
        s.lightChanger.NextRotation ();
        s.lightChanger.NextRotation ();
        turnsTo (rotations[2]);
        // A third step wraps back to the first rotation.
        s.lightChanger.NextRotation ();
        turnsTo (rotations[0]);
        s.lightChanger.SaveRotation (Quaternion.Euler (0, 45, 0), 1);
        s.lightChanger.SetRotation (1);
        turnsTo (Quaternion.Euler (0, 45, 0));
    }

    [Fact]
    public void TextureScrollsByItsSpeedAndPulsesItsTiling () {
        Run (1f);
        // The offset grows by 0.1 and 0.05 per second; after 11 s, x has wrapped, so 1.1 reads as
        // 0.10, y reads 0.55, and the tiling pulses between 1.1 and 0.9.
        Assert.Equal ("(0.10, 0.05) (1.10, 1.10)", $"{s.scrollMaterial.mainTextureOffset} {s.scrollMaterial.mainTextureScale}");
        Run (10f);
        Assert.Equal ("(0.10, 0.55) (0.90, 0.90)", $"{s.scrollMaterial.mainTextureOffset} {s.scrollMaterial.mainTextureScale}");
    }

    [Fact]
    public void StartTextShowsOnlyInTheSecondHalfOfEachPeriod () {
        Run (0.25f);
        // With a one-second period the text is hidden at 0.25 s and 1.25 s and shown at 0.75 s.
        Assert.False (s.startText.enabled);
        Run (0.5f);
        Assert.True (s.startText.enabled);
        Run (0.5f);
        Assert.False (s.startText.enabled);
    }

    [Fact]
    public void TitleComesInAfterItsDelaysGoesBackAndFitsTheCamera () {
        s.title.Play (true);
        Run (0.125f);
        Assert.InRange (s.push.localPosition.x, -9.9f, -0.1f);
        // pop is still held back by its delay while push is part way in.
        Assert.Equal ("(0.00, -10.00, 0.00)", s.pop.localPosition.ToString ());
        Run (1f);
        Assert.Equal ("(0.00, 0.00, 0.00) (0.00, -1.50, 0.00)", $"{s.push.localPosition} {s.pop.localPosition}");
        s.title.Play (false);
        Run (1f);
        Assert.Equal ("(-10.00, 0.00, 0.00) (0.00, -10.00, 0.00)", $"{s.push.localPosition} {s.pop.localPosition}");

        Assert.Equal (16.3f, s.title.transform.position.y, 3);
        // Fitting the camera: a larger orthographic size scales the title up and moves it, with
        // 13.32 giving scale 2 and 3.5 giving 1.
        s.camera.orthographicSize = 13.32f;
        Run (Program.Frame);
        Assert.Equal ("(2.00, 2.00, 2.00)", s.title.transform.localScale.ToString ());
        s.camera.orthographicSize = 3.5f;
        Run (Program.Frame);
        Assert.Equal ("(1.00, 1.00, 1.00)", s.title.transform.localScale.ToString ());
        Assert.Equal (14.7f, s.title.transform.position.y, 3);
    }

    [Fact]
    public void WallHintFadesTheWallOfADirection () {
        s.wallHint.FadeWall (Coordinate.Left);
        Run (0.25f);
        Assert.Equal ("RGBA(0.50, 0.50, 0.50, 1.00) (5.00, 1.00, 1.00)", $"{s.walls[2].color} {s.walls[2].transform.localScale}");
        // Left fades walls[2]; the other walls stay clear.
        Assert.Equal (0f, s.walls[0].color.a);
        Run (0.5f);
        Assert.Equal (Color.clear, s.walls[2].color);

        // A diagonal matches no wall, so every wall stays clear.
        s.wallHint.FadeWall (new Coordinate (1, 1));
        Run (0.25f);
        Assert.All (s.walls, wall => Assert.Equal (0f, wall.color.a));

        s.wallHint.FadeAllWall ();
        // Seven frames are enough for FadeAllWall to bring every wall to grey.
        Host.Step (Program.Frame, 7);
        Assert.All (s.walls, wall => Assert.Equal ("RGBA(0.50, 0.50, 0.50, 1.00)", wall.color.ToString ()));
    }
}
