/*
 * Slides two title parts, push and pop, between their start and end local positions. Each part has
 * its own delay and curve. The parts run forward when playback is true and in reverse otherwise,
 * and Play's coroutine ends after the longer of the two. Every frame the title is also fitted to
 * the main camera's orthographic size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TitleAnimation : MonoBehaviour {
    [SerializeField] private Transform push = null;
    [SerializeField] private float pushDelay = 0.0f;
    [SerializeField] private float pushDuration;
    [SerializeField] private Vector3 pushStart;
    [SerializeField] private Vector3 pushEnd;
    [SerializeField] private AnimationCurve pushInCurve = null;
    [SerializeField] private AnimationCurve pushOutCurve = null;
    [SerializeField] private Transform pop = null;
    [SerializeField] private float popDelay;
    [SerializeField] private float popDuration;
    [SerializeField] private Vector3 popStart;
    [SerializeField] private Vector3 popEnd;
    [SerializeField] private AnimationCurve popInCurve = null;
    [SerializeField] private AnimationCurve popOutCurve = null;
    [SerializeField] private float originalCamSize = 6.66f;
    /// <summary>
    /// World y positions used at the reference camera size and at size 3.5.
    /// </summary>
    private float high = 16.3f;
    private float low = 14.7f;

    public Coroutine Play (bool playback = true) {
        return StartCoroutine (PlayAnimation (playback));
    }

    private IEnumerator PlayAnimation (bool playback) {
        if (playback) {
            StartCoroutine (Animation (push, pushStart, pushEnd, pushDuration, pushDelay, pushInCurve));
            StartCoroutine (Animation (pop, popStart, popEnd, popDuration, popDelay, popInCurve));
        } else {
            StartCoroutine (Animation (push, pushEnd, pushStart, pushDuration, pushDelay, pushOutCurve));
            StartCoroutine (Animation (pop, popEnd, popStart, popDuration, popDelay, popOutCurve));
        }

        // Waits for the slower part; for example, push 0.2 + 0.5 and pop 0.4 + 0.5 give 0.9
        // seconds.
        yield return new WaitForSeconds (Mathf.Max (pushDelay + pushDuration, popDelay + popDuration));
    }

    private IEnumerator Animation (Transform t, Vector3 start, Vector3 end, float duration, float delay, AnimationCurve curve) {
        // The part snaps to its start first, so it rests there during the delay.
        t.localPosition = start;
        yield return new WaitForSeconds (delay);
        t.DOLocalMove (end, duration).SetEase (curve);
        yield return new WaitForSeconds (duration);
        // Sets the end position exactly once the tween's time has passed.
        t.localPosition = end;
    }

    private void Awake() {
        ScaleToFit ();
    }

    private void Update() {
        ScaleToFit ();
    }

    private void ScaleToFit () {
        var size = GameController.mainCamera.orthographicSize;
        if (size > originalCamSize) {
            // Above the reference size the title grows in proportion; size 13.32 against 6.66
            // gives scale 2.
            transform.localScale = Vector3.one * (size / originalCamSize);
        } else {
            var pos = transform.position;
            // InverseLerp clamps, so sizes at or below 3.5 give low. Size 5.08 gives d = 0.5 and y
            // = 15.5.
            var d = Mathf.InverseLerp (originalCamSize, 3.5f, size);
            pos.y = Mathf.LerpUnclamped (high, low, d);
            transform.position = pos;
            transform.localScale = Vector3.one;
        }
    }
}
