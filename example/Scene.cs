// Stands in for the game's Unity scene, which is not written: every component of src/ on a
// GameObject, its serialized fields set as the scene would, with plain placeholder values.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Holds a reference to each object Build makes, so Program can drive the components and read back
/// what they set.
/// </summary>
public class Scene {
    public Camera camera;
    public FxPro fxpro;
    public Transform lightParent, push, pop, board;
    public Light[] lights;
    public LightChanger lightChanger;
    public TitleAnimation title;
    public TextMeshProUGUI topScoreText, startText;
    public JuicyTextMeshPro lastScoreText;
    public UIManager ui;
    public Light shadowLight, supportLight;
    public Image qualityIcon, muteIcon;
    /// <summary>
    /// Made at field initialisation, before Build, so the mute settings write into the same mixer
    /// that Program reads "Volume" from.
    /// </summary>
    public AudioMixer mixer = new AudioMixer ();
    public SettingManager settings;
    public ParticleSystem waveTemplate;
    public Distortion distortionPrefab;
    public SpriteRenderer[] walls, bonusSprites;
    public WallHint wallHint;
    public Cube cube;
    public BombView bomb;
    public BlockBonusView bonus;
    public Material scrollMaterial = new Material { name = "Background" };
    public ScrollTexture scroll;

    public Scene () {
        // Host.Wake does nothing while loading, so Awake runs for each behaviour only after Build
        // has set every serialized field; an earlier Awake would see those fields still null.
        Host.Load (Build);
    }

    private void Build () {
        camera = Add<Camera> ("Main Camera");
        camera.orthographicSize = 6.66f;
        fxpro = camera.gameObject.AddComponent<FxPro> ();
        // GameController.Awake copies sceneCamera into the static mainCamera, so the camera has to
        // be made first.
        Add<GameController> ("GameController").Set ("sceneCamera", camera);

        lightParent = new GameObject ("Lights").transform;
        lights = new[] { Add<Light> ("Light 0", lightParent), Add<Light> ("Light 1", lightParent), Add<Light> ("Light 2", lightParent) };
        lightChanger = Add<LightChanger> ("LightChanger").Set ("lights", lights);
        lightChanger.lightParent = lightParent;
        // One rotation per light, 120 degrees of yaw apart (-30, 90, 210) at the same 50 degree
        // pitch.
        lightChanger.lightRotations = new List<Quaternion> { Quaternion.Euler (50, -30, 0), Quaternion.Euler (50, 90, 0), Quaternion.Euler (50, 210, 0) };

        title = Add<TitleAnimation> ("Title");
        push = Child ("Push", title.transform);
        pop = Child ("Pop", title.transform);
        // With the tween's unclamped lerp, popInCurve's 1.1 at time 0.8 carries pop past its end:
        // y = -10 + 1.1 × 8.5 = -0.65 against the -1.5 end, settling at 1.
        title.Set ("push", push).Set ("pushDuration", 0.5f).Set ("pushStart", new Vector3 (-10, 0, 0)).Set ("pushEnd", Vector3.zero)
            .Set ("pushInCurve", Curve (0, 0, 1, 1)).Set ("pushOutCurve", Curve (0, 0, 1, 1))
            .Set ("pop", pop).Set ("popDelay", 0.25f).Set ("popDuration", 0.5f).Set ("popStart", new Vector3 (0, -10, 0)).Set ("popEnd", new Vector3 (0, -1.5f, 0))
            .Set ("popInCurve", Curve (0, 0, 0.8f, 1.1f, 1, 1)).Set ("popOutCurve", Curve (0, 0, 1, 1));

        topScoreText = Add<TextMeshProUGUI> ("TopScore");
        topScoreText.transform.localPosition = new Vector3 (0, -3, 0);
        // JuicyTextMeshPro's Awake fetches TextMeshProUGUI with GetComponent, and RequireComponent
        // adds nothing here, so the text component must be added first.
        lastScoreText = Add<TextMeshProUGUI> ("LastScore").gameObject.AddComponent<JuicyTextMeshPro> ();
        lastScoreText.transform.localPosition = new Vector3 (0, -1, 0);
        startText = Add<TextMeshProUGUI> ("StartText");
        startText.text = "Tap to start";
        startText.gameObject.AddComponent<TextMeshProUIFlash> ().Set ("duration", 1f);
        ui = Add<UIManager> ("UIManager").Set ("x_curve", Curve (0, 0, 1, 1)).Set ("topScoreText", topScoreText).Set ("lastScoreText", lastScoreText)
            .Set ("startText", startText.transform).Set ("titleAnimation", title).Set ("camTitlePos", new Vector3 (0, 10, -10)).Set ("camGamePos", new Vector3 (0, 12, -6))
            .Set ("camCurve", Curve (0, 0, 1, 1)).Set ("titleLighten", 0.4f).Set ("titleCap", 0.7f).Set ("gameLighten", 0.2f).Set ("gameCap", 0.9f).Set ("lightChanger", lightChanger);

        shadowLight = Add<Light> ("Shadow Light");
        supportLight = Add<Light> ("Support Light");
        qualityIcon = Add<Image> ("Quality Button");
        muteIcon = Add<Image> ("Mute Button");
        // Four quality sprites and three mute sprites. The mixer group wraps the shared mixer so
        // music volume lands where Program looks.
        settings = Add<SettingManager> ("SettingManager").Set ("fxpro", fxpro).Set ("shadowLight", shadowLight).Set ("supportLight", supportLight)
            .Set ("qualitySprite", Sprites ("quality_low", "quality_medium", "quality_high", "quality_auto")).Set ("qualityButtonIcons", new[] { qualityIcon })
            .Set ("muteSprite", Sprites ("audio_on", "audio_sfx", "audio_off")).Set ("muteButtonsIcons", new[] { muteIcon })
            .Set ("musicMixerGroup", new AudioMixerGroup { audioMixer = mixer });

        // The pool's source, and itself one of the ParticleSystems Program counts.
        waveTemplate = Add<ParticleSystem> ("Wave");
        Add<CrossBombWavePool> ("CrossBombWavePool").Set ("source", waveTemplate);

        var distortionRenderer = Add<Renderer> ("Distortion");
        distortionRenderer.sharedMaterial = new Material { name = "Distortion" };
        // Set on the shared material. Each renderer's material copies it on first read, so a
        // change to one copy leaves the others unchanged.
        distortionRenderer.sharedMaterial.SetVector ("_IntensityAndScrolling", new Vector4 (1, 0, 0.5f, 0));
        // Offset rises from 0 to 1 at half time and falls back to 0. Scale grows linearly to
        // maxScale 3 over 0.5 s.
        distortionPrefab = distortionRenderer.gameObject.AddComponent<Distortion> ().Set ("_renderer", distortionRenderer).Set ("duration", 0.5f)
            .Set ("offsetCurve", Curve (0, 0, 0.5f, 1, 1, 0)).Set ("scaleCurve", Curve (0, 0, 1, 1)).Set ("maxScale", 3f);
        Add<DistortionManager> ("DistortionManager").Set ("prefab", distortionPrefab);

        walls = new[] { Add<SpriteRenderer> ("Wall Up"), Add<SpriteRenderer> ("Wall Down"), Add<SpriteRenderer> ("Wall Left"), Add<SpriteRenderer> ("Wall Right") };
        // alphaCurve peaks at 1 at half of the 0.5 s duration and is 0 at both ends.
        wallHint = Add<WallHint> ("WallHint").Set ("walls", walls).Set ("alphaCurve", Curve (0, 0, 0.5f, 1, 1, 0)).Set ("scale", new Vector3 (5, 1, 1)).Set ("duration", 0.5f);

        board = new GameObject ("Board").transform;
        cube = Add<Cube> ("Cube", board);
        cube.coordinate = new Coordinate (1, 0);
        // ToVector3 maps y to z, so cell (1, 0) sits at local position (1, 0, 0) on the board.
        cube.transform.localPosition = cube.coordinate.ToVector3 ();
        // Parented to the cube, so the bomb moves with it. Its rest point is 0.5 above the cube.
        bomb = Add<BombView> ("Bomb", cube.transform).Set ("owner", cube).Set ("originPos", new Vector3 (0, 0.5f, 0)).Set ("magnetude", new Vector3 (0, 0.2f, 0)).Set ("paramScale", 4f);

        bonus = Add<BlockBonusView> ("Bonus");
        bonusSprites = new[] { Add<SpriteRenderer> ("Bonus Top", bonus.transform), Add<SpriteRenderer> ("Bonus Glow", bonus.transform) };
        // Alpha values and their variation are set around 0.8 and 0.2, over a 1 s duration.
        bonus.Set ("sprites", bonusSprites).Set ("originScale", Vector3.one).Set ("yMagnetude", 0.2f).Set ("originAlpha", 0.8f).Set ("alphaMagnetude", 0.2f).Set ("duration", 1f);

        scroll = Add<ScrollTexture> ("Background").Set ("material", scrollMaterial).Set ("scrollSpeed", new Vector2 (0.1f, 0.05f))
            .Set ("tile_sine_duration", 4f).Set ("tile_sine_init_scale", 1f).Set ("tile_sine_magnetude_scale", 0.1f);
    }

    private static T Add<T> (string name, Transform parent = null) where T : Component, new() {
        var go = new GameObject (name);
        go.transform.parent = parent;
        // A null parent leaves the new object at the root of the scene.
        return go.AddComponent<T> ();
    }

    private static Transform Child (string name, Transform parent) {
        var child = new GameObject (name).transform;
        child.parent = parent;
        return child;
    }

    /// <summary>A curve through (time, value) pairs.</summary>
    private static AnimationCurve Curve (params float[] timeValues) {
        // Pairs are read two values at a time, so a trailing odd value is dropped: Curve(0, 0,
        // 0.5f, 1, 1, 0) gives keys (0,0), (0.5,1) and (1,0).
        var keys = new Keyframe[timeValues.Length / 2];
        for (int i = 0 ; i < keys.Length ; i++) {
            keys[i] = new Keyframe (timeValues[2 * i], timeValues[2 * i + 1]);
        }
        return new AnimationCurve (keys);
    }

    private static Sprite[] Sprites (params string[] names) {
        var sprites = new Sprite[names.Length];
        for (int i = 0 ; i < names.Length ; i++) {
            // Only the name is set. Program prints it to show which icon a button has.
            sprites[i] = new Sprite { name = names[i] };
        }
        return sprites;
    }
}
