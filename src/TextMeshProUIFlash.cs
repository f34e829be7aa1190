/*
 * Blinks a TextMeshPro UI text by turning the component on for the second half of every
 * duration-second cycle and off for the first half.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

[RequireComponent (typeof (TextMeshProUGUI))]
public class TextMeshProUIFlash : MonoBehaviour {
    private TextMeshProUGUI _textMeshPro;
    private TextMeshProUGUI textMeshPro {
        get {
            if (_textMeshPro == null) {
                _textMeshPro = GetComponent<TextMeshProUGUI> ();
            }
            return _textMeshPro;
        }
    }
    private float progress = 0f;

    [SerializeField] private float duration;

    private void Start() {
        progress = 0f;
    }

    private void Update() {
       var v = 1f / duration;
       progress += Time.deltaTime * v;

       // With duration 1, a progress of 0.3 hides the text and 2.7 shows it.
       bool isFlashing = (progress % 1f) > 0.5f;

       textMeshPro.enabled = isFlashing;
    }
}
