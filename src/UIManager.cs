/*
 * Runs the score panel and the switch between the title view and the game view. It fills the
 * last-score and top-score texts from GameController.LastScore and GameDataManager.TopScore,
 * slides those texts sideways, and plays the title animation. It also tweens the main camera's
 * position together with a LightChanger's cap and lighten values. PanelIn moves toward the title
 * view and shows the start text once the title has arrived. PanelOut hides the start text and
 * finishes when the camera reaches the game position.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using FxProNS;

public class UIManager : MonoBehaviour {
    [SerializeField] private AnimationCurve x_curve = null;
    [SerializeField] private float x_offset = 10f;
    [SerializeField] private float x_duration = 0.5f;
    [SerializeField] private TextMeshProUGUI topScoreText = null;
    private Vector3 topScoreTextPos;
    [SerializeField] private JuicyTextMeshPro lastScoreText = null;
    private Vector3 lastScoreTextPos;
    [SerializeField] private Transform startText = null;
    [SerializeField] private TitleAnimation titleAnimation = null;
    [SerializeField] private float camAnimationDuration = 0.5f;
    [Header("攝影機動畫")]
    [SerializeField] private Vector3 camTitlePos;
    [SerializeField] private Vector3 camGamePos;
    [SerializeField] private AnimationCurve camCurve = null;
    [SerializeField] private float titleLighten;
    [SerializeField] private float titleCap;
    [SerializeField] private float gameLighten;
    [SerializeField] private float gameCap;
    [SerializeField] private LightChanger lightChanger = null;

    private void Awake() {
        // Rest positions are captured once; every slide is measured from them, so they must be
        // read before any slide moves the texts.
        topScoreTextPos = topScoreText.transform.localPosition;
        lastScoreTextPos = lastScoreText.transform.localPosition;
    }

    private int lastScore { get { return GameController.LastScore; } }

    /// <summary>
    /// With a last score, that score counts up from zero, and a score of 1 uses the text animation
    /// instead. The top score shows only when it is positive and differs from the last score.
    /// Without a last score, the top score moves into the last-score slot.
    /// </summary>
    public void RefreshPanel () {
        if (lastScore != 0) {
            // Starts the display at "0" so the number animation counts up from zero.
            lastScoreText.SetTextInstant ("0");
            if (lastScore == 1) {
                lastScoreText.SetTextAnimation (lastScore.ToString ());
            } else {
                lastScoreText.SetNumberAnimation (lastScore, 1f);
            }

            if (GameDataManager.TopScore > 0) {
                topScoreText.SetText (GameDataManager.TopScore.ToString ());
            } else {
                topScoreText.text = string.Empty;
            }

            // For example, a last score of 12 and a top score of 12 leave only the "12" in the
            // last-score text.
            if (GameDataManager.TopScore == lastScore) {
                topScoreText.text = string.Empty;
            }
        } else {
            topScoreText.SetText (string.Empty);
            if (GameDataManager.TopScore > 0) {
                lastScoreText.SetTextInstant (GameDataManager.TopScore.ToString ());
            } else {
                lastScoreText.ClearTextInstant ();
            }
        }
    }

    /// <summary>
    /// Follows the same rules without animation, except that a top score equal to the last score
    /// stays visible.
    /// </summary>
    public void RefreshPanelInstant () {
        if (lastScore != 0) {
            lastScoreText.SetTextInstant ("0");
            lastScoreText.SetTextInstant (lastScore.ToString ());

            if (GameDataManager.TopScore > 0) {
                topScoreText.SetText (GameDataManager.TopScore.ToString ());
            } else {
                topScoreText.text = string.Empty;
            }
        } else {
            topScoreText.SetText (string.Empty);
            if (GameDataManager.TopScore > 0) {
                lastScoreText.SetTextInstant (GameDataManager.TopScore.ToString ());
            } else {
                lastScoreText.ClearTextInstant ();
            }
        }
    }

    public Coroutine PanelIn (bool isMoveCamera = true) {
        return StartCoroutine (PanelInAnimation (isMoveCamera));
    }

    private IEnumerator PanelInAnimation (bool isMoveCamera) {
        // Texts start x_offset to the right of their rest positions and ease back in.
        var offset = x_offset * Vector3.right;
        lastScoreText.transform.localPosition = lastScoreTextPos + offset;
        topScoreText.transform.localPosition = topScoreTextPos + offset;
        lastScoreText.transform.DOLocalMoveX (lastScoreTextPos.x, x_duration)
            .SetEase (x_curve);
        topScoreText.transform.DOLocalMoveX (topScoreTextPos.x, x_duration)
            .SetEase (x_curve);

        if (isMoveCamera) {
            // The camera tween runs alongside and is not awaited; it goes from the game settings
            // to the title settings.
            StartCoroutine (TweenGameCamera (camGamePos, gameCap, gameLighten, camTitlePos, titleCap, titleLighten, isGoGaming : false));
        }

        // The start text appears only after the title animation has finished.
        yield return titleAnimation.Play (true);

        startText.gameObject.SetActive (true);
    }

    public Coroutine PanelOut () {
        return StartCoroutine (PanelOutAnimation ());
    }

    private IEnumerator PanelOutAnimation () {
        // Snaps to rest first, then slides right by x_offset.
        lastScoreText.transform.localPosition = lastScoreTextPos;
        topScoreText.transform.localPosition = topScoreTextPos;

        lastScoreText.transform.DOLocalMoveX (lastScoreTextPos.x + x_offset, x_duration)
            .SetEase (x_curve);
        topScoreText.transform.DOLocalMoveX (topScoreTextPos.x + x_offset, x_duration)
            .SetEase (x_curve);

        startText.gameObject.SetActive (false);
        // The title reversal is not awaited; PanelOut's coroutine ends with the camera tween.
        titleAnimation.Play (false);

        yield return StartCoroutine (TweenGameCamera (camTitlePos, titleCap, titleLighten, camGamePos, gameCap, gameLighten));
    }

    private static Camera mainCamera { get { return GameController.mainCamera; } }

    /// <summary>
    /// Progress grows by 1/camAnimationDuration per second. The curve-eased factor drives position,
    /// cap and lighten through unclamped lerps, so overshoot in the curve carries through. After
    /// the loop, position and cap are set exactly to their end values.
    /// </summary>
    private IEnumerator TweenGameCamera (Vector3 startPos, float startCap, float startLighten, Vector3 endPos, float endCap, float endLighten, bool isGoGaming = true) {
        float progress = 0f;
        float v = 1f / camAnimationDuration;
        mainCamera.transform.localPosition = startPos;
        lightChanger.cap = startCap;
        while (progress < 1f) {
            progress += Time.deltaTime * v;
            var easeValue = DOVirtual.EasedValue (0f, 1f, progress, camCurve);
            mainCamera.transform.localPosition = Vector3.LerpUnclamped (startPos, endPos, easeValue);
            lightChanger.cap = Mathf.LerpUnclamped (startCap, endCap, easeValue);
            lightChanger.lighten = Mathf.LerpUnclamped (startLighten, endLighten, easeValue);
            yield return null;
        }
        mainCamera.transform.localPosition = endPos;
        lightChanger.cap = endCap;
    }

    /// <summary>
    /// Jumps straight to the title camera position and light values with no tween.
    /// </summary>
    public void Resset () {
        GameController.mainCamera.transform.localPosition = camTitlePos;
        lightChanger.cap = titleCap;
        lightChanger.lighten = titleLighten;
    }
}
