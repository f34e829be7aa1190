/*
 * Serializable bloom settings: quality, tint, and threshold, intensity and softness, each kept in
 * the inspector to the range its attribute gives.
 */
namespace FxProNS {

    [System.Serializable]
    public class BloomHelperParams {
        public EffectsQuality Quality;
        public UnityEngine.Color BloomTint = UnityEngine.Color.white;
        [UnityEngine.Range(0.0f, 0.99f)]
        public float BloomThreshold = 0.8f;
        [UnityEngine.Range(0.0f, 3f)]
        public float BloomIntensity = 1.5f;
        [UnityEngine.Range(0.01f, 3f)]
        public float BloomSoftness = 0.5f;
    }

}
