/*
 * Plays one reusable distortion effect. A coroutine advances progress from 0 to 1 over duration
 * seconds, and each step sets the object's uniform scale and a shader vector's y offset from two
 * curves. Init and Pack reset the view to progress 0 and switch the object on or off, so a pooled
 * instance starts clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Distortion : MonoBehaviour {
    [SerializeField] private Renderer _renderer = null;
    [SerializeField] private float duration;
    [SerializeField] private AnimationCurve offsetCurve = null;
    [SerializeField] private AnimationCurve scaleCurve = null;
    [SerializeField] private float maxYoffset = 0.2f;
    [SerializeField] private float maxScale = 1f;
    private const string intenseKey = "_IntensityAndScrolling";
    private Material _material;
    /// <summary>
    /// Fetched on first use and cached; Renderer.material gives this renderer its own material
    /// instance, so the vector change affects only this object.
    /// </summary>
    private Material material {
        get {
            if (_material == null) {
                _material = _renderer.material;
            }

            return _material;
        }
    }

    public void Init () {
        gameObject.SetActive (true);
        SetView (0f);
    }

    public void Pack () {
        SetView (0f);
        gameObject.SetActive (false);
    }

    public Coroutine PlayExplode () {
        return StartCoroutine (ExplodeAnimation ());
    }

    private IEnumerator ExplodeAnimation () {
        float progress = 0f;
        // v is progress per second.
        float v = 1f / duration;
        while (progress < 1f) {
            progress += Time.deltaTime * v;
            // The clamp makes the last frame evaluate both curves at exactly 1.
            progress = Mathf.Min (1f, progress);

            SetView (progress);
            yield return null;
        }
        SetView (1f);
    }

    private void SetView (float progress) {
        // Only y is changed; the material keeps its other components.
        var value = material.GetVector (intenseKey);
        value.y = maxYoffset * offsetCurve.Evaluate (progress);
        transform.localScale = scaleCurve.Evaluate (progress) * Vector3.one * maxScale;

        material.SetVector (intenseKey, value);
    }

}
