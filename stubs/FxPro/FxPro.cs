// A plain stand-in for the FxPro image-effect renderer: it holds the settings that src/ applies;
// the effects themselves are the renderer's work and are not rebuilt.
using UnityEngine;

public class FxPro : MonoBehaviour {
    public bool ChromaticAberration;
    public bool BloomEnabled = true;
    public bool HalfResolution;
    public float ResolutionScale = 1f;

    /// <summary>Where the renderer would rebuild its effects from the settings.</summary>
    public void Init (bool searchForNonDepthmapAlphaObjects) { }
}

namespace FxProNS {
    public enum EffectsQuality { High, Normal, Fast, Fastest }
}
