// Stand-in for TextMeshPro (TMPro): the text components keep their text, color and color gradient preset (nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        string _text = "";
        public string text { get => _text; set => _text = value ?? ""; }
        public TMP_ColorGradient colorGradientPreset { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
    public class TMP_ColorGradient : ScriptableObject { }
}
