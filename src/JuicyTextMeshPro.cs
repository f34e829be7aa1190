/*
 * Changes a TextMeshProUGUI's text at once, with a scale pop, or by counting from the number it
 * shows now. Every change goes through SetTextInstant, which increments version and restores the
 * rest scale. Each coroutine captures the version at its start and stops as soon as a newer change
 * bumps it, so overlapping calls never fight over scale or text. Awake must run before any call,
 * because it caches the text component and the rest scale.
 */
using System.Collections;
using TMPro;
using UnityEngine;

[RequireComponent (typeof (TextMeshProUGUI))]
public class JuicyTextMeshPro : MonoBehaviour {
    private TextMeshProUGUI textMeshPro;
    [SerializeField] private float popScale = 1.3f;
    [SerializeField] private float popDuration = 0.2f;
    private Vector3 restScale;
    /// <summary>
    /// Bumped by every new text, so a running animation sees it is stale and stops.
    /// </summary>
    private int version = 0;

    private void Awake() {
        textMeshPro = GetComponent<TextMeshProUGUI> ();
        restScale = transform.localScale;
    }

    public void SetTextInstant (string text) {
        version++;
        transform.localScale = restScale;
        textMeshPro.SetText (text);
    }

    public void ClearTextInstant () {
        SetTextInstant (string.Empty);
    }

    public void SetTextAnimation (string text) {
        SetTextInstant (text);
        StartCoroutine (Pop (version));
    }

    public void SetNumberAnimation (int number, float duration) {
        int from;
        // Text that isn't a whole number leaves from at 0, so the count starts from 0.
        int.TryParse (textMeshPro.text, out from);
        SetTextInstant (from.ToString ());
        StartCoroutine (Count (version, from, number, duration));
    }

    private IEnumerator Pop (int id) {
        float progress = 0f;
        while (progress < 1f && id == version) {
            // Starts at popScale times the rest scale and shrinks back to it.
            transform.localScale = restScale * Mathf.LerpUnclamped (popScale, 1f, progress);
            yield return null;
            progress += Time.deltaTime / popDuration;
        }
        if (id == version) {
            transform.localScale = restScale;
        }
    }

    private IEnumerator Count (int id, int from, int to, float duration) {
        float progress = 0f;
        while (progress < 1f && id == version) {
            // With from 3, to 12 and progress 0.5, the cast truncates 7.5 to 7.
            textMeshPro.SetText (((int) Mathf.LerpUnclamped (from, to, progress)).ToString ());
            yield return null;
            progress += Time.deltaTime / duration;
        }
        if (id == version) {
            textMeshPro.SetText (to.ToString ());
        }
    }
}
