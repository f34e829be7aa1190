/*
 * Pulses a set of sprites on a repeating cycle: each frame one sine value, shared by all sprites,
 * sets their grey level and stretches their vertical scale around originScale.
 */
using UnityEngine;
using DG.Tweening;

public class BlockBonusView : MonoBehaviour {
    [SerializeField] private SpriteRenderer[] sprites = null;
    [Header("Scale")]
    [SerializeField] private Vector3 originScale;
    [SerializeField] private float yMagnetude;
    [Header("Alpha")]
    [SerializeField] private float originAlpha;
    [SerializeField] private float alphaMagnetude;
    [SerializeField] private float duration;

    private void Update() {
        // Phase in 0..1 that repeats every duration seconds; for example, duration 2 at time 3
        // gives 0.5.
        float progress = (Time.time / duration) % 1;
        float sin = Mathf.Sin (progress * 2 * Mathf.PI);
        var alpha = originAlpha + (sin * alphaMagnetude);
        var scale = originScale + (sin * yMagnetude * Vector3.up);
        for (int i = 0 ; i < sprites.Length ; i++) {
            var sprite = sprites[i];
            // Alpha is the blend factor from black to white, and Color.Lerp clamps it to 0..1.
            sprite.color = Color.Lerp (Color.black, Color.white, alpha);
            sprite.transform.localScale = scale ;
        }
    }
}
