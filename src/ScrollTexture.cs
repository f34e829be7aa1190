using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
    [SerializeField]
    Material material;
    [SerializeField]
    Vector2 scrollSpeed;


    [SerializeField]
    float tile_sine_duration;
    [SerializeField]
    float tile_sine_init_scale;
    [SerializeField]
    float tile_sine_magnetude_scale;
    
    float progress;

    void Update()
    {
        // The % in Fraction keeps the offset within (-1, 1) so it never grows without bound.
        // Negative speeds give negative offsets, which tile the same way.
        material.mainTextureOffset = material.mainTextureOffset + scrollSpeed * Time.deltaTime;
        material.mainTextureOffset = Fraction(material.mainTextureOffset);

        // tile_sine_duration is the pulse period in seconds. The scale swings between init minus
        // magnitude and init plus magnitude.
        float f = 1.0f / tile_sine_duration;
        progress = progress + Time.deltaTime * f;
        material.mainTextureScale = (Vector2.one * tile_sine_init_scale) + Mathf.Sin(progress * Mathf.PI * 2) * Vector2.one * tile_sine_magnetude_scale;
    }

    Vector2 Fraction (Vector2 v)
    {
        return new Vector2(v.x%1, v.y%1);
    }
}
