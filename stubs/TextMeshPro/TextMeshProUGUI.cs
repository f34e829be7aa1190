// A working replacement for the TextMeshPro text component that src/ uses: it holds the text
// shown; drawing it is the engine's and is not rebuilt.
using UnityEngine;

namespace TMPro {
    public class TextMeshProUGUI : MonoBehaviour {
        public string text = string.Empty;
        public void SetText (string sourceText) { text = sourceText; }
    }
}
