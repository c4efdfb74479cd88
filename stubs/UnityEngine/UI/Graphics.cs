// Stand-in for UnityEngine.UI's graphics: Graphic, MaskableGraphic, Text, Image and RawImage keep the values set (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        /// <summary>
        /// color is a plain field here, so setting it marks nothing for redraw; in Unity it is a
        /// property whose setter dirties the graphic.
        /// </summary>
        public Color color = Color.white;
        public bool raycastTarget = true;
        CanvasRenderer _canvasRenderer;
        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (_canvasRenderer == null) _canvasRenderer = GetComponent<CanvasRenderer>();
                if (_canvasRenderer == null) _canvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                return _canvasRenderer;
            }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string _text = "";
        public string text { get => _text; set => _text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        Sprite _sprite;
        public Sprite sprite { get => _sprite; set => _sprite = value; }
        float _fillAmount = 1f;
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        Texture _texture;
        public Texture texture { get => _texture; set => _texture = value; }
    }
}
