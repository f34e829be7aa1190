/*
 * Bobs this object along magnetude on a sine wave, with the phase shifted by the owning cube's
 * grid coordinate so the pieces on the board move out of step.
 */
using UnityEngine;

public class BombView : MonoBehaviour {
    [SerializeField] private Cube owner = null;
    [SerializeField] private float duration = 1f;
    [SerializeField] private Vector3 originPos = Vector3.zero;
    [SerializeField] private Vector3 magnetude = Vector3.up;
    [SerializeField] private float paramScale = 1f;

    private void Update() {
        float progress = Time.time;
        progress /= duration;

        // x + y gives the same phase along each diagonal; paramScale sets how many cells one full
        // wave spans.
        var baseValue = owner.coordinate.x + owner.coordinate.y;
        baseValue /= paramScale;
        baseValue += progress;
        baseValue %= 1;

        transform.localPosition = originPos + magnetude * Mathf.Sin (baseValue * Mathf.PI * 2);
    }
}
